/*
 * Shows one reward and the buttons to claim it, with the claim path chosen by the mode in
 * AwardPanelData. Direct credits on open, Confirm credits on click only when isOpenTian is set,
 * Ads requires a finished reward ad, and Common offers a reward ad for multiple times the amount
 * or a plain claim from the smaller button. GetAction receives the hbMoney amount, multiplied on
 * the Common ad path. Each Open also schedules interstitial or feed ads, and Hide dismisses the
 * feed ad and stops any pending delayed action.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AwardPanel : BaseUI
{
    public override string UIPrefabName
    {
        get
        {
            return "AwardPanel";
        }
    }

    public override string UIDescribe
    {
        get
        {
            return "通用的奖励页面";
        }
    }

    /// <summary>
    /// getAward is the main button in every mode. minGetAward is shown only in Common mode, and
    /// back is hidden by each named mode.
    /// </summary>
    public Button back, getAward, minGetAward;
    public Text awardNum_text, tishiyue_text;
    public Image awardIcon;
    public Sprite[] icons;
    public Sprite[] get_but_icon;
    /// <summary>
    /// Factor for the Common ad path; for example, hbMoney 50 credits and reports 100.
    /// </summary>
    public int multiple = 2;
    /// <summary>
    /// Pending delayed ad action; it is cleared when it runs or when Hide stops it.
    /// </summary>
    Coroutine coroutine;
    bool adEnum;
    //是服务器给的
    //0是自己的 1 必看 2多倍
    int isopenFeedIndex;
    bool isRandOpenAd;
    public Transform kuang;
    Vector3 kuangPoint;
    /// <summary>
    /// While this is set, every claim button only shows a busy tooltip. Open sets it for the
    /// AdPlatform value checked there and clears it after a delay taken from ATSDKManager.
    /// </summary>
    bool IsKUAISHOU;
    public override void Init()
    {
        base.Init();
        back.onClick.AddListener(() =>
        {
            UnityDoDesSingle<UIManager>.Get.HideUI<AwardPanel>();
        });
        // The frame's starting position is cached so that each Open can restore it after Common
        // mode has moved it.
        kuangPoint = kuang.position;
    }
    public override void Open(BaseUIData data = null)
    {
        base.Open(data);

        // With no data, only the base open runs, and no button is rewired.
        if (data == null)
            return;
        IsKUAISHOU = false;
        if(UnityDoDesSingle<AdManager>.Get.GetFeePlatform()== AdPlatform.KUAISHOU)
        {
            Debug.Log("是快手插屏不能点击了");
            IsKUAISHOU = true;
            UnityDoDesSingle<DelayedUtility>.Get.DelayedFunc(()=> {
                IsKUAISHOU = false;
            }, ATSDKManager.KuaishouDel);
        }



        AwardPanelData mydata = data as AwardPanelData;
        kuang.position = kuangPoint;
        if (mydata.getEnmu==GetEnmu.Confirm)
        {
            // Confirm mode schedules an interstitial 0.1 later; Hide stops it if the panel closes
            // first.
            coroutine = StartCoroutine(Tool.DelayedAction(() => {
                UnityDoDesSingle<AdManager>.Get.ShowInterstitialAd(true,false);
                coroutine = null;
            }, 0.1f));
        }
        else
        {
            // Ads mode shows a feed ad at once, while Common mode shows its feed ad after a delay
            // further down.
            if (mydata.getEnmu != GetEnmu.Common)
            {
                AdPlatform a;
                UnityDoDesSingle<AdManager>.Get.ShowFeedAd(out a, 0);
            }
            isRandOpenAd = false;
        }
        // Old main-button listeners are removed so that a click never also pays out an earlier
        // reward.
        getAward.onClick.RemoveAllListeners();
        // Icon and text follow Gold first, then hbMoney. A positive Tooltip replaces the shown
        // number: Gold 0, hbMoney 30 and Tooltip 2 shows the hbMoney icon with the text 2.
        if (mydata.Gold > 0)
        {
            awardIcon.sprite = icons[0];
            tishiyue_text.gameObject.SetActive(false);
        }
        else if (mydata.hbMoney > 0)
        {
            awardIcon.sprite = icons[1];
            tishiyue_text.gameObject.SetActive(true);
            tishiyue_text.text = string.Format("当前余额：{0}红包币≈{1}元", UnityDoDesSingle<GameDataManager>.Get.HbMoney, Tool.ConvertRMB(UnityDoDesSingle<GameDataManager>.Get.HbMoney));
        }
        else
        {
            awardIcon.sprite = icons[2];
            tishiyue_text.gameObject.SetActive(false);
        }
        awardIcon.SetNativeSize();
        awardNum_text.text = mydata.Gold > 0 ? mydata.Gold.ToString() : mydata.hbMoney.ToString();
        if (mydata.Tooltip > 0)
        {
            awardNum_text.text = mydata.Tooltip.ToString();
        }
        //更改按钮图片
        switch (mydata.getEnmu)
        {
            case GetEnmu.Direct:
            case GetEnmu.Confirm:
                // Direct uses sprite 1 and credits both amounts right away on open. Confirm uses
                // sprite 3 and credits only in the click handler below, if at all.
                getAward.GetComponent<Image>().sprite = get_but_icon[mydata.getEnmu == GetEnmu.Direct ? 1 : 3];
                if (mydata.getEnmu == GetEnmu.Direct)
                {
                    UnityDoDesSingle<GameDataManager>.Get.AddGlod(mydata.Gold);
                    UnityDoDesSingle<GameDataManager>.Get.AddHb(mydata.hbMoney);
                }
                back.gameObject.SetActive(false);
                minGetAward.gameObject.SetActive(false);
                getAward.onClick.AddListener(() =>
                {
                    if (IsKUAISHOU)
                    {
                        Tooltip.ShowTooltip("当前操作过于频繁， 请稍后后再试。");
                        return;
                    }
                    UnityDoDesSingle<UIManager>.Get.HideUI<AwardPanel>();
                    if (mydata.Tooltip > 0)
                    {
                        // Tooltip adds to a count kept in PlayerPrefs that starts from 3 when the
                        // key is absent, so a reward of 2 stores 5.
                        int p = PlayerPrefs.GetInt("提示次数", 3);
                        p += mydata.Tooltip;
                        PlayerPrefs.SetInt("提示次数", p);
                        PlayCore.Get.RefView();
                    }
                    mydata.GetAction?.Invoke(mydata.hbMoney);
                    // Only Confirm with isOpenTian credits here, after GetAction; callers passing
                    // false, such as the task rows, credit before opening. An even LevelGrade
                    // opens HbAwardPanel, whose GetAction shows the home interstitial; an odd one
                    // shows it directly.
                    if (mydata.getEnmu == GetEnmu.Confirm && mydata.isOpenTian)
                    {
                        Debug.Log("打开天降--" + UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade);
                        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade % 2 == 0)
                        {
                            UnityDoDesSingle<UIManager>.Get.OpenUI<HbAwardPanel>(new HbAwardPanelData()
                            {
                                AwardEnum = HbAwardEnum.tianjiang,
                                GetAction = () =>
                                {
                                    UnityDoDesSingle<AdManager>.Get.ShowHomeInterstitialAd();
                                },
                                hbNum = (int)GameManager.TianjiangHbAward.Range()
                            });
                        }
                        else
                        {
                            UnityDoDesSingle<AdManager>.Get.ShowHomeInterstitialAd();
                        }
                        UnityDoDesSingle<GameDataManager>.Get.AddGlod(mydata.Gold);
                        UnityDoDesSingle<GameDataManager>.Get.AddHb(mydata.hbMoney);
                    }
                });
                break;
            case GetEnmu.Ads:
                getAward.GetComponent<Image>().sprite = get_but_icon[2];
                minGetAward.gameObject.SetActive(false);
                getAward.onClick.AddListener(() =>
                {
                    if (IsKUAISHOU)
                    {
                        Tooltip.ShowTooltip("当前操作过于频繁， 请稍后后再试。");
                        return;
                    }
                    mydata.AdAdsFront?.Invoke();
                    // Credit and GetAction run only inside the reward ad's completion callback,
                    // and the panel stays open until then.
                    UnityDoDesSingle<AdManager>.Get.ShowRewardAd(() =>
                {
                    UnityDoDesSingle<UIManager>.Get.HideUI<AwardPanel>();
                    UnityDoDesSingle<GameDataManager>.Get.AddGlod(mydata.Gold);
                    UnityDoDesSingle<GameDataManager>.Get.AddHb(mydata.hbMoney);
                    mydata.GetAction?.Invoke(mydata.hbMoney);
                });
                });
                StartCoroutine(Tool.DelayedOpenGo(back.gameObject, 2));
                back.gameObject.SetActive(false);
                break;
            case GetEnmu.Common:
                getAward.GetComponent<Image>().sprite = get_but_icon[0];
                minGetAward.onClick.RemoveAllListeners();
                back.gameObject.SetActive(false);
                minGetAward.gameObject.SetActive(true);
                // The frame is reset to the centre, then raised by a fifth of the screen height
                // after adupDelayTime, when the feed ad shows; a 1920-high screen gives 384.
                kuang.transform.localPosition = Vector3.zero;
              
                coroutine = StartCoroutine(Tool.DelayedAction(() =>
               {
                   kuang.transform.localPosition += Vector3.up * (float)Screen.height / 5;
                   AdPlatform a;
                   UnityDoDesSingle<AdManager>.Get.ShowFeedAd(out a, 0);
                   
                   coroutine = null;
               }, UnityDoDesSingle<AdManager>.Get. adupDelayTime));
                getAward.onClick.AddListener(() =>
                {
                    if (IsKUAISHOU)
                    {
                        Tooltip.ShowTooltip("当前操作过于频繁， 请稍后后再试。");
                        return;
                    }
                    // Unlike Ads mode, the panel hides before the ad, and the multiplied credit
                    // and GetAction happen only in the ad callback.
                    UnityDoDesSingle<UIManager>.Get.HideUI<AwardPanel>();
                    mydata.AdCommonFront?.Invoke();
                    UnityDoDesSingle<AdManager>.Get.ShowRewardAd(() =>
                {
                    UnityDoDesSingle<GameDataManager>.Get.AddGlod(mydata.Gold * multiple);
                    UnityDoDesSingle<GameDataManager>.Get.AddHb(mydata.hbMoney * multiple);
                    mydata.GetAction?.Invoke(mydata.hbMoney * multiple);
                });
                });
                minGetAward.onClick.AddListener(() =>
                {
                    if (IsKUAISHOU)
                    {
                        Tooltip.ShowTooltip("当前操作过于频繁， 请稍后后再试。");
                        return;
                    }
                    // The plain claim credits the base amounts without any ad.
                    UnityDoDesSingle<GameDataManager>.Get.AddGlod(mydata.Gold);
                    UnityDoDesSingle<GameDataManager>.Get.AddHb(mydata.hbMoney);
                    UnityDoDesSingle<UIManager>.Get.HideUI<AwardPanel>();
                    mydata.GetAction?.Invoke(mydata.hbMoney);
                });
                break;
            default:
                break;
        }
    }

    public override void Hide()
    {
        base.Hide();
        // With isRandOpenAd set, the feed ad is dismissed only for isopenFeedIndex 1 or when adUp
        // is false. Otherwise the feed ad is always dismissed, the pending delayed action is
        // stopped and the delayed interstitial is cancelled.
        if (isRandOpenAd)
        {
            if (isopenFeedIndex == 1 || !UnityDoDesSingle<AdManager>.Get.adUp)
            {
                UnityDoDesSingle<AdManager>.Get.DisFeedAd();
                adEnum = !adEnum;
            }
        }
        else
        {
            UnityDoDesSingle<AdManager>.Get.DisFeedAd();
            adEnum = !adEnum;
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            coroutine = null;
            UnityDoDesSingle<AdManager>.Get.StopInterstitialAdDelayedCoroutine();
        }
    }
}
