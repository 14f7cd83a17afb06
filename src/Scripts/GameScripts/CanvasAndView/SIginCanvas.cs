/*
 * Sign-in panel. Open fills the reward texts, greys the current day's slot if already signed in,
 * and shows a feed ad that Hide removes. Signing in is blocked by the saved SingIn flag. It is
 * paid only after a reward ad completes, which updates the counters, opens an award panel and
 * closes this panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
public class SinginCanvas : BaseUI
{
    public Text SignIn_text, shengming_text, shizhong_text, tishi_text;
    //背景关闭按钮、七天奖励解锁提示
    public Button bgBtn;
    public Text qd;
    GameDataManager GameDateManage
    {
        get
        {
            return UnityDoDesSingle<GameDataManager>.Get;
        }
    }

    public override string UIPrefabName
    {
        get
        {
            return "SIginCanvas";
        }

    }
    public override string UIDescribe
    {
        get
        {
            return "签到界面";
        }
    }

    public override UILevel UILevel
    {
        get
        {
            return global::UILevel.Middle;
        }
    }

    GameObject go;
    public override void Init()
    {
        base.Init();

        bgBtn.onClick.AddListener(close_UIPanel);

        firstTimeSignIn_button.onClick.AddListener(CheckBeforeSignIn);
    }

    /// <summary>
    /// Picks day slot 1 to 7 from CountSign modulo 7, with 0 mapped to 7: CountSign 9 gives slot 2
    /// and 14 gives 7. The slot's gray child is shown when SingIn is set, and the child at that
    /// path must exist.
    /// </summary>
    void shuaxin()
    {
        go = transform.Find("Count/lingqu/" + (((GameDateManage.GameDataModel.CountSign % 7) == 0 ? 7 : (GameDateManage.GameDataModel.CountSign % 7))) + "/shi/gray").gameObject;
        go.SetActive(GameDateManage.GameDataModel.SingIn);
    }
    public override void Open(BaseUIData data = null)
    {

        base.Open(data);

        crit();
        AdPlatform platform;
        UnityDoDesSingle<AdManager>.Get.ShowFeedAd(out platform, 3);

    }
    public override void Hide()
    {
        base.Hide();
        UnityDoDesSingle<AdManager>.Get.DisFeedAd();
    }
    public UIPanelData UIDatasingle;

    #region 新的签到面板
    private void close_UIPanel()
    {
        UnityDoDesSingle<UIManager>.Get.HideUI<SinginCanvas>();
    }

    public Button firstTimeSignIn_button;


    void crit()
    {
        // The same localized format key fills both the count text and the critical-hit text, with
        // different GameManager values.
        SignIn_text.text = string.Format(UnityDoDesSingle<LanguageManager>.Get.GetTextValue("Common.ThereIs", 0), GameManager.SignInCount);
        shizhong_text.text = string.Format(UnityDoDesSingle<LanguageManager>.Get.GetTextValue("Common.ThereIs", 0), GameManager.SignInCriticalHit);
        shengming_text.text = string.Format("通过前{0}关可领取", UnityDoDesSingle<GameDataManager>.Get.GameDataModel.PassCounts);
        qd.text = string.Format(UnityDoDesSingle<LanguageManager>.Get.GetTextValue("Common.UnLockRewardContent", 0), "7");
        shuaxin();
    }


    #region 检查签到条件
    private void CheckBeforeSignIn()
    {
        GameDataManager gameData = UnityDoDesSingle<GameDataManager>.Get;
        // A set SingIn flag stops here with a tooltip, and no ad is shown.
        if (gameData.GameDataModel.SingIn)
        {
            Tooltip.ShowTooltip("每次关卡只可以领取一次哦");
            return;
        }
        UnityDoDesSingle<StatisticsManager>.Get.SetEventId(StatisticsConfig.EventId.DailyCheckinVideo);
        // All counter changes happen inside the ad callback, so nothing is recorded unless that
        // callback runs.
        UnityDoDesSingle<AdManager>.Get.ShowRewardAd(delegate
        {
            gameData.GameDataModel.SingIn = true;
            gameData.GameDataModel.SingInDays++;
            // CountSign drives the slot that shuaxin picks on the next Open.
            gameData.GameDataModel.CountSign++;
            SqlSaveManager.SaveGlodStatistics(gameData.GameDataModel.gold, MoneyStatistics.singin, MoneyStatistics.singinin);
            UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData() { Gold = GameManager.SignInCount, getEnmu = GetEnmu.Direct });
            close_UIPanel();
        });
    }
    #endregion

    #endregion


}
