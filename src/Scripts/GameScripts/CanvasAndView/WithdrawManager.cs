/*
 * Runs one withdrawal as a coroutine, so callers must start it with StartCoroutine. It checks the
 * balance, waits for HttpTool to report on today's withdrawals, checks the daily cap, then calls
 * WXPay. In WXPay's callback it updates and saves the game data, uploads it, queries WeChat, and
 * fires paidAction and the static refresh.
 */
using System;
using System.Collections;

/// <summary>
/// "我的界面"的红包提现：查今天的提现次数，走微信打款，到账后扣红包币并刷新界面
/// </summary>
public class WithdrawManager : UnityDoDesSingle<WithdrawManager>
{
    /// <summary>
    /// 到账后刷新"我的界面"（由界面设置）
    /// </summary>
    public static Action refresh;

    /// <summary>
    /// 发起一次红包提现：先向服务器要今天已提现的次数，没到上限且红包币够就向微信打款，
    /// 到账后记一次提现、刷新界面；提现到微信的在到账时扣掉对应的红包币（10000 红包币 = 1 元）
    /// </summary>
    /// <param name="paidAction">到账后回调</param>
    /// <param name="configId">红包档位（WithdrawWay.NewWithdrawWayConfigs 的 id）</param>
    /// <param name="isHebao">true：按红包档位的金额提现；false：按 money 提现到微信</param>
    /// <param name="money">提现到微信的金额（元）</param>
    public IEnumerator PostHB_Coroutine(Action paidAction, int configId, bool isHebao, float money = 0)
    {
        GameDataManager gameData = UnityDoDesSingle<GameDataManager>.Get;
        //金额（分）
        int fee = isHebao ? WithdrawWay.NewWithdrawWayConfigs.Find(c => c.id == configId).canWithdrawWayMoney : (int)Math.Round(money * 100);
        // The balance is compared in coins at 100 per fen, so a 30-fen withdrawal needs at least
        // 3000 coins.
        if (gameData.HbMoney < fee * 100)
        {
            Tooltip.ShowTooltip("余额不足");
            yield break;
        }

        bool isGet = false;
        UnityDoDesSingle<HttpTool>.Get.GetWxIsWithdrawal(false, () => { isGet = true; });
        // Yields one frame at a time until the callback sets isGet.
        while (!isGet)
        {
            yield return 0;
        }
        // The cap is checked only after the wait, against whatever DayWithdrawNum holds by then.
        if (gameData.GameDataModel.DayWithdrawNum >= GameManager.EverydayWithdrawMaxNum)
        {
            Tooltip.ShowTooltip("每天提现上限3次，请次日再来");
            yield break;
        }

        UnityDoDesSingle<HttpTool>.Get.WXPay(fee, (paidFee) =>
        {
            //红包档位的红包币在看完视频时已扣（界面的 WithdrawalsCoin），提现到微信的到账时扣
            if (!isHebao)
            {
                // paidFee is in fen, so it is multiplied by 100 to get coins.
                gameData.HbMoney -= paidFee * 100;
            }
            gameData.GameDataModel.IsOldUser = true;
            // Only the lifetime count WithdrawNum is raised here; this method does not change
            // DayWithdrawNum.
            gameData.GameDataModel.WithdrawNum++;
            JsonTool.Save(gameData.GameDataModel);
            UnityDoDesSingle<HttpTool>.Get.UploadingGameData();
            UnityDoDesSingle<HttpTool>.Get.WXQuery();
            Tooltip.ShowTooltip("提现成功");
            paidAction?.Invoke();
            refresh?.Invoke();
        });
    }
}
