/*
 * Shows the end-of-level result screen and turns its buttons into reward claims. Init caches the
 * starting positions of the reward text, the multiplier button and the ad frame. Open restores
 * those positions and rebuilds every button listener from the SettlementPanelData it is given. A
 * loss only offers a return to the main scene. A win takes one of two paths: a red-packet reward
 * whose multiplied claim needs a rewarded ad, or a gold reward that an ad triples. Hide stops the
 * delayed feed-ad coroutine that a win may start, and dismisses the feed ad.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SettlementPanel : BaseUI
{
    public override string UIPrefabName => "SettlementPanel";

    public override string UIDescribe => "结算页面";


    /// <summary>
    /// 输赢的图片分别是0.1
    /// </summary>
    public Sprite[] winloseSprite;
    /// <summary>
    /// 输赢奖励按钮提示
    /// </summary>
    public Sprite[] awardTotipSprite;
    /// <summary>
    /// 输赢广告为二倍文本 输赢为三倍
    /// </summary>
    public Sprite[] AwardMultiplicitySprite;

    /// <summary>
    /// Replaces the multiplier button's sprite on a loss, so that the same button acts as a
    /// restart.
    /// </summary>
    public Sprite restart;
    /// <summary>
    /// 三倍
    /// </summary>
    public Button three;
    /// <summary>
    /// 默认翻倍
    /// </summary>
    public Button next;

    public Button next2;
    /// <summary>
    /// 消除广告
    /// </summary>
    public Button putonglingqu;
    public Slider tootip_slider;
    public Image awardImage;
    public Text rewardNum_text;
    public Text tootipt_text;
    public Text AwardMultiplicity_text;
    public Text tishiqian_text;
    /// <summary>
    /// Reward text position from Init, restored on the red-packet path.
    /// </summary>
    Vector3 point;
    /// <summary>
    /// Multiplier button position from Init, restored at the start of each Open because a loss
    /// moves the button.
    /// </summary>
    Vector3 threepoint;
    /// <summary>
    /// Handle of the delayed feed-ad coroutine started on a win; Hide stops it so the ad cannot
    /// appear after the panel closes.
    /// </summary>
    Coroutine downLoad;



    Coroutine downad;

    public Transform kuang;

    /// <summary>
    /// Ad frame position from Init; Open moves the frame to zero and puts it back only once a feed
    /// ad has actually been shown.
    /// </summary>
    private Vector3 kuangDefPoint;

    private int isopenFeedIndex;

    public override  void Init()
    {
        base.Init();

        // Replaces any inspector value with the Text under the multiplier button, which then shows
        // the remaining daily uses.
        AwardMultiplicity_text = three.GetComponentInChildren<Text>();
        point = rewardNum_text.transform.localPosition;
        threepoint = three.transform.localPosition;
        kuangDefPoint = kuang.localPosition;
    }


    /// <summary>
    /// Maps a reward multiplier to a sprite slot: a multiplier of 2 gives slot 0 and 3 gives slot
    /// 1.
    /// </summary>
    public  int getIndex(int index)
    {
        return index - 2;
    }

    private bool adEnum = true;

    
    bool IsKUAISHOU;


    float ShowFeedAdDelayTime
    {
        get
        {
                 
           // Returns 1 second when adUp is set, otherwise the AdManager's configured delay.
           return   UnityDoDesSingle<AdManager>.Get.adUp ? 1:     UnityDoDesSingle<AdManager>.Get.adupDelayTime;
        }
    }

    public override void Open(BaseUIData data)
    {
        base.Open(data);

        SettlementPanelData mdata = data as SettlementPanelData;

        // Cleared on each Open so that a lock from an earlier showing does not block the buttons.
        // On Kuaishou it is set again below.
        IsKUAISHOU = false;




        // Open can run again on this same instance, because the gold path reopens SettlementPanel.
        // Without clearing, listeners from the previous data would pile up and fire together.
        three.onClick.RemoveAllListeners();
        next.onClick.RemoveAllListeners();
        next2.onClick.RemoveAllListeners();
        putonglingqu.onClick.RemoveAllListeners();

        next.gameObject.SetActive(false);
        putonglingqu.gameObject.SetActive(false);
        // The second continue button exists only when adUp is set.
        next2.gameObject.SetActive(UnityDoDesSingle<AdManager>.Get.adUp);


        bool isopenHb = false;
        // Counts the levels left before the next red-packet level. On a win the grade is reduced
        // by one, presumably because it has already advanced. Example: a win at grade 7 gives 6 %
        // 5 = 1, so diffNum is 4. A win at grade 6 gives 0, so diffNum is 5, which means this
        // level itself grants the packet.
        int diffNum =5- (mdata.Iswin ? UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade - 1 : UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade) % 5;
        if(diffNum!=5)
        {
            tootipt_text.text = $"还差{diffNum}关可领取红包";

        }
        else
        {
            tootipt_text.text = $"通过本关可领取红包";

            isopenHb = true;
        }


        rewardNum_text.gameObject.SetActive(true);

        three.transform.localPosition = threepoint;
        if (mdata.Iswin)
        {
            if( UnityDoDesSingle<AdManager>.Get.GetFeePlatform()== AdPlatform.KUAISHOU)
            {
                Debug.Log("是快手插屏不能点击了");

                // Locks every button for ATSDKManager.KuaishouDel seconds; each click handler
                // checks this flag and shows a tooltip instead.
                IsKUAISHOU = true;
                UnityDoDesSingle<DelayedUtility>.Get.DelayedFunc(()=> { IsKUAISHOU = false; }, ATSDKManager.KuaishouDel);
            }

            putonglingqu.gameObject.SetActive(true);
            kuang.transform.localPosition = Vector3.zero;
            float delayedTime = Adup.GetDelayedTime();
            // When the delay is zero, no feed ad is attempted and the frame stays at zero.
            if (delayedTime != 0)
            {
                downLoad = StartCoroutine(Tool.DelayedAction(() =>
                {
                    AdPlatform adPlatform;
                    if (UnityDoDesSingle<AdManager>.Get.ShowFeedAd(out adPlatform, 1))
                    {
                        kuang.transform.localPosition = kuangDefPoint;
                    }
                }, delayedTime));
            }

        

            tootip_slider.gameObject.SetActive(true);
            // Progress through the current block of five levels. When diffNum is 5 the value would
            // be 0, so the bar shows full (5) instead.
            tootip_slider.value = 5 - diffNum == 0 ? 5 : 5 - diffNum;


        }
        else
        {
            // On a loss the button moves 150 units up and its only action is returning to the main
            // scene. The return below skips all reward setup.
            three.transform.localPosition = threepoint + new Vector3(0, 150);
             rewardNum_text.gameObject.SetActive(false);
            three.GetComponent<Image>().sprite = restart;

            tishiqian_text.gameObject.SetActive(false);

            tootip_slider.gameObject.SetActive(false);

            tootipt_text.gameObject.SetActive(false);

            AwardMultiplicity_text.enabled = false;
            three.onClick.AddListener(() =>
            {

                if (IsKUAISHOU)
                {
                    Tooltip.ShowTooltip("当前操作过于频繁，请稍后后再试。");
                    return;
                }

                GameManager.Ins.GoMain(false);

            });
            return;
        }

        if (mdata.hbMoney != 0 && UnityDoDesSingle<GameDataManager>.Get.IsOpenHB)
        {
            // 有刮刮乐机会
            tishiqian_text.gameObject.SetActive(true);
            tishiqian_text.text = $"当前余额：{UnityDoDesSingle<GameDataManager>.Get.HbMoney}红包币≈{Tool.ConvertRMB(UnityDoDesSingle<GameDataManager>.Get.HbMoney)}元";
            tootipt_text.gameObject.SetActive(true);
            awardImage.sprite = awardTotipSprite[1];
            awardImage.SetNativeSize();



            int num;
            // The returned value serves both as the multiplier applied to hbMoney and as the
            // source of the sprite slot. num is the count of uses left today.
            int index = UnityDoDesSingle<GameDataManager>.Get.GetAwardMultiplicity(out num, false);
            Debug.Log("几倍" + index);
            AwardMultiplicity_text.enabled = true;
            three.GetComponent<Image>().sprite = AwardMultiplicitySprite[getIndex(index)];
           // A num of -1 hides the remaining-uses label.
           AwardMultiplicity_text.gameObject.SetActive(num!=-1);


            AwardMultiplicity_text.text = $"今日剩余{num}次";


        

            three.onClick.AddListener(() =>
            {
                if (IsKUAISHOU)
                {
                    Tooltip.ShowTooltip("当前操作过于频繁，请稍后后再试。");
                    return;
                }


                UnityDoDesSingle<StatisticsManager>.Get.SetEventId(StatisticsConfig.EventId.PassHBCoinVideo);
                // The multiplied claim happens only inside the ad's completion callback. It
                // returns to main, then opens AwardPanel with hbMoney times the multiplier. If
                // this level completes a five-level block, OpenHbPanel follows once the award is
                // taken.
                UnityDoDesSingle<AdManager>.Get.ShowRewardAd(() =>
                {
                    GameManager.Ins.GoMain(true);
                    UnityDoDesSingle< UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData { hbMoney = mdata.hbMoney * index, getEnmu = GetEnmu.Confirm, GetAction=(hb)=> {
                        if (isopenHb)
                        {
                            UnityDoDesSingle<UIManager>.Get.OpenUI<OpenHbPanel>(null);
                        }
                    } });

                }, true);
            });
            //就是默认翻倍
            next.onClick.AddListener(() =>
            {

                if(IsKUAISHOU)
                {
                    Tooltip.ShowTooltip("当前操作过于频繁，请稍后后再试。");
                    return;
                }
                GameManager.Ins.GoMain(true);
                UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData { hbMoney = mdata.hbMoney, getEnmu = GetEnmu.Confirm, GetAction = (hb) =>
                {
                    if (isopenHb)
                    {
                        UnityDoDesSingle<UIManager>.Get.OpenUI<OpenHbPanel>(null);
                    }
                } });
            });
            // The ordinary-claim and second buttons forward to next's listeners at click time, so
            // they share its Kuaishou check and unmultiplied reward.
            putonglingqu.onClick.AddListener(next.onClick.Invoke);
            next2.onClick.AddListener(next.onClick.Invoke);
            Debug.Log(mdata.hbMoney);
            rewardNum_text.text = mdata.hbMoney.ToString();
            rewardNum_text.transform.localPosition = point;

        }
        else
        {
            // 没有刮刮乐机会
            tishiqian_text.gameObject.SetActive(false);

            tootip_slider.gameObject.SetActive(false);

            tootipt_text.gameObject.SetActive(false);
            // Gold path. A loss has already returned, so only a win reaches here.
            awardImage.sprite = awardTotipSprite[0];
            awardImage.SetNativeSize();
            three.GetComponent<Image>().sprite = AwardMultiplicitySprite[1];
            AwardMultiplicity_text.enabled = false;
            three.onClick.AddListener(() =>
            {
                Debug.Log(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade.ToString());
                UnityDoDesSingle<StatisticsManager>.Get.SetEventId(mdata.Iswin ? StatisticsConfig.EventId.PassGoldVideo : StatisticsConfig.EventId.FailGoldVideo);
                // After the ad, gold is added at three times the base amount. With red-packet mode
                // on, this panel reopens with a fresh hbMoney from DiamondAwardRange, which sends
                // the next Open down the red-packet path.
                UnityDoDesSingle<AdManager>.Get.ShowRewardAd(() =>
                {
                    if (!UnityDoDesSingle<GameDataManager>.Get.IsOpenHB || !mdata.Iswin)
                    {//不是升级红包模式

                        GameManager.Ins.GoMain(false);
                    }
                    else if (mdata.Iswin)
                    {
                        UnityDoDesSingle<UIManager>.Get.OpenUI<SettlementPanel>(new SettlementPanelData() { Iswin = mdata.Iswin, hbMoney = GameManager.Ins.DiamondAwardRange() });
                    }


                    UnityDoDesSingle<GameDataManager>.Get.AddGlod(mdata.rewarnum*3);
                }, false);
            });
            // The same routing as the ad button, but it adds only the base gold and needs no ad.
            next.onClick.AddListener(() => {
                if (!UnityDoDesSingle<GameDataManager>.Get.IsOpenHB|| !mdata.Iswin )
                {//不是升级红包模式

                    GameManager.Ins.GoMain(false);
                }
                else if(mdata.Iswin)
                {
                    UnityDoDesSingle<UIManager>.Get.OpenUI<SettlementPanel>(new SettlementPanelData() { Iswin = mdata.Iswin, hbMoney = GameManager.Ins.DiamondAwardRange() });
                }


                UnityDoDesSingle<GameDataManager>.Get.AddGlod(mdata.rewarnum);
            });

            // Identical to next; it is visible only when adUp is set.
            next2.onClick.AddListener(() =>
            {
                if (!UnityDoDesSingle<GameDataManager>.Get.IsOpenHB|| !mdata.Iswin)
                {//不是升级红包模式

                    GameManager.Ins.GoMain(false);
                }
                else if (mdata.Iswin)
                {
                    UnityDoDesSingle<UIManager>.Get.OpenUI<SettlementPanel>(new SettlementPanelData() { Iswin = mdata.Iswin, hbMoney = GameManager.Ins.DiamondAwardRange() });
                }



            UnityDoDesSingle<GameDataManager>.Get.AddGlod(mdata.rewarnum);
            });
            awardImage.SetNativeSize();

            rewardNum_text.text = mdata.rewarnum.ToString();
        }

    }
    public override void Hide()
    {
        base.Hide();
        // The coroutine is stopped before the feed ad is dismissed, so that a pending delayed
        // ShowFeedAd cannot run after DisFeedAd.
        if (downLoad != null)
        {
            StopCoroutine(downLoad);
            downLoad = null;
        }
        if (downad != null)
        {
            StopCoroutine(downad);
            downad = null;
        }
        UnityDoDesSingle<AdManager>.Get.DisFeedAd();
    }
}
