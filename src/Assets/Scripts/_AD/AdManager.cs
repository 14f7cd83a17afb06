/*
 * Coordinates rewarded, full-screen, interstitial, native-feed and banner ads, and sends a few
 * conversion reports. A rewarded request enters ShowRewardAd, which runs its gates and then calls
 * SelectAd after 0.5 s. GetReward runs the reward bookkeeping and the caller's RewardAction. The
 * interstitial path can fall back to a native feed, and the feed path can fall back to a banner.
 * Each successful show raises a daily counter in GameDataModel and saves it. Per-platform Number
 * entries are ordered in priority, and the current position (currPriority) and view times persist
 * in AdModel through JsonTool. InitializeAllAd must run once to start the SDKs and the full-screen
 * timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 广告管理类
/// 
/// </summary>
public class AdManager : UnityDoDesSingle<AdManager>
{
    public const bool ISOPENAD = true;
    private bool xiaoadUp;
    /// <summary>
    /// Reading returns true only when LocationTool's IsCanOpenDownLoadTask and the stored flag are
    /// both true. The setter writes only the stored flag, so reading back right after setting true
    /// can still give false.
    /// </summary>
    public bool adUp
    {
        get
        {
            return UnityDoDesSingle<LocationTool>.Get.IsCanOpenDownLoadTask && xiaoadUp;
        }
        set
        {
            xiaoadUp = value;
        }
    }
    public bool adFeed;

    public float adupDelayTime = 1f;

    public int kvInter = 1;
    public int adFeedNum = 10;

    private int fullScreenVideoindex = 5;

    /// <summary>
    /// Holds the platform entries in the order they are tried, and currPriority indexes into it.
    /// Awake fills it through the properties, which also creates every backing field. GetNumber,
    /// SetEachNum and SetMaxTime read those fields directly, so they rely on Awake having run
    /// first.
    /// </summary>
    private Number[] priority;

    private int playNum = 0;

    private Number csjNumber;
    private Number ylbNumber;
    private Number ylhNumber;
    private Number ksNumber;
    private Number sigmobNumber;
    private Number oneWayNumber;
    private Number kVNumber;
    private Number toponNumber;

    private bool isresidue;
    public bool isBeReawrd = false;


    private AdModel adModel;



    public System.Action RewardAction = null;



    public bool isDownLoadTask;

    private bool isInit = false;

    /// <summary>
    /// The timer is created only in InitializeAllAd, so the pause, continue and restart helpers
    /// check it for null before use.
    /// </summary>
    private CountDownTimer _FullScenecountDownTimer;
    //全屏广告计数器
    private int tempfullScreenVideoindex;

    /// <summary>
    /// Holds the callback while a full-screen ad is on screen. CloseFullScreenAdFunc runs it once
    /// and clears it, so a second close does nothing.
    /// </summary>
    private System.Action fullScreenCallback;

    private bool adShowFlag;

    private bool isShowFee;

    private int feeAdShowNum;

    private int showFeeEnum;

    /// <summary>
    /// Tracks whether this class put a banner up, so CloseBanner only asks the SDK to remove one it
    /// showed.
    /// </summary>
    private bool isShowBanner;

    /// <summary>
    /// Pairs a rank weight (index) with a platform code 0–7 understood by GetNumber. SetRank uses
    /// it only for sorting.
    /// </summary>
    private struct adrand
    {
        public int index;
        public int name;
    }
    /// <summary>
    /// The default order follows the properties: Csj, Ylb, Ylh, Ks, Sigmob, OneWay, KV, Topon.
    /// SetRank can later rearrange it.
    /// </summary>
    void Awake()
    {
        priority = new Number[] { CsjNumber, YlbNumber, YlhNumber, KsNumber, SigmobNumber, OneWayNumber, KVNumber, ToponNumber };
    }

    /// <summary>
    /// Stored in the persisted AdModel. Every assignment writes the model to disk, so the position
    /// survives restarts.
    /// </summary>
    private int currPriority
    {
        get
        {
            return AdModel.currPriority;
        }
        set
        {
            AdModel.currPriority = value;
            Save();
        }
    }


    /// <summary>
    /// Loaded lazily from JsonTool on first access. refreshAD replaces it with a fresh instance.
    /// </summary>
    public AdModel AdModel
    {
        get
        {
            if (adModel == null)
            {
                adModel = JsonTool.Read<AdModel>();
            }
            return adModel;
        }
    }

    /// <summary>
    /// Each platform property creates its default entry the first time it is read. Assigning null
    /// makes the next read build a new default.
    /// </summary>
    public Number CsjNumber
    {
        get
        {
            if (csjNumber == null)
            {
                csjNumber = new Number(3, "CsjNumber", 0);
            }

            return csjNumber;
        }

        set
        {
            csjNumber = value;
        }
    }

    public Number YlbNumber
    {
        get
        {
            if (ylbNumber == null)
            {
                ylbNumber = new Number(5, "YlbNumber", 1);
            }

            return ylbNumber;
        }

        set
        {
            ylbNumber = value;
        }
    }

    public Number YlhNumber
    {
        get
        {
            if (ylhNumber == null)
            {
                ylhNumber = new Number(1, "YlhNumber", 2);
            }

            return ylhNumber;
        }

        set
        {
            ylhNumber = value;
        }
    }

    public Number KsNumber
    {
        get
        {
            if (ksNumber == null)
            {
                ksNumber = new Number(1, "KsNumber", 3);
            }

            return ksNumber;
        }

        set
        {
            ksNumber = value;
        }
    }


    public Number SigmobNumber
    {
        get
        {
            if (sigmobNumber == null)
            {
                sigmobNumber = new Number(1, "SigMobNumber", 4);
            }

            return sigmobNumber;
        }

        set
        {
            sigmobNumber = value;
        }
    }

    public Number OneWayNumber
    {
        get
        {
            if (oneWayNumber == null)
            {
                oneWayNumber = new Number(1, "OneWayNumber", 5);
            }

            return oneWayNumber;
        }

        set
        {
            oneWayNumber = value;
        }
    }

    public Number KVNumber
    {
        get
        {
            if (kVNumber == null)
            {
                kVNumber = new Number(1, "KVNumber", 6);
            }

            return kVNumber;
        }

        set
        {
            kVNumber = value;
        }
    }

    public Number ToponNumber
    {
        get
        {
            if (toponNumber == null)
            {
                toponNumber = new Number(1, "ToponNumber", 7);
            }

            return toponNumber;
        }

        set
        {
            toponNumber = value;
        }
    }



    /// <summary>
    /// currPriority must stay within 0–7 to index priority. NextAd keeps it there by wrapping after
    /// 7.
    /// </summary>
    private Number CurrAd
    {
        get
        {
            return priority[currPriority];
        }
    }


    /// <summary>
    /// Codes 0–6 map to their own field, and every other value, including 7, falls to the Topon
    /// entry. The fields are read directly, so the result is null for any entry whose property has
    /// never been read.
    /// </summary>
    private Number GetNumber(int name)
    {
        switch (name)
        {
            case 0:
                return csjNumber;
            case 1:
                return ylbNumber;
            case 2:
                return ylhNumber;
            case 3:
                return ksNumber;
            case 4:
                return sigmobNumber;
            case 5:
                return oneWayNumber;
            case 6:
                return kVNumber;
            default:
                return toponNumber;
        }
    }


    /// <summary>
    /// Sorts the eight weights from largest to smallest and rewrites priority in that order. With
    /// the defaults, SetRank(5, 3, 1) ranks OneWay 110, KV 100, Sigmob 10, Csj 5, Ylb 3, Topon 2,
    /// Ylh 1, Ks 0. List.Sort is not stable, so equal weights can come out in either order.
    /// currPriority is left unchanged, so CurrAd may now point at a different platform.
    /// </summary>
    public void SetRank(int CsjIndex, int YlbIndex, int YlhIndex, int KsIndex = 0, int SigmobIndex = 10, int OneWayIndex = 110, int KVIndex = 100, int ToponIndex = 2)
    {
        CurrAd.ToString();
        List<adrand> tmpAdList = new List<adrand>();
        tmpAdList.Add(new adrand() { index = CsjIndex, name = 0 });
        tmpAdList.Add(new adrand() { index = YlbIndex, name = 1 });
        tmpAdList.Add(new adrand() { index = YlhIndex, name = 2 });
        tmpAdList.Add(new adrand() { index = KsIndex, name = 3 });
        tmpAdList.Add(new adrand() { index = SigmobIndex, name = 4 });
        tmpAdList.Add(new adrand() { index = OneWayIndex, name = 5 });
        tmpAdList.Add(new adrand() { index = KVIndex, name = 6 });
        tmpAdList.Add(new adrand() { index = ToponIndex, name = 7 });
        // Negating CompareTo turns the default ascending order into descending.
        tmpAdList.Sort(delegate (adrand x, adrand y)
        {
            //系数从大到小排序  
            return (-(x.index.CompareTo(y.index)));
        });
        for (int i = 0; i < tmpAdList.Count; i++)
        {
            priority[i] = GetNumber(tmpAdList[i].name);
        }
    }

    /// <summary>
    /// 获取下一个广告下标
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private int getNext(int index)
    {
        // Wraps past the last slot back to the start: with eight entries, 7 becomes 0.
        index++;
        if (index >= priority.Length)
        {
            index = 0;
        }
        return index;
    }


    /// <summary>
    /// 获取上一个广告下标
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private int getPre(int index)
    {
        // Wraps below zero to the last slot: 0 becomes 7.
        index--;
        if (index < 0)
        {
            index = (priority.Length - 1);
        }
        return index;
    }

    /// <summary>
    /// 获取下一个广告数据
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private Number getNextNumber(int index)
    {
        // Walks forward from the slot after index, wrapping around, and returns the first entry
        // whose currNum is still below targetNum. The starting slot itself is reached last.
        Number number = null;
        index = getNext(index);
        if (priority[index].currNum >= priority[index].targetNum)
        {
            Debug.Log("newreward getNextNumber inner" + index);
            number = getNextNumber(index);
        }
        else
        {
            number = priority[index];
        }
        return number;
    }

    /// <summary>
    ///  设置每个平台最大的请求次数
    /// </summary>
    /// <param name="CsjIndex"></param>
    /// <param name="YlbIndex"></param>
    /// <param name="YlhIndex"></param>
    /// <param name="KsIndex"></param>
    public void SetEachNum(int CsjIndex, int YlbIndex, int YlhIndex, int KsIndex, int SigmobIndex = 1, int OneWayIndex = 10, int KVIndex = 100, int ToponIndex = 100)
    {

        // Sets per-platform request caps that are compared against currNum. The backing fields are
        // written directly, so Awake must have run first.
        csjNumber.targetNum = CsjIndex;
        ylbNumber.targetNum = YlbIndex;
        ylhNumber.targetNum = YlhIndex;
        ksNumber.targetNum = KsIndex;
        sigmobNumber.targetNum = SigmobIndex;
        oneWayNumber.targetNum = OneWayIndex;
        kVNumber.targetNum = KVIndex;
        toponNumber.targetNum = ToponIndex;
    }


    /// <summary>
    ///  设置每个平台最大时间范围内达到最大可请求次数
    /// </summary>
    /// <param name="CsjIndex"></param>
    /// <param name="YlbIndex"></param>
    /// <param name="YlhIndex"></param>
    /// <param name="KsIndex"></param>
    public void SetMaxTime(int CsjIndex, int YlbIndex, int YlhIndex, int KsIndex, int SigmobIndex = 1800, int OneWayIndex = 1800, int KVIndex = 1800, int ToponIndex = 100)
    {
        // maxTime is in seconds, because CutRule compares it with TotalSeconds since the oldest
        // recorded view.
        csjNumber.maxTime = CsjIndex;
        ylbNumber.maxTime = YlbIndex;
        ylhNumber.maxTime = YlhIndex;
        ksNumber.maxTime = KsIndex;
        sigmobNumber.maxTime = SigmobIndex;
        oneWayNumber.maxTime = OneWayIndex;
        kVNumber.maxTime = KVIndex;
        toponNumber.maxTime = ToponIndex;
    }


    /// <summary>
    /// Resets currNum to 0 for every exhausted entry except the one whose AdId equals currPriority.
    /// Note that this compares an entry's AdId with a slot position, not with the entry at that
    /// slot.
    /// </summary>
    private void refreshAdNum()
    {
        Debug.Log("newreward refreshAdNum");
        foreach (Number item in priority)
        {
            if (item.AdId != currPriority && item.currNum >= item.targetNum)
            {
                Debug.Log("newreward refreshAdNum" + item.AdId);
                item.currNum = 0;
            }
        }
    }




    /// <summary>
    /// Applies only once the current platform reaches targetNum, and then reads the oldest view
    /// time, so adTime must not be empty at that point. For example, with target 3 and maxTime
    /// 1800, an oldest view 2000 s ago is dropped and currNum falls to 2. An oldest view 1000 s ago
    /// means the cap was hit inside the window, so the next platform is chosen.
    /// </summary>
    void CutRule()
    {
        if (CurrAd.currNum >= CurrAd.targetNum)
        {
            string tmpTime = AdModel.adTime[0];
            // The string being parsed was written by DateTime.Now.ToString() in GetReward, so
            // parsing depends on the same culture being in effect.
            DateTime TmpTime = Convert.ToDateTime(tmpTime);
            if (DateTime.Now.Subtract(TmpTime).TotalSeconds > CurrAd.maxTime)  //时间不在范围内
            {
                AdModel.adTime.Remove(tmpTime);
                CurrAd.currNum -= 1;
                Save();
                Debug.Log($"没有在规定时间内达到广告请求上线，当前平台{CurrAd.ToString()}已看广告次数减一，从新设置新的第一次观看广告时间:{DateTime.Now.Subtract(TmpTime).TotalSeconds}-----{CurrAd.targetNum}");
            }
            else     //在规定时间内达到了某个平台最大请求上线
            {
                NextAd(false);
                AdModel.adTime = new List<string>();
                Save();
                Debug.Log($"规定时间内达到广告请求上线，切换到下一个平台{CurrAd.ToString()}----{CurrAd.targetNum}");
            }
        }
        else
        {
            Debug.Log("没有达到这个平台时间内最大请求上线！:" + CurrAd.targetNum);
        }

    }

    /// <summary>
    /// Clears IsOpenSing 0.2 s later, undoing the flag set by PostVerify and the interstitial
    /// paths.
    /// </summary>
    public void Close()
    {
        StartCoroutine(Tool.DelayedAction(() =>
        {
            GameManager.IsOpenSing = false;
        }, 0.2f));
    }

    public void PostVerify(int adid)
    {
        GameManager.IsOpenSing = true;
        UnityDoDesSingle<HttpTool>.Get.PostVerify(adid);
    }

    /// <summary>
    /// The verification and ecpm refresh run at once. The bookkeeping below runs 0.5 s later: it
    /// records the view time CutRule reads, passes the isresidue value stored by ShowRewardAd, and
    /// updates stats and tasks.
    /// </summary>
    public void GetReward(int adPlat)
    {
        isBeReawrd = false;
        UnityDoDesSingle<StatisticsManager>.Get.SendAdEvent(CurrAd.ToString());    
        PostVerify(adPlat);
        UnityDoDesSingle<EcpmRewardedManager>.Get.RefreshEcpm();

        StartCoroutine(Tool.DelayedAction(() =>
        {
            AdModel.adTime.Add(DateTime.Now.ToString());
            isBeReawrd = false;
            isDownLoadTask = false;
            UnityDoDesSingle<HttpTool>.Get.SendAds();
            UnityDoDesSingle<StatisticsManager>.Get.SendEvent();
            UnityDoDesSingle<AdManager>.Get.checkNewUser();
            UnityDoDesSingle<GameDataManager>.Get.Subtract(isresidue);
            UnityDoDesSingle<TaskManager>.Get.RefreshTask(new TaskArgs { sign = "adv", amount = 1 });
            //通知广告回调
            RewardAction?.Invoke();
            RewardAction = null;
            isBeReawrd = false;
            Save();
        }, 0.5f));
    }

    public void LoadRewardAd()
    {
    }

    /// <summary>
    /// isInit makes the body run only once, even if called repeatedly.
    /// </summary>
    public void InitializeAllAd()
    {
        if (isInit) return;
        isInit = true;

        //topon
        UnityDoDesSingle<ATSDKManager>.Get.Init();
        //ecpm聚合
        UnityDoDesSingle<EcpmRewardedManager>.Get.InitAllPlatform();


        //全屏累计时间
        _FullScenecountDownTimer = new CountDownTimer(60f, false, true);
        // Polls the timer with interval argument 1. When GetPercent reports 1, it restarts the
        // timer before showing a full-screen ad, so the next show needs another full cycle.
        UnityDoDesSingle<DelayedUtility>.Get.DelayedWhileFunc(
            () =>
                   {
                       Debug.Log($"{_FullScenecountDownTimer.GetPercent()}--展示全屏间隔{_FullScenecountDownTimer.GetTime()}");
                       if (_FullScenecountDownTimer.GetPercent() == 1)
                       {
                           ReStartFullScenecountDownTimer();
                           ShowFullScreenVideoAd();
                       }
                   }, 1);

        //下载任务
        InitDownLoadTaskConfig();
    }

    /// <summary>
    /// 显示开屏广告
    /// </summary>
    public void ShowSplashAd()
    {
        // Background audio is paused before the Android-side "ShowSpl" call is made through the
        // activity object.
        UnityDoDesSingle<AudioManager>.Get.PauseBg();
        UnityDoDesSingle<CsjAdManager>.Get.GetActivity().Call("ShowSpl");
    }


    /// <summary>
    /// 显示激励广告
    /// </summary>
    public void ShowRewardAd(Action action = null ,bool isresidue = false)
    {
        // Gates run in this order: network, a request already pending, the daily cap, then ad
        // exemption.
        if (!GameManager.IsHaveWifi)
        {
            Tooltip.ShowTooltip("网络连接不可用");
            return;
        }
        Debug.Log("可以看广告吗-广告是否在播放--"+!isBeReawrd);
        // isBeReawrd blocks repeat taps while a request is pending. It is set before the later
        // checks, so any early return after that point must clear it, as the daily-cap branch
        // does.
        if (isBeReawrd) return;

        isBeReawrd = true;
        this.isresidue = isresidue;
        RewardAction = action;




        // Uses >, so one view past the limit still passes. With EveryDayMaxAdNum 20, a count of 20
        // is allowed and 21 is refused.
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.DayLookAdSumNum > GameManager.EveryDayMaxAdNum)
        {
            isBeReawrd = false;
            Tooltip.ShowTooltip("今日广告次数已用完！");
            return;
        }
        else
        {
            UnityEngine.Debug.Log("今天已经看了" + UnityDoDesSingle<GameDataManager>.Get.GameDataModel.DayLookAdSumNum);
        }

        // With exemption, no ad is shown and the reward is granted directly under the current
        // platform's id. GetReward clears isBeReawrd.
        if (GameManager.IsExemptAd)
        {
            GetReward(CurrAd.AdId);
            Debug.Log("免广告");
            return;
        }

        // Restarts the 60-second full-screen countdown from this request.
        ReStartFullScenecountDownTimer();

        // The flag stays set through the 0.5 s delay, which absorbs double taps, and is cleared
        // just before the ad is selected.
        StartCoroutine(Tool.DelayedAction(() =>
        {
            isBeReawrd = false;
            SelectAd();
        }, 0.5f));
        UnityDoDesSingle<HttpTool>.Get.GetPassportNow();
        Debug.Log("选择展示的广告");
    }


    /// <summary>
    /// 暂停回收的全视频计时器
    /// </summary>
    public void PasueFullScenecountDownTimer()
    {
        if (_FullScenecountDownTimer != null)
            _FullScenecountDownTimer.Pause();
    }

    /// <summary>
    /// 继续回收的全视频计时器
    /// </summary>
    public void ContinueFullScenecountDownTimer()
    {
        if (_FullScenecountDownTimer != null)
            _FullScenecountDownTimer.Continue();
    }

    /// <summary>
    /// 重置回收的全视频计时器
    /// </summary>
    public void ReStartFullScenecountDownTimer()
    {
        if (_FullScenecountDownTimer != null)
            _FullScenecountDownTimer.Reset();
    }


    /// <summary>
    /// 展示首页全屏广告
    /// </summary>
    /// <param name="callback"></param>
    /// <returns></returns>
    public bool ShowHomeFullScreenVideoAd(Action callback = null)
    {
        // Any callback left pending from an earlier show is dropped first. Every fifth call
        // attempts a full-screen show: calls 1–4 run the callback at once and return false, and on
        // the fifth the counter goes back to 0. The fifth call returns true even when the show
        // fails; in that case ShowFullScreenVideoAd has already run the callback.
        fullScreenCallback = null;
        tempfullScreenVideoindex++;
        if (tempfullScreenVideoindex >= 5)
        {
            tempfullScreenVideoindex = 0;
            if (ShowFullScreenVideoAd(callback))
            {
                ReStartFullScenecountDownTimer();
            }
            return true;
        }
        callback?.Invoke();
        return false;
    }

    /// <summary>
    /// 展示回收全屏广告
    /// </summary>
    /// <param name="callback"></param>
    /// <returns></returns>
    public bool ShowFullScreenVideoAd(Action callback = null)
    {
        // If the SDK shows the ad, the callback waits for CloseFullScreenAdFunc. Otherwise it runs
        // immediately and is cleared.
        fullScreenCallback = callback;
        if (UnityDoDesSingle<ATSDKManager>.Get.fullScene.showFullSceneAd()) return true;
        callback?.Invoke();
        fullScreenCallback = null;
        return false;
    }


    public void CloseFullScreenAdFunc()
    {
        fullScreenCallback?.Invoke();
        fullScreenCallback = null;
    }

    /// <summary>
    /// Flips on every call that reaches grade 2 or more, so calls alternate between the branch that
    /// needs grade 6 and the one that does not.
    /// </summary>
    private bool fullScreenEnmu = false;

    /// <summary>
    /// Nothing happens below grade 2. Example: at grade 2 with the flag false, the else branch
    /// runs, (2-1)%5 is 1, the ad is attempted and the flag becomes true. A next call at grade 3
    /// needs grade 6 and does nothing. Grades where grade-1 is a multiple of 5 (6, 11, 16…) never
    /// attempt an ad, although IsOpenSing is still set.
    /// </summary>
    public void ShowHomeInterstitialAd()
    {
        int grade = UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade;
        if (grade >= 2)
        {
            if (fullScreenEnmu)
            {
                if (grade >= 6)
                {
                    GameManager.IsOpenSing = true;
                    if ((UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade - 1) % 5 != 0)
                    {
                        ShowInterstitialAd(false, true);
                        Debug.Log("SETT----展示插屏广告");
                    }
                }
            }
            else
            {
                GameManager.IsOpenSing = true;
                if ((UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade - 1) % 5 != 0)
                {
                    ShowInterstitialAd(false, true);
                    Debug.Log("SETT----展示插屏广告");
                }
            }
            fullScreenEnmu = !fullScreenEnmu;
        }
    }

    /// <summary>
    /// The pending delayed interstitial show, which is kept so it can be cancelled.
    /// </summary>
    private UnityEngine.Coroutine interstitialAdDelayedCoroutine;

    /// <summary>
    /// Also clears isShowFee, so a later interstitial close will not chain a feed ad.
    /// </summary>
    public void StopInterstitialAdDelayedCoroutine()
    {
        if (interstitialAdDelayedCoroutine != null)
        {
            StopCoroutine(interstitialAdDelayedCoroutine);
        }
        interstitialAdDelayedCoroutine = null;
        isShowFee = false;
    }

    /// <summary>
    /// Once intDayNum reaches AdConfig.IntDayMax, only the optional feed fallback remains. When the
    /// SDK reports ready, the daily count is raised and saved before the show, which then runs
    /// after a delay that differs for home and non-home. The full-screen timer stays paused until
    /// CloseInterstitialAdFunc resumes it.
    /// </summary>
    public void ShowInterstitialAd(bool isShowFee = false, bool ishome = false)
    {
        this.isShowFee = false;
        this.isShowFee = isShowFee;
        AdPlatform a;
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.intDayNum >= AdConfig.IntDayMax)
        {
            if (isShowFee)
            {
                UnityDoDesSingle<AdManager>.Get.ShowFeedAd(out a);
                Debug.Log($"每天可展示的插屏次数以达到上限-展示信息流--curr{UnityDoDesSingle<GameDataManager>.Get.GameDataModel.intDayNum}--Max{AdConfig.IntDayMax}");
            }
            else
                Debug.Log($"每天可展示的插屏次数以达到上限--curr{UnityDoDesSingle<GameDataManager>.Get.GameDataModel.intDayNum}--Max{AdConfig.IntDayMax}");
            return;
        }

        if (UnityDoDesSingle<ATSDKManager>.Get.interstitial.isReady())
        {
            UnityDoDesSingle<GameDataManager>.Get.GameDataModel.intDayNum += 1;
            JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
            Debug.Log($"插屏展示成功--已展示{UnityDoDesSingle<GameDataManager>.Get.GameDataModel.intDayNum}次--Max{AdConfig.IntDayMax}");
            // Any earlier pending show is cancelled, so only the most recent request reaches the
            // SDK.
            if (interstitialAdDelayedCoroutine != null)
            {
                StopCoroutine(interstitialAdDelayedCoroutine);
            }
            interstitialAdDelayedCoroutine = null;
            interstitialAdDelayedCoroutine = StartCoroutine(Tool.DelayedAction(() =>
            {
                UnityDoDesSingle<ATSDKManager>.Get.interstitial.showInterstitialAd();
            }, InterstitialAdDelayed.GetInterstitialAdDelayedTime(ishome))
            );


            PasueFullScenecountDownTimer();
        }
        else
        {
            if (isShowFee)
            {
                UnityDoDesSingle<AdManager>.Get.ShowFeedAd(out a);
            }
        }
    }

    /// <summary>
    /// Chains the feed ad if one was requested, then resumes the full-screen countdown paused when
    /// the interstitial was queued.
    /// </summary>
    public void CloseInterstitialAdFunc()
    {
        if (isShowFee)
        {
            ShowFeedAd(out AdPlatform a);
        }
        isShowFee = false;
        ContinueFullScenecountDownTimer();
    }
    /// <summary>
    /// 获取当前可展示的信息流
    /// </summary>
    public AdPlatform GetFeePlatform()
    {
        return UnityDoDesSingle<ATSDKManager>.Get.nativeScenes.get();
    }
    /// <summary>
    /// 展示信息流
    /// </summary>
    /// <param name="showEnum"></param>
    public bool ShowFeedAd(out AdPlatform adPlatform, int showEnum = 0)
    {
        // adPlatform stays Null unless the native SDK shows an ad, including when the banner
        // fallback is used. Returns whether anything was shown.
        adPlatform = AdPlatform.Null;
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.feeDayNum >= AdConfig.FeeDayMax)
        {
            Debug.Log($"每天可展示的信息流次数以达到上限--curr{UnityDoDesSingle<GameDataManager>.Get.GameDataModel.feeDayNum}--Max{AdConfig.FeeDayMax}");
            if (ShowBanner(showEnum))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        Debug.Log($"SHOW----展示信息流");
        // feeDayNum rises only on a successful native show. A failed native show falls through to
        // the banner.
        if (UnityDoDesSingle<ATSDKManager>.Get.nativeScenes.showNative(out adPlatform, showEnum))
        {
            UnityDoDesSingle<GameDataManager>.Get.GameDataModel.feeDayNum += 1;
            JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
            Debug.Log($"信息流展示成功--已展示{UnityDoDesSingle<GameDataManager>.Get.GameDataModel.feeDayNum}次--Max{AdConfig.FeeDayMax}");
            return true;
        }
        if (ShowBanner(showEnum))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 关闭信息流
    /// </summary>
    public void DisFeedAd()
    {
        Debug.Log($"DIS----关闭信息流");
        CloseBanner();
        UnityDoDesSingle<ATSDKManager>.Get.nativeScenes.cleanView();
    }

    /// <summary>
    /// Any banner this class already showed is removed first, so at most one is up. bannerDayNum
    /// rises only when the SDK reports a banner ready.
    /// </summary>
    public bool ShowBanner(int showenum = 0)
    {
        CloseBanner();
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.bannerDayNum < AdConfig.BannerDayMax)
        {
            if (UnityDoDesSingle<ATSDKManager>.Get.BannerScenes.adReady())
            {
                UnityDoDesSingle<GameDataManager>.Get.GameDataModel.bannerDayNum += 1;
                JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
                Debug.Log($"插屏Banner成功--已展示{UnityDoDesSingle<GameDataManager>.Get.GameDataModel.bannerDayNum}次--Max{AdConfig.BannerDayMax}");
                isShowBanner = true;
                UnityDoDesSingle<ATSDKManager>.Get.BannerScenes.showBannerAd(showenum);
                return true;
            }
            else
            {
                isShowBanner = false;
                Debug.Log("Banner  zan wei jia zai 成功");
                return false;
            }
        }
        Debug.Log($"每天可展示的Banner次数以达到上限--curr{UnityDoDesSingle<GameDataManager>.Get.GameDataModel.bannerDayNum}--Max{AdConfig.BannerDayMax}");
        isShowBanner = false;
        return false;
    }

    public void CloseBanner()
    {
        if (isShowBanner)
            UnityDoDesSingle<ATSDKManager>.Get.BannerScenes.removeBannerAd();
        isShowBanner = false;
    }

    /// <summary>
    /// The threshold is floor(totalMoney / 30), with 0 replaced by 2. For example, total 95 gives
    /// 3, so a csjCbk of 2 takes the callback-video path, while total 20 gives a threshold of 2. At
    /// or above the threshold, the ecpm rewarded ad is tried instead.
    /// </summary>
    private void SelectAd()
    {
        Debug.Log("newreward SelectAd" + CurrAd.AdId);
        float total = UnityDoDesSingle<GameDataManager>.Get.GameDataModel.totalMoney;
        int a = UnityDoDesSingle<GameDataManager>.Get.GameDataModel.csjCbk;
        float c = Mathf.Floor(total / 30);
        Debug.Log("newreward验证穿山甲回调" + total + ":" + a + ":" + (c == 0 ? 2 : c));
        if (a < (c == 0 ? 2 : c))
        {
            //使用CSJ
            bool isshow = UnityDoDesSingle<ATSDKManager>.Get.vidoeScenes.showCall_backVideo();
            Debug.Log("newreward 穿山甲回调不够，优先播放穿山甲");
            if (!isshow)
            {
                Tooltip.ShowTooltip("广告未加载,请再次点击");
            }
            return;
        }
        if(!UnityDoDesSingle<EcpmRewardedManager>.Get.ShowEcpmRewarded())
        {
            Tooltip.ShowTooltip("广告未加载完成,请再次点击");
            Debug.Log("Ecpm--- ecpm没有可展示的广告 展示一次穿山甲");
        }
    }

    /// <summary>
    /// Chooses the SDK by the entry's ToString text, so the case labels must match the names given
    /// at construction, including "SigMobNumber". The Ylb and OneWay entries have no case and
    /// return false.
    /// </summary>
    private bool realShowReward(Number number)
    {
        Debug.Log("newreward播放:" + number + " 次数:" + number.currNum + "/" + number.targetNum);
        bool b = false;
        switch (number.ToString())
        {
            case "CsjNumber":
                b = UnityDoDesSingle<CsjAdManager>.Get.ShowExpressRewardAd();
                Debug.Log("Current 广告平台  : CsjNumber");
                break;
            case "YlhNumber":
                b = YlhAdManager.ShowReweadVideoAd();
                Debug.Log("Current 广告平台  : YlhNumber");
                break;
            case "KsNumber":
                b = UnityDoDesSingle<KsAdManager>.Get.ShowReweadVideoAd();
                Debug.Log("Current 广告平台  : KsNumber");
                break;
            case "SigMobNumber":
                b = UnityDoDesSingle<SigMobAdManager>.Get.ShowRewardVideoAd();
                Debug.Log("Current 广告平台  : SigMobNumber");
                break;
            case "KVNumber":
                b = KlevinManager.ShowRewardVideoAd();
                Debug.Log("Current 广告平台  : KVNumber");
                break;
            case "ToponNumber":
                b = UnityDoDesSingle<ATSDKManager>.Get.ShowRewardVideoAd();
                Debug.Log("Current 广告平台  : ToponNumber");
                break;
        }
        return b;

    }

    /// <summary>
    /// 切换到下一个广告
    /// </summary>
    public void NextAd(bool isload = true)
    {
        // Resets the current entry's count before moving on. Each currPriority assignment saves,
        // and 7 wraps back to 0.
        CurrAd.currNum = 0;
        currPriority += 1;
        if (currPriority > 7)
        {
            currPriority = 0;
        }
        AdModel.adTime = new List<string>();
        Save();

        if (isload)
            LoadRewardAd();
    }

    public void refreshAD()
    {
        // Replaces the persisted model with a fresh AdModel and writes it, so currPriority and
        // adTime take the AdModel defaults.
        adModel = new AdModel();
        Save();
    }

    public void Save()
    {
        JsonTool.Save(AdModel);
    }
    //adId  true修复  false未修复
    public bool adId { get { return PlayerPrefs.GetInt("AdId", 0) == 1 ? true : false; } set { PlayerPrefs.SetInt("AdId", value ? 1 : 0); } }

    /// <summary>
    /// Counts every rewarded view. Once keyActionADNum reaches 10 within 86400 of registration, in
    /// the units shared by Tool.GetTimeStamp and registerTime, sendTTcb(25) is sent 2 s later. It
    /// is sent again on every later call still inside that window. double.Parse throws if
    /// registerTime is not numeric.
    /// </summary>
    public void checkNewUser()
    {
        Debug.Log("checkNewUser 头条api转化开始");
        UnityDoDesSingle<HttpTool>.Get.sendADTT();
        GameManager.keyActionADNum += 1;
        double timestamp = Tool.GetTimeStamp();
        double register = double.Parse(GameManager.registerTime);
        Debug.Log("checkNewUser"+ (timestamp - register)); 
        if (GameManager.keyActionADNum >=10 && timestamp - register <= 60 * 60 * 24)
        {
            StartCoroutine(Tool.DelayedAction(() =>
            {
                UnityDoDesSingle<HttpTool>.Get.sendTTcb(25);
            }, 2));
            Debug.Log("checkNewUser 头条api转化成功");
        }
    }
    /// <summary>
    /// Day number saved in PlayerPrefs, where -1 means it has not been recorded.
    /// </summary>
    public int activeTime
    {
        get
        {
            return PlayerPrefs.GetInt("activeTime", -1);
        }
        set
        {
            PlayerPrefs.SetInt("activeTime", value);
        }
    }

    /// <summary>
    /// The first call records today's day count since DateTime.MinValue. The stored day is never
    /// updated after that, so only a call on the next calendar day reports. For example, with the
    /// first call on day N, a call on day N+1 sends sendTTcb(6) and the event, and a call on N+2
    /// sends nothing.
    /// </summary>
    public void ciliu()
    {
        if(activeTime == -1)
        {
            activeTime = (DateTime.Now.Date - DateTime.MinValue).Days;
        }
        else
        {
            if((DateTime.Now.Date - DateTime.MinValue).Days - activeTime == 1)
            {
                StartCoroutine(Tool.DelayedAction(() =>
                {
                    UnityDoDesSingle<HttpTool>.Get.sendTTcb(6);
                }, 2));
                TalkingDataGA.OnEvent("次留");
            }
        }
    }

    public void zhuanhuan()
    {
        UnityDoDesSingle<HttpTool>.Get.sendTTcb(0);
    }




    /// <summary>
    /// Shared index into both DownLoadTaskList and downLoadTaskSwitchList.
    /// </summary>
    private int DownLoadTaskRewardInedx;

    private List<Action> DownLoadTaskList;

    public bool IsCsjDownLoadTaskCanShow = true;
    //暂时禁止YLB激励视频
    public bool IsYlbDownLoadTaskCanShow;

    public bool IsOneWayDownLoadTaskCanShow;

    private List<bool> downLoadTaskSwitchList;

    /// <summary>
    /// The switch list copies the three flag values at this moment. Later changes to the public
    /// flags are not seen by ShowDownLoadTaskReward's list check.
    /// </summary>
    private void InitDownLoadTaskConfig()
    {
        DownLoadTaskList = new List<Action>()
        {
            UnityDoDesSingle<CsjAdManager>.Get.DirectShowRewardVideoAd
        };
        downLoadTaskSwitchList = new List<bool>()
        {
            IsCsjDownLoadTaskCanShow,
            IsYlbDownLoadTaskCanShow,
            IsOneWayDownLoadTaskCanShow
        };
    }

    /// <summary>
    /// GetRange limits the check to switches whose slot has an action, so with one action only the
    /// Csj switch counts. If the current slot is switched off, the index advances and the method
    /// retries. This ends because at least one switch in range is true. isDownLoadTask is cleared
    /// again in GetReward's delayed step.
    /// </summary>
    public void ShowDownLoadTaskReward()
    {
        if(!IsCsjDownLoadTaskCanShow && !IsYlbDownLoadTaskCanShow && !IsOneWayDownLoadTaskCanShow) { return; }
        //只有列出广告的平台能展示，它们都关着就不轮换
        if (!downLoadTaskSwitchList.GetRange(0, DownLoadTaskList.Count).Contains(true)) { return; }
        if (!downLoadTaskSwitchList[DownLoadTaskRewardInedx])
        {
            DownLoadTaskLoadError();
            return;
        }

        //根据当前需要展示的平台激励视频做了下标记
        UnityDoDesSingle<DownLoadTaskTool>.Get.StartTaskPlatform = DownLoadTaskRewardInedx;
        DownLoadTaskList[DownLoadTaskRewardInedx]();


        Debug.Log($"展示下载任务广告--{DownLoadTaskRewardInedx}");

        isDownLoadTask = true;
    }

    public void NextDownLoadTaskReward()
    {
        // Wraps back to the first action after the last one.
        DownLoadTaskRewardInedx++;
        if (DownLoadTaskRewardInedx >= DownLoadTaskList.Count)
            DownLoadTaskRewardInedx = 0;
    }
    public void DownLoadTaskLoadError()
    {
        NextDownLoadTaskReward();
        ShowDownLoadTaskReward();
    }
}
