/*
 * Runs a reward-withdrawal screen: players pick an amount tier with toggles, and the panel checks
 * balance, daily limits, ad-view counts and unlock rules before it plays a video ad and asks
 * HttpTool.WXPay to pay out. The payment callback lowers HbMoney, updates GameDataModel counters,
 * saves locally and uploads. The panel also runs a daily sign-in button and dialogs showing how
 * many videos are still needed. The same file holds a GameObject pool with a manager that keys
 * pools by name, and static task tables built fresh on every access.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UObject = UnityEngine.Object;
using System;

public partial class WithdrawPanel : BaseUI
{
    /// <summary>
    /// Six tiers, in hundredths of the displayed amount: 30 shows as 0.3 and needs HbMoney of at
    /// least 3000. Refresh reads this list, while NewRefresh and RefreshResidueView read
    /// WithdrawWay.NewWithdrawWayConfigs.
    /// </summary>
    public static List<WithdrawWayConfig> withdrawWayConfigs = new List<WithdrawWayConfig>
    {
        new WithdrawWayConfig{id = 1, canWithdrawWayMoney = 30},
        new WithdrawWayConfig{id = 2, canWithdrawWayMoney = 50},
        new WithdrawWayConfig{id = 3, canWithdrawWayMoney = 100},
        new WithdrawWayConfig{id = 4, canWithdrawWayMoney = 500},
        new WithdrawWayConfig{id = 5, canWithdrawWayMoney = 1000},
        new WithdrawWayConfig{id = 6, canWithdrawWayMoney = 2000},
    };
    /// <summary>
    /// The tier chosen now, or null when nothing is chosen. Withdraw and Withdraw2 both stop at
    /// once with a tooltip while it is null.
    /// </summary>
    private WithdrawWayConfig wayConfig = null;
    private Toggle[] toggles = null;
    public GameObject shou;
    public GameObject payLose;
    //新红包不足提示
    public GameObject newPayLose;
    //红包票满了提示
    public GameObject tooltipMax;
    /// <summary>
    /// Only passed into Withdraw, which writes it to the debug log.
    /// </summary>
    private bool isone = false;

    public Hint hint;
    private Toggle[] Toggles
    {
        get
        {
            // Built on first use and never rebuilt. GetComponentsInChildren skips inactive objects
            // by default, so a toggle that is hidden at that moment stays out of the array.
            if (toggles == null)
            {
                toggles = GetComponentsInChildren<Toggle>();
            }
            return toggles;
        }
    }
    //总红包
    public Text Hb_text;
    //提现券
    public Text Ticket_text;

    public Text butTicket_text;

    public Button extract;
    public Button play;
    public Button record;

    private Transform extractParant;
    private Transform playParant;

    /// <summary>
    /// Converts stored HbMoney to the displayed amount, floored to two decimals. For example,
    /// 123456 * 0.0001 = 12.3456; times 100 is 1234.56, floored to 1234, then /100 gives 12.34.
    /// </summary>
    private float HBMoney { get { return float.Parse((Mathf.Floor((float)(UnityDoDesSingle<GameDataManager>.Get.HbMoney * 0.0001) * 100) / 100 * 1000 / 1000f).ToString()); } }

    //今日提现次数是否已达上限
    private bool isWithdrawWay { get { return UnityDoDesSingle<GameDataManager>.Get.GameDataModel.DayWithdrawNum >= 3; } }

    /// <summary>
    /// Set before a dialog is opened or an ad is shown. NewRefreshAdNumView fills its dialog's
    /// counters only while this flag is set, and both refresh methods clear it.
    /// </summary>
    private bool isRefresh = false;

    public GameObject signGo;
    public GameObject signPanel;
    private bool isOneClick = true;
    /// <summary>
    /// Wires every button and event this panel uses. The click handlers read extractParant and
    /// playParant only when clicked, so caching them after the AddListener calls still works.
    /// </summary>
    private void InitWithdrawWay()
    {
        isOneClick = true;
        play.onClick.AddListener(() =>
        {
            if (isOneClick)
            {
                GoOnPlay();
            }
            
        });
        extract.onClick.AddListener(() =>
        {
            // Other code may move these buttons under a different parent. Each click puts them
            // back under the cached parent, seven places from the end: with 10 children the index
            // becomes 3.
            if (extract.transform.parent != extractParant)
            {
                extract.transform.SetParent(extractParant);
                extract.transform.SetSiblingIndex(extract.transform.parent.childCount - 7);
            }
            if (play.transform.parent != playParant)
            {
                play.transform.SetParent(playParant);
                play.transform.SetSiblingIndex(play.transform.parent.childCount - 7);
            }
            shou.SetActive(false);
            if (extract.transform.parent != extractParant)
            {
                extract.transform.SetParent(extractParant);
                extract.transform.SetSiblingIndex(extract.transform.parent.childCount - 7);
            }
            shou.SetActive(false);
            // Set before Withdraw runs. SetCodeText sets it back to false after a login either
            // completes or is cancelled.
            GameManager.IsOpenSing = true;
            Withdraw(isone);
            isOneClick = true;
        });
        extractParant = extract.transform.parent;
        playParant = play.transform.parent;
        back.onClick.AddListener(() =>
        {
            GoOnPlay();
        });

        // Balance-side ad counts pushed by HttpTool land in the RefreshAdNumView overload that
        // matches the event's delegate type. OnDestroy removes this handler.
        UnityDoDesSingle<HttpTool>.Get.RefreshAdNumView += RefreshAdNumView;
        payLose.transform.Find("back").GetComponent<Button>().onClick.AddListener(() => { payLose.SetActive(false); });

        payLose.transform.Find("bg/look").GetComponent<CountDownBut>().ClickAction = () =>
        {
            UnityDoDesSingle<StatisticsManager>.Get.SetEventId(StatisticsConfig.EventId.WithdrawVideo);
            // Watching the reward video only sets isRefresh. The payLose counters are updated
            // later, when HttpTool raises RefreshAdNumView.
            UnityDoDesSingle<AdManager>.Get.ShowRewardAd(() => { isRefresh = true;});
        };
        record.onClick.AddListener(() =>
        {
            if (!GameManager.IsHaveWifi)
            {
                Tooltip.ShowTooltip("网络连接不可用");
                return;
            }
            UnityDoDesSingle<UIManager>.Get.OpenUI<RecordPanel>();
        });

        // Static event, so OnDestroy must remove this handler or the destroyed panel would still
        // be called.
        ContinuousSignIn.SignEvent += RefsignGoText;
        //点击签到按钮
        signGo.GetComponent<Button>().onClick.AddListener(() => {
            //今日已签到
            if (ContinuousSignIn.DayIsSign())
            {
                Tooltip.ShowTooltip("今天已经签到过了");
                return;
            }
            //观看视频数满了就直接签到
            if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.DayLookAdSumNum >= ContinuousSignIn.DayHaveNum())
            {
                ContinuousSignIn.Sign();
            }
            else
            {
                signPanel.gameObject.SetActive(true);
                signPanel.GetComponentsInChildren<Text>()[0].text = $"任意地方观看{ContinuousSignIn.DayHaveNum()}个视频可进行一次签到";
                signPanel.GetComponentsInChildren<Text>()[1].text = $"当前观看：{UnityDoDesSingle<GameDataManager>.Get.GameDataModel.DayLookAdSumNum}次";
            }
        });
    }

    /// <summary>
    /// Plays a reward ad from the sign-in dialog. If the dialog is still open afterwards, its
    /// current-count text is rewritten from DayLookAdSumNum.
    /// </summary>
    public void ShowAd()
    {
        UnityDoDesSingle<AdManager>.Get.ShowRewardAd(() =>
        {
            if (signPanel.activeSelf)
            {
                signPanel.GetComponentsInChildren<Text>()[1].text = $"当前观看：{UnityDoDesSingle<GameDataManager>.Get.GameDataModel.DayLookAdSumNum}次";
            }
        });
    }

    private void RefsignGoText()
    {
        signGo.GetComponentInChildren<Text>(true).text = ContinuousSignIn.GetDes();
    }

    /// <summary>
    /// Opening pauses background audio and the full-screen ad timer; Hide resumes only the timer.
    /// The withdrawal status is requested only when a login token exists.
    /// </summary>
    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        UnityDoDesSingle<AudioManager>.Get.PauseBg();
        UnityDoDesSingle<AdManager>.Get.PasueFullScenecountDownTimer();
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.Token != "")
        {
            UnityDoDesSingle<HttpTool>.Get.GetWxIsWithdrawal(true);
        }
        foreach (Toggle item in Toggles)
        {
            item.GetComponent<SelectAwardToggle>().Bind();
        }
        // Accounts created before lastDayOffWithdraw start with the first tier selected. On the
        // cutoff day itself nothing is preselected, and the sign button stays hidden, because that
        // check needs createDay to be strictly greater.
        if (GameManager.createDay < GameManager.lastDayOffWithdraw)
        {
            Toggles[0].isOn = true;
            wayConfig = withdrawWayConfigs[0];
        }
        // The sign button needs a balance of at least 50000, which displays as 5.00, the same as
        // the 500 tier.
        signGo.SetActive(GameManager.createDay > GameManager.lastDayOffWithdraw && !(UnityDoDesSingle<GameDataManager>.Get.HbMoney < 50000));
      
        RefsignGoText();
        Hb_text.text = HBMoney.ToString();
        tooltipMax.SetActive(UnityDoDesSingle<GameDataManager>.Get.IsDayWithdrawTicketMax());
        RefreshResidueView();
    }

    /// <summary>
    /// 刷新剩余次数
    /// </summary>
    private void RefreshResidueView()
    {
        // Fixed at six, so Toggles and NewWithdrawWayConfigs must each hold at least six entries.
        // Each toggle's "Image (4)" child is shown while its tier can still be withdrawn.
        for (int i = 0; i < 6; i++)
        {
            var isCanWithdraw = WithdrawWay.NewWithdrawWayConfigs[i].IsCanWithdraw();
            Toggles[i].transform.Find("Image (4)").gameObject.SetActive(isCanWithdraw);
        }
    }

    private void RefreshHBView()
    {
        Hb_text.text = HBMoney.ToString();
    }

    /// <summary>
    /// Picks from the static six-tier list by position, with no balance or unlock checks.
    /// </summary>
    public void Refresh(int index)
    {
        wayConfig = withdrawWayConfigs[index];
    }
    
    /// <summary>
    /// Toggle handler for the tier list. It returns true when the tier is accepted. When it
    /// refuses, it shows why and turns the last accepted toggle back on. Index -1 clears the
    /// choice. Index 0 is always accepted. A higher index needs a balance of canWithdrawWayMoney *
    /// 100. Indices up to 5 also need the previous tier to report IsUnlockNext, while index 6 and
    /// above skip that check.
    /// </summary>
    public bool NewRefresh(int index,Toggle toggle)
    {
        if (index == -1)
        {
            wayConfig = null;
            butTicket_text.text = "";
            return false;
        }
        else
        {
            if (index > 0)
            {
                if (UnityDoDesSingle<GameDataManager>.Get.HbMoney >= (WithdrawWay.NewWithdrawWayConfigs[index].canWithdrawWayMoney * 100))
                {
                    if (index >= 6)
                    {
                        wayConfig = WithdrawWay.NewWithdrawWayConfigs[index];
                        butTicket_text.text = wayConfig.GetTargetNeedTicket().ToString();
                        // Remembers the accepted toggle so a later refused choice can switch back
                        // to it.
                        uptoggle = toggle;
                        return true;
                    }
                    else
                    {
                        
                        if (WithdrawWay.NewWithdrawWayConfigs[index - 1].IsUnlockNext(out var num))
                        {
                            wayConfig = WithdrawWay.NewWithdrawWayConfigs[index];
                            butTicket_text.text = wayConfig.GetTargetNeedTicket().ToString();
                            uptoggle = toggle;
                            return true;
                        }
                            
                        else
                        {
                            // num comes from IsUnlockNext. With a previous tier of 30 and num 2,
                            // the message reads "提现2次0.3元后可解锁本金额".
                            Tooltip.ShowTooltip($"提现{num}次{WithdrawWay.NewWithdrawWayConfigs[index - 1].canWithdrawWayMoney * 0.01}元后可解锁本金额");
                            butTicket_text.text = "";
                            if (uptoggle != null)
                            {
                                uptoggle.isOn = true;
                            }
                            return false;
                        }
                    }
                }
                Tooltip.ShowTooltip("余额不足");
                if (uptoggle != null)
                {
                    uptoggle.isOn = true;
                }
                return false;
            }
            wayConfig = WithdrawWay.NewWithdrawWayConfigs[index];
            butTicket_text.text = wayConfig.GetTargetNeedTicket().ToString();
            uptoggle = toggle;
            return true;
            
        }


    }
    /// <summary>
    /// The last toggle NewRefresh accepted; null until the first tier is accepted.
    /// </summary>
    private Toggle uptoggle;
    /// <summary>
    /// 新提现
    /// </summary>
    private void Withdraw(bool isone = false)
    {
        if (wayConfig == null)
        {
            Tooltip.ShowTooltip("请选中提现金额");
            return;
        }
        if (UnityDoDesSingle<GameDataManager>.Get.HbMoney >= (wayConfig.canWithdrawWayMoney * 100))
        {
            // wayConfig is already known to be non-null here. isWithdrawWay is true once three
            // withdrawals have happened today.
            if (wayConfig != null && !isWithdrawWay)
            {
                Debug.Log($"是不是第一次{isone}  . 是不是老用户啊{UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsOldUser}   .  今天体现过没{isWithdrawWay}");
                if ((IsCanWithdraw()) || GameManager.createDay > GameManager.lastDayOffWithdraw)
                {
                    if (wayConfig.canWithdrawWayMoney >= 500)
                    {
                        if (GameManager.createDay < GameManager.lastDayOffWithdraw)
                        {
                            Tooltip.ShowTooltip("当前系统繁忙");
                        }
                        else if(wayConfig.canWithdrawWayMoney == 500)
                        {
                            if (ContinuousSignIn.SignDay >= 10)
                            {
                                Tooltip.ShowTooltip("当前系统繁忙");
                            }
                            else
                            {
                                Tooltip.ShowTooltip("需要连续签到10天");
                            }
                        }
                        else
                        {
                            Tooltip.ShowTooltip("需先解锁5元档位");
                        }
                    }
                    else
                    {
                        // Taken as a copy of the reference so the callbacks act on the tier chosen
                        // at click time, even if the selection changes while the ad or payment is
                        // pending.
                        var way = wayConfig;
                        UnityDoDesSingle<AdManager>.Get.ShowFullScreenVideoAd(() =>
                        {
                            
                            UnityDoDesSingle<HttpTool>.Get.WXPay(way.canWithdrawWayMoney,(fee) =>
                                {
                                        // Runs only when WXPay invokes its callback. The deduction
                                        // uses the tier amount, while the native call below
                                        // reports the fee value the server returned.
                                        UnityDoDesSingle<GameDataManager>.Get.HbMoney -= way.canWithdrawWayMoney * 100;
                                        RefreshHBView();

                                        UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsPay = true;
                                        // Clearing the ad count means the next withdrawal must
                                        // build up video views again. Marking the user as old
                                        // switches IsCanWithdraw to the per-tier ad table.
                                        UnityDoDesSingle<GameDataManager>.Get.GameDataModel.AdSunNum = 0;
                                        UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsOldUser = true;

                                        UnityDoDesSingle<GameDataManager>.Get.GameDataModel.WithdrawNum++;
                                        way.withdrawNum++;
                                        JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
                                        UnityDoDesSingle<HttpTool>.Get.UploadingGameData();
                                        UnityDoDesSingle<HttpTool>.Get.GetWxIsWithdrawal(false);
                                        JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
                                        Tooltip.ShowTooltip("提现成功");
                                        UnityDoDesSingle<HttpTool>.Get.WXQuery();
                                        shou.SetActive(false);
                                
                                // Sends the ad token and fee * 0.01 to the Android activity
                                // through the CsjAdManager bridge. For example, a fee of 30 is
                                // sent as 0.3.
                                UnityDoDesSingle<CsjAdManager>.Get.GetActivity().Call("SNCCWithdraw", UnityDoDesSingle<GameDataManager>.Get.GameDataModel.AdToken, fee * 0.01f,"");
                            });
                        });
                    }
                }
                else
                {
                    // Not enough ad views: opens the video dialog and fills it at once from
                    // AdSunNum.
                    payLose.SetActive(true);
                    isRefresh = true;
                    RefreshAdNumView();
                }
            }
            else
            {
                Tooltip.ShowTooltip("系统繁忙！");
            }
        }
        else
        {
            Tooltip.ShowTooltip("当前余额不足！请继续游戏！");
        }
        // Every path except an unselected tier ends here, so the buttons go back to their own
        // parents and the hand hint is hidden even after a refusal.
        if (extract.transform.parent != extractParant)
        {
            extract.transform.SetParent(extractParant);
            extract.transform.SetSiblingIndex(extract.transform.parent.childCount - 7);
        }
        if (play.transform.parent != playParant)
        {
            play.transform.SetParent(playParant);
            play.transform.SetSiblingIndex(play.transform.parent.childCount - 7);
        }
        shou.SetActive(false);
    }

    /// <summary>
    /// 现提现
    /// </summary>
    private void Withdraw2()
    {
        if (wayConfig == null)
        {
            Tooltip.ShowTooltip("你还没有选择要提现的金额");
            return;
        }
        if (UnityDoDesSingle<GameDataManager>.Get.HbMoney >= (wayConfig.canWithdrawWayMoney * 100))
        {
            // Read before the payment, so the comparison below uses the cost as it stood before
            // this withdrawal.
            int ticketNeedNum = wayConfig.GetTargetNeedTicket();
            if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.DayWithdrawNum < 3)
            {
                if (wayConfig.IsCanWithdraw())
                {
                    if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.WithdrawTicket >= ticketNeedNum)
                    {
                        if (wayConfig.id > 6)
                        {
                            Tooltip.ShowTooltip("当前系统繁忙");
                            return;
                        }
                        var way = wayConfig;
                        UnityDoDesSingle<HttpTool>.Get.WXPay(way.canWithdrawWayMoney,(fee) =>
                        {

                            UnityDoDesSingle<GameDataManager>.Get.HbMoney -= way.canWithdrawWayMoney * 100;
                            RefreshHBView();
                            UnityDoDesSingle<HttpTool>.Get.GetWxIsWithdrawal(false);
                            UnityDoDesSingle<HttpTool>.Get.GetGameData((data) =>
                            {
                                JsonData jsondata = JsonMapper.ToObject(data);
                            });
                            UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsOldUser = true;
                            JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
                            Tooltip.ShowTooltip("提现成功");
                                // Raising withdrawNum changes what GetTargetNeedTicket returns, so
                                // the label on the next line shows the cost of the next withdrawal
                                // of this tier.
                                way.withdrawNum += 1;
                            butTicket_text.text = way.GetTargetNeedTicket().ToString();
                            RefreshResidueView();
                        });


                    }
                    else
                    {
                        newPayLose.SetActive(true);
                        isRefresh = true;
                        NewRefreshAdNumView();
                    }
                }
                else
                {
                    Tooltip.ShowTooltip("您已提现该金额");
                }
            }
            else
            {
                Tooltip.ShowTooltip("每天提现上限3次，请次日再来");
            }
        }
        else
        {
            Tooltip.ShowTooltip("当前余额不足！请继续游戏！");
        }
    }

    /// <summary>
    /// Fills the ticket dialog's target and current values only after a dialog or ad has set
    /// isRefresh. The header ticket text and the daily-cap hint are updated on every call.
    /// </summary>
    private void NewRefreshAdNumView(int num)
    {
        if (isRefresh)
        {
            newPayLose.transform.Find("bg/targetNum/Num").GetComponent<Text>().text = $"{wayConfig.GetTargetNeedTicket()}";
            newPayLose.transform.Find("bg/currNum/cNum").GetComponent<Text>().text = $"{num}";
        }
        isRefresh = false;
        Ticket_text.text = num.ToString();
        tooltipMax.SetActive(UnityDoDesSingle<GameDataManager>.Get.IsDayWithdrawTicketMax());
    }
    /// <summary>
    /// Passes the stored WithdrawTicket into the overload above.
    /// </summary>
    private void NewRefreshAdNumView()
    {
        NewRefreshAdNumView(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.WithdrawTicket);
        Ticket_text.text = UnityDoDesSingle<GameDataManager>.Get.GameDataModel.WithdrawTicket.ToString();
    }

    /// <summary>
    /// New users need OneWithdrawNeedAdNum video views. Old users need the amount WithdrawAdNeedNum
    /// lists for the chosen tier. The table is indexed by canWithdrawWayMoney, so every tier amount
    /// must be a key in it.
    /// </summary>
    private bool IsCanWithdraw()
    {
        if (!UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsOldUser)
        {
            return UnityDoDesSingle<GameDataManager>.Get.GameDataModel.AdSunNum >= GameManager.OneWithdrawNeedAdNum;
        }
        return UnityDoDesSingle<GameDataManager>.Get.GameDataModel.AdSunNum >= GameManager.WithdrawAdNeedNum[wayConfig.canWithdrawWayMoney] ||
            (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade == 6 && !UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsOldUser);
    }

    /// <summary>
    /// Builds the ad requirement text for the chosen tier, for example "0.5元提现需要至少N次观看视频" for the
    /// 50 tier. wayConfig must be set, or the call fails.
    /// </summary>
    private void RefreshAdNumView(int num)
    {
        payLose.transform.Find("bg/targetNum").GetComponent<Text>().text = $"{(float)(wayConfig.canWithdrawWayMoney * 0.01)}" +
            $"元提现需要至少{(!UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsOldUser ? GameManager.OneWithdrawNeedAdNum : GameManager.WithdrawAdNeedNum[wayConfig.canWithdrawWayMoney])}次观看视频";
        payLose.transform.Find("bg/currNum").GetComponent<Text>().text = $"当前观看<color=red>{num}</color>次";
        isRefresh = false;
    }

    private void RefreshAdNumView()
    {
        RefreshAdNumView(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.AdSunNum);
    }

    /// <summary>
    /// Back and Play both hide this panel and open the home screen.
    /// </summary>
    private void GoOnPlay()
    {
        UnityDoDesSingle<UIManager>.Get.HideUI<WithdrawPanel>();
        UnityDoDesSingle<UIManager>.Get.OpenUI<HomeMainPlane>();
    }

    /// <summary>
    /// Reads one WithdrawWay record stored as JSON in PlayerPrefs under "WithdrawWay{index}". On
    /// first access it creates a default record and saves it, so later reads find it.
    /// </summary>
    private WithdrawWay GetWithdraw(int index)
    {
        if (PlayerPrefs.HasKey($"WithdrawWay{index}"))
        {
            return JsonUtility.FromJson<WithdrawWay>(PlayerPrefs.GetString($"WithdrawWay{index}"));
        }
        else
        {
            WithdrawWay withdrawWay = new WithdrawWay();
            PlayerPrefs.SetString($"WithdrawWay{index}", JsonUtility.ToJson(withdrawWay));
            return withdrawWay;
        }
    }

    /// <summary>
    /// Receives the result string of a login request. The two refusal strings and null count as a
    /// cancel. Any other string is sent to WXSion, and its callback refreshes the view and retries
    /// Withdraw.
    /// </summary>
    public void SetCodeText(string str)
    {
        if (str != null && !str.Equals("拒绝了")&& !str.Equals("取消了"))
        {
            UnityDoDesSingle<HttpTool>.Get.WXSion(str, () =>
            {
                RefreshResidueView();
                Hb_text.text = HBMoney.ToString();
                Withdraw(true);
                GameManager.IsOpenSing = false;
            });

            // Runs straight after WXSion is called, without waiting for its callback, so the guide
            // step ends even if the sign-in has not finished yet.
            if (UnityDoDesSingle<GuideManager>.Get.IBeStart)
            {
                UnityDoDesSingle<GuideManager>.Get.NextGuideOver();
            }

        }
        else
        {
            GameManager.IsOpenSing = false;
            Tooltip.ShowTooltip("登入已取消");
        }
    }

    public override void Hide()
    {
        base.Hide();
        UnityDoDesSingle<AdManager>.Get.ContinueFullScenecountDownTimer();
    }

    /// <summary>
    /// Removes both handlers so the HttpTool singleton and the static event do not keep calling a
    /// destroyed panel.
    /// </summary>
    private void OnDestroy()
    {
        UnityDoDesSingle<HttpTool>.Get.RefreshAdNumView -= RefreshAdNumView;
        ContinuousSignIn.SignEvent -= RefsignGoText;
    }
}

/// <summary>
/// One row of a task table. Only the target field that matches the task's kind is set; the others
/// stay at 0. awardGold is already scaled by the coin factor when Config builds the row.
/// </summary>
[Serializable]
public class TaskTest
{
    public int id;
    public string describe;
    public int play_target_num;//锻炼任务
    public int upgrade_target_num;
    public int adv_target_num;//看视频任务
    public int turntable_target_num;//转盘任务
    public int awardGold;
    public int hbMoney;
    public bool isMustLookAds;
}
/// <summary>
/// Serializable container for task lists, filled with Task objects rather than TaskTest rows.
/// </summary>
[Serializable]
public class GameTaskModel
{
    public List<Task> principalTask = new List<Task>();
    public List<Task> everydayTask = new List<Task>();
    public Task TenEveryTask = new Task();
}

/// <summary>
/// Pool of GameObjects copied from one prefab. Idle objects wait inactive in m_queue_false under
/// the pool's transform, and objects in use are listed in m_queue_true. Init and the prefab must be
/// set before the first Get.
/// </summary>
public class BaseGOPool
{
    protected Queue m_queue_false; //闲置资源
    protected List<GameObject> m_queue_true; //暂用资源
    /// <summary>
    /// Sets how many idle objects are kept. Remove checks it before adding an object, so up to
    /// m_maxCount + 1 can wait: 11 with the default of 10.
    /// </summary>
    protected int m_maxCount;
    public GameObject prefab { set { m_prefab = value; } }
    public int maxCount { set { m_maxCount = value; } }
    protected GameObject m_prefab;
    protected string m_poolName;
    protected Transform m_trans;
    protected const int m_defaultMaxCount = 10;
    public BaseGOPool()
    {
        m_maxCount = m_defaultMaxCount;
        m_queue_false = new Queue();
        m_queue_true = new List<GameObject>();
    }
    public virtual void Init(string poolName, Transform trans)
    {
        m_poolName = poolName;
        m_trans = trans;
    }
    /// <summary>
    /// A negative lifetime returns null and takes nothing. Otherwise the object is reused from the
    /// idle queue or created inactive, placed under parant or the pool root, reset to identity
    /// rotation and unit scale, listed as in use, and then activated.
    /// </summary>
    public virtual GameObject Get(Vector3 posint, float lifetime = 1f, Transform parant = null)
    {
        if (lifetime < 0)
        {
            return null;
        }
        GameObject go;
        if (m_queue_false.Count > 0)
        {
            go = m_queue_false.Dequeue() as GameObject;
        }
        else
        {
            go = UObject.Instantiate(m_prefab);
            go.SetActive(false);
        }
        // Passing true keeps the world position during the reparent. The local position set on the
        // next line replaces it anyway.
        go.transform.SetParent(parant ?? m_trans, true);//放置父物体
        go.transform.localPosition = posint;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        m_queue_true.Add(go);
        go.SetActive(true);
        return go;
    }
    /// <summary>
    /// Takes an object under the pool root, then moves it under panret. The default SetParent keeps
    /// its world position, so posint ends up relative to the pool root.
    /// </summary>
    public GameObject Get(Vector3 posint, Transform panret, float lifetime)
    {
        GameObject go = Get(posint, lifetime, null);
        go.transform.SetParent(panret);
        return go;
    }
    /// <summary>
    /// Returning an object that is already idle does nothing. When more than m_maxCount objects are
    /// already idle, the returned object is destroyed instead of queued.
    /// </summary>
    public virtual void Remove(GameObject obj)
    {
        if (m_queue_false.Contains(obj))
        {
            return;
        }
        m_queue_true.Remove(obj);
        if (m_queue_false.Count > m_maxCount)
        {
            UObject.Destroy(obj);
            return;
        }
        m_queue_false.Enqueue(obj);
        obj.SetActive(false);
        obj.transform.position = Vector3.zero;
        obj.transform.SetParent(m_trans);
    }
    public virtual void RemoveAll()
    {
        // Works on a copy because Remove deletes items from m_queue_true during the loop, and
        // changing the list while enumerating it would throw.
        GameObject[] gos = new GameObject[m_queue_true.Count];
        m_queue_true.CopyTo(gos);
        foreach (var item in gos)
        {
            Remove(item);
        }
        gos = new GameObject[0];

    }
    /// <summary>
    /// Empties only the idle queue. The idle GameObjects stay in the scene, and objects in use stay
    /// listed.
    /// </summary>
    public virtual void Destroy()
    {
        m_queue_false.Clear();

    }
}
/// <summary>
/// Singleton registry of pools keyed by name, with every pool's transform placed under one "Pool"
/// root made in Awake.
/// </summary>
public class GOPoolManager : UnityDoDesSingle<GOPoolManager>
{
    private Dictionary<string, BaseGOPool> m_poolDic = new Dictionary<string, BaseGOPool>();
    private Transform m_parentTrans;
    private void Awake()
    {
        m_poolDic = new Dictionary<string, BaseGOPool>();
        GameObject go = new GameObject("Pool");
        m_parentTrans = go.transform;
    }
    /// <summary>
    /// Calling again with the same name returns the existing pool. Because of the as cast, that
    /// result is null when the stored pool has a different type than T.
    /// </summary>
    public T CreatGOPool<T>(string poolname) where T : BaseGOPool, new()
    {
        if (m_poolDic.ContainsKey(poolname))
        {
            return m_poolDic[poolname] as T;
        }
        GameObject go = new GameObject(poolname);
        go.transform.SetParent(m_parentTrans);
        T gop = new T();
        gop.Init(poolname, go.transform);
        m_poolDic.Add(poolname, gop);
        return gop;

    }
    /// <summary>
    /// An unknown pool name logs an error and returns null, so callers must handle null.
    /// </summary>
    public GameObject GetGo(string poolName, Vector3 position, float lifeTime = 1f, Transform parant = null)
    {
        if (m_poolDic.TryGetValue(poolName, out var result))
        {
            return result.Get(position, lifeTime, parant);
        }
        else
        {
            Debug.LogError("出现错误此对象池为空----" + poolName);
            return null;
        }
    }
    /// <summary>
    /// Prewarms a pool: it takes num objects and returns them all at once. With the default limit,
    /// everything past the first 11 is destroyed on return, so a larger prewarm also needs a larger
    /// maxCount.
    /// </summary>
    public void GenerateGo(string poolName, int num = 1)
    {
        if (m_poolDic.TryGetValue(poolName, out var result))
        {
            for (int i = 0; i < num; i++)
            {
                result.Get(Vector3.zero);
            }
            result.RemoveAll();
        }
    }
    /// <summary>
    /// Unknown pool names are ignored without any message.
    /// </summary>
    public void RemoveGo(string poolName, GameObject go)
    {
        if (m_poolDic.TryGetValue(poolName, out var result))
        {
            result.Remove(go);
        }
    }
    public void RemoveAll(string poolName)
    {
        if (m_poolDic.TryGetValue(poolName, out var result))
        {
            result.RemoveAll();
        }
    }
    /// <summary>
    /// Destroying the root also destroys every pool transform and the idle objects parked under
    /// them.
    /// </summary>
    public void OnDestroy()
    {
        m_poolDic.Clear();
        if (m_parentTrans != null)
        {
            Destroy(m_parentTrans.gameObject);
        }
    }
}
/// <summary>
/// Task tables exposed as expression-bodied properties. Each read builds new objects and calls
/// GetCoinFactor again, so edits to a returned dictionary are lost and rewards follow the current
/// factor.
/// </summary>
public static class Config
{
    /// <summary>
    /// Fifteen exercise-count goals, from 5 to 2000, each paying 60 coins times the current factor.
    /// </summary>
    public static Dictionary<int, TaskTest> PrincipalTaskDic => new()
    {
            { 1, new TaskTest { id = 1, describe = "锻炼5次", play_target_num = 5, awardGold = (int)(60 * GameManager.GetCoinFactor()) } },
            { 2, new TaskTest { id = 2, describe = "锻炼10次", play_target_num = 10, awardGold = (int)(60 * GameManager.GetCoinFactor()) } },
            { 3, new TaskTest { id = 3, describe = "锻炼20次", play_target_num = 20, awardGold = (int)(60 * GameManager.GetCoinFactor()) } },
            { 4, new TaskTest { id = 4, describe = "锻炼30次", play_target_num = 30, awardGold = (int)(60 * GameManager.GetCoinFactor()) } },
            { 5, new TaskTest { id = 5, describe = "锻炼40次", play_target_num = 40, awardGold = (int)(60 * GameManager.GetCoinFactor()) } },
            { 6, new TaskTest { id = 6, describe = "锻炼50次", play_target_num = 50, awardGold = (int)(60 * GameManager.GetCoinFactor()) } },
            { 7, new TaskTest { id = 7, describe = "锻炼60次", play_target_num = 60, awardGold = (int)(60 * GameManager.GetCoinFactor()) } },
            { 8, new TaskTest { id = 8, describe = "锻炼80次", play_target_num = 80, awardGold = (int)(60 * GameManager.GetCoinFactor()) } },
            { 9, new TaskTest { id = 9, describe = "锻炼100次", play_target_num = 100, awardGold = (int)(60 * GameManager.GetCoinFactor()) } },
            { 10, new TaskTest { id = 10, describe = "锻炼150次", play_target_num = 150, awardGold = (int)(60 * GameManager.GetCoinFactor()) } },
            { 11, new TaskTest { id = 11, describe = "锻炼200次", play_target_num = 200, awardGold = (int)(60 * GameManager.GetCoinFactor()) } },
            { 12, new TaskTest { id = 12, describe = "锻炼300次", play_target_num = 300, awardGold = (int)(60 * GameManager.GetCoinFactor()) } },
            { 13, new TaskTest { id = 13, describe = "锻炼500次", play_target_num = 500, awardGold = (int)(60 * GameManager.GetCoinFactor()) } },
            { 14, new TaskTest { id = 14, describe = "锻炼1000次", play_target_num = 1000, awardGold = (int)(60 * GameManager.GetCoinFactor()) } },
            { 15, new TaskTest { id = 15, describe = "锻炼2000次", play_target_num = 2000, awardGold = (int)(60 * GameManager.GetCoinFactor()) } },
    };

    /// <summary>
    /// Daily tasks keyed 102 to 109. Only 104 and 108 pay 160 times the factor and set
    /// isMustLookAds.
    /// </summary>
    public static Dictionary<int, TaskTest> EverydayTaskDic => new()
    {
        { 102, new TaskTest { id = 102, describe = "玩大转盘5次", turntable_target_num = 5, awardGold = (int)(50 * GameManager.GetCoinFactor()) } },
          { 103, new TaskTest { id = 103, describe = "玩大转盘10次", turntable_target_num = 10, awardGold = (int)(50 * GameManager.GetCoinFactor()) } },
          { 104, new TaskTest { id = 104, describe = "今日过5关", play_target_num = 5, awardGold = (int)(160 * GameManager.GetCoinFactor()), isMustLookAds = true } },
          { 105, new TaskTest { id = 105, describe = "今日过10关", play_target_num = 10, awardGold = (int)(50 * GameManager.GetCoinFactor()) } },
          { 106, new TaskTest { id = 106, describe = "今日过30关", play_target_num = 30, awardGold = (int)(50 * GameManager.GetCoinFactor()) } },
          { 107, new TaskTest { id = 107, describe = "今日看视频1次", adv_target_num = 1, awardGold = (int)(60 * GameManager.GetCoinFactor()) } },
          { 108, new TaskTest { id = 108, describe = "今日看视频5次", adv_target_num = 5, awardGold = (int)(160 * GameManager.GetCoinFactor()), isMustLookAds = true } },
          { 109, new TaskTest { id = 109, describe = "今日看视频10次", adv_target_num = 10, awardGold = (int)(50 * GameManager.GetCoinFactor()) } },
    };
    /// <summary>
    /// Task 1000 completes when its "tenGet" condition reaches 10 and pays 100 coins times the
    /// factor.
    /// </summary>
    public static Task TenEveryTask => new Task() { id = 1000, describe = "观看10个视频", condition = new List<TaskCondition>() { new TaskCondition() { conditionSign = "tenGet", targetAmount = 10 } }, awardGold = (int)(100 * GameManager.GetCoinFactor()) };
}
