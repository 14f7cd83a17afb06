/*
 * Drives the main scene and holds the game's reward formulas and shared settings. Awake publishes
 * the instance through Ins. Start opens the home panels, initialises game data and the scene's
 * CoreBase, starts the guide and daily tasks, and launches two endless refresh loops that call
 * HttpTool only while IsHaveWifi is set. A finished level goes through GoSettlement, which
 * advances the level, saves, pays gold and shows the settlement panel after a full-screen ad;
 * GoMain then returns to the home screen. Most reward amounts scale with GetCoinFactor, which
 * depends on createDay and the current level.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using System.Linq;
using UnityEngine.UI;


public class GameManager : MonoBehaviour {

    private static GameManager ins;
    /// <summary>
    /// Set in Awake, so it is null until this component has awoken.
    /// </summary>
    public static GameManager Ins;
    public bool 是否是马甲包;



    public bool IsSameData;
    public static bool IsOpenSing;  //用于判断是否已经打开过登入界面
    public static bool IsOpenFee;   //用于判断是否已经打开过输入邀请码界面
    public bool isAdvance;

    public static bool IsGoMain;//当为true时及开始游戏
    public bool IsSettlement;

    public TextAsset tex;

    public TextAsset Text;


    private CoreBase CoreBase;
    private GoWorkPanle goworkPanle;

    private bool isapp; //判断是否是刚进入游戏



    /// <summary>
    /// Counts wins made while IsHaveWifi is set since the CheatsPanel condition last held; GoMain
    /// resets it to 0 when the condition holds.
    /// </summary>
    int curropenmijiIndex;
    /// <summary>
    /// Wins needed between CheatsPanel checks once the level is above 8.
    /// </summary>
    int openmijiIndex = 6;

    public static float BubbleProbability = 0.8f;

    /// <summary>
    /// Unity passes true on pause and false on resume, so the body runs each time the player
    /// returns to the app, rechecking MijiFun and the home button.
    /// </summary>
    private void OnApplicationPause(bool focus)
    {
        if (focus == false)
        {
            MijiFun();
            // The button shows only while JudgeInstall returns false and LevelGrade is at least 7;
            // Start applies the same rule.
            UnityDoDesSingle<UIManager>.Get.GetPanel<HomeMainPlane>().mijiBut.gameObject.SetActive(!JudgeInstall() && UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade >= 7);
        }
        Debug.Log("当程序进入前台时" + focus+ IsOpenSing+ IsOpenFee);
    }


    public static bool IsHaveJudgeInstall = false;

    bool IsSInit = false;

    private void Awake() {
        Ins = this;

        Debug.Log("fasfasfasfsafsda"+ ConvertLongToDateTime(long.Parse("1631762700")));
        // Turns Unix seconds into local time: appending seven zeros multiplies by 10,000,000, the
        // number of 100-nanosecond ticks in a second, so 5 becomes 50000000 ticks, five seconds
        // after the epoch.
        DateTime ConvertLongToDateTime(long timeStamp)
        {
            DateTime dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            long lTime = long.Parse(timeStamp + "0000000");
            TimeSpan toNow = new TimeSpan(lTime);
            return dateTimeStart.Add(toNow);
        }

    }
    void Start() {
        IsGoMain = true;
        // If either sync flag is still false, IsNeedSync is raised; TestSync sets both flags so
        // this step is skipped.
        if (!IsSyncData || !IsSyncTime)
        {
            GameManager.IsNeedSync = true;
        }
      UnityDoDesSingle<UIManager>.Get.OpenUI<MenuPanel>();
        UnityDoDesSingle<UIManager>.Get.OpenUI<HomeMainPlane>();
        UnityDoDesSingle<GameDataManager>.Get.Init();

        // FindObjectOfType returns null when the scene has no CoreBase, so the Init call below
        // needs one in the scene.
        CoreBase = FindObjectOfType<CoreBase>();
        CoreBase.Init();



        UnityDoDesSingle<GuideManager>.Get.FindGuideInfo();

        //如果是第一关打开游戏就看新手指引
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade == 1)
        {
            UnityDoDesSingle<GuideManager>.Get.StartGuideOver(1);
        }

        //初始化获取任务
        AppTask();
        // Opening then hiding TaskPanel runs its open path once without leaving it on screen.
        UnityDoDesSingle<UIManager>.Get.OpenUI<TaskPanel>();
        UnityDoDesSingle<UIManager>.Get.HideUI<TaskPanel>();

        if (IsHaveWifi) {
            OffLineEarnings();
        }
        //用来判断是否是第一次登录
        if (!string.IsNullOrEmpty(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.Token)) {
         

            // A stored token marks a player who has logged in before; a new player reaches the
            // addiction check through GetCode after login.
            UnityDoDesSingle<AdManager>.Get.ShowSplashAd();

            AddictionPreventionSystem.Check();

        }

        //控制糯某功能的
        MijiFun();
        UnityDoDesSingle<UIManager>.Get.GetPanel<HomeMainPlane>().mijiBut.gameObject.SetActive(!JudgeInstall() && UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade >= 7);

        //每次进入游戏刷新数据
        StartCoroutine(LoopFun(15, () =>
        {
            if (IsHaveWifi){
                UnityDoDesSingle<HttpTool>.Get.RefreshApk();
                UnityDoDesSingle<HttpTool>.Get.RefreshReStartApp(false);
                UnityDoDesSingle<HttpTool>.Get.RefreshWebData(()=> { });
                UnityDoDesSingle<HttpTool>.Get.UploadingGameData();
                UnityDoDesSingle<HttpTool>.Get.GetDownLoadTaskConfig();
            }
        }));

        //刷新任务
        StartCoroutine(LoopFun(60, () => {
            if (IsHaveWifi)
            {
                UnityDoDesSingle<HttpTool>.Get.RefreshWebData(null);
                UnityDoDesSingle<HttpTool>.Get.RefreshWebDownLoadTaskData();
            }
        }));
        // Login is offered only when 是否是马甲包 is false and no token is stored.
        if (!是否是马甲包 && string.IsNullOrEmpty(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.Token))
        {
            UnityDoDesSingle<UIManager>.Get.OpenUI<WXLoginPlane>();
        }

    }

    /// <summary>
    /// With the default isreturn, only the first call on this instance accepts tasks and later
    /// calls return early; passing false skips the guard and accepts the everyday tasks again.
    /// </summary>
    public void AppTask(bool isreturn=true)
    {
        if (isreturn)
        {
            if (isapp)
            {

                return;
            }
            else
            {
                isapp = true;
            }
        }
        UnityDoDesSingle<TaskManager>.Get.AcceptTenEveryTask();
        Debug.Log("添加所有任务");
        foreach (var item in Config.EverydayTaskDic.Keys)
        {
            UnityDoDesSingle<TaskManager>.Get.AcceptTask(item, true);
        }
    }

    /// <summary>
    /// 显示开屏广告
    /// </summary>
    public void ShowSplashAd()
    {
        // Acts only when IsOpenSing is false; the ad starts after a 0.2-second delay.
        if (!IsOpenSing) {
            StartCoroutine(Tool.DelayedAction(() =>
            {
                UnityDoDesSingle<AdManager>.Get.ShowSplashAd();

                IsOpenSing = false;
            }, .2f));
        }
    }


    /// <summary>
    /// 当第二次启动时弹出安装页面
    /// </summary>
    void MijiFun()
    {
        // Does nothing unless IsGoSetting is set. The flag is cleared at once so each set triggers
        // one pass, and the save at the end stores the cleared flag even when no award is given.
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsGoSetting)
        {
            UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsGoSetting = false;
            // A true result here is the path that opens the award; IsGetSettingAward is written
            // and saved only when the panel's GetAction runs.
            if (JudgeInstall())
            {
                if (!UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsGetSettingAward)
                {
                    UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData() {
                                                                    GetAction            = (hb) =>
                                                                    {
                                                                        UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsGetSettingAward = true;
                                                                        JsonTool.Save<GamePlayerDataModel>(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
                                                                        UnityDoDesSingle<StatisticsManager>.Get.SendEvent(StatisticsConfig.EventId.RedCheatSetSuccess);
                                                                    },
                                                                getEnmu             = GetEnmu.Direct,
                                                                hbMoney             = HBCheatsAward
                                                            });

                    //设置按钮隐藏 
                    UnityDoDesSingle<UIManager>.Get.GetPanel<HomeMainPlane>().mijiBut.gameObject.SetActive(false);
                }
                else
                {
                    Tooltip.ShowTooltip("已领取过奖励！");
                }
            }
            

            JsonTool.Save<GamePlayerDataModel>(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
        }

    }

    void OffLineEarnings()
    {
        // The callback receives the offline time, logs it and stops the timer.
        UnityDoDesSingle<OffLineTimer>.Get.Up((offtime) => {
            Debug.LogWarning(offtime);
            UnityDoDesSingle<OffLineTimer>.Get.Off();
        });

    }

    /// <summary>
    /// Always returns to the home screen and restarts play; the CheatsPanel check below runs only
    /// for a win while IsHaveWifi is set.
    /// </summary>
    public void GoMain(bool isWin= true) {
        UnityDoDesSingle<UIManager>.Get.HideUI<SettlementPanel>();
        UnityDoDesSingle<UIManager>.Get.OpenUI<HomeMainPlane>();
        CoreBase.StartPlay();


        if (isWin)
        {
            if (!IsHaveWifi)
            {
                return;
            }
           
                curropenmijiIndex++;
                // Example: at level 9 or higher the sixth such win reaches curropenmijiIndex 6; at
                // level 7 every win qualifies; at level 8 none does. The counter resets whenever
                // the condition holds, whether or not the panel opens.
                if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade == 7 || (curropenmijiIndex >= openmijiIndex&& UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade > 8))
                {
                    if (!JudgeInstall())
                    {
                        UnityDoDesSingle<UIManager>.Get.OpenUI<CheatsPanel>(new CheatsPanelData() {
                            IHave=false,
                            isopenins =false
                        });
                    }
                   
                    curropenmijiIndex = 0;
                }
           
        }

    }


    /// <summary>
    /// 判断游戏是否安装
    /// </summary>
    public bool JudgeInstall()
    {

        // With IsOpenHB off the Java call is skipped and true is returned, which hides the home
        // button and keeps CheatsPanel closed.
        if (!UnityDoDesSingle<GameDataManager>.Get.IsOpenHB)
        {
            return true;
        }

        using AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.solrezo.install.Tool");
        // The Java result is also cached in the static IsHaveJudgeInstall.
        IsHaveJudgeInstall = androidJavaClass.CallStatic<bool>("lacksPermission", UnityDoDesSingle<CsjAdManager>.Get.GetActivity());

        return IsHaveJudgeInstall;

    }

    /// <summary>
    /// 打开系统设置
    /// </summary>
    public void OpenInstallMenu()
    {
        using AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.solrezo.install.Tool");
        androidJavaClass.CallStatic("goAppDetailSettingIntent", Tool.GetActivity());

    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    /// <param name="power"></param>
    /// <param name="iswin"></param>
    /// <param name="awaitTime"></param>
    /// <returns></returns>
    public IEnumerator GoSettlement(float power, bool iswin = false, float awaitTime = 0) {
        
            // IsSettlement blocks re-entry from the start of this coroutine until the full-screen
            // ad's callback clears it, so a second call in between does nothing.
            if (!IsSettlement) {

                IsSettlement = true;
                yield return new WaitForSeconds(awaitTime);

                // The finish event receives the level before AddLevelGrade raises it by one.
                UnityDoDesSingle<StatisticsManager>.Get.FinishLevel(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade);

                UnityDoDesSingle<GameDataManager>.Get.AddLevelGrade(1);
                UnityDoDesSingle<GameDataManager>.Get.GameDataModel.PassLevelNum++;

                JsonTool.Save<GamePlayerDataModel>(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);

                // Gold is 40% of power, truncated: power 123 gives 49.
                UnityDoDesSingle<GameDataManager>.Get.AddGlod((int)GoldFormula(power));
                Debug.Log(DiamondAwardRange());

                UnityDoDesSingle<UIManager>.Get.GetPanel<HomeMainPlane>().RefreshLevelGrade_text();

                UnityDoDesSingle<AdManager>.Get.ShowHomeFullScreenVideoAd(() => {
                    // hbMoney is drawn after the level has advanced, so DiamondAwardRange picks
                    // its tier from the new level.
                    UnityDoDesSingle<UIManager>.Get.OpenUI<SettlementPanel>(new SettlementPanelData() {
                        Iswin = iswin,
                        hbMoney = DiamondAwardRange()
                    });

                    IsSettlement = false;
                });

                // zhuanhuan runs once per instance, on the first settlement that leaves the level
                // above 3.
                if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade > 3 && !IsSInit)
                {
                    IsSInit = true;
                    UnityDoDesSingle<AdManager>.Get.zhuanhuan();
                }
            
            }
    }



    public void Test() {

        Tool.Zhuanwenjian(Text.text);
    }

    string TimeConversion(float num) {
        // Minutes and zero-padded seconds: 125 gives "2:05".
        return $"{(int)(num / 60)}:{(num % 60).ToString("00")}";
    }

    /// <summary>
    /// 创建倒计时
    /// </summary>
    /// <param name="time"></param>
    /// <param name="downTimeText"></param>
    /// <param name="Onconpont"></param>
    /// <returns></returns>
    public Coroutine StartDownTimer(float time, Text downTimeText, Action Onconpont = null) {
        // Returns the coroutine so the caller can stop the countdown; the text shows each
        // remaining second.
        return StartCoroutine(DownTimer(time, (t) => { downTimeText.text = TimeConversion(t); }, Onconpont));
    }

    /// <summary>
    /// 循环执行方法
    /// </summary>
    /// <param name="loopTime"></param>
    /// <param name="action"></param>
    /// <returns></returns>
    public static IEnumerator LoopFun(float loopTime, Action action = null)
    {
        // Never ends by itself; it stops only when the coroutine is stopped or the object running
        // it is disabled or destroyed.
        while (true)
        {

            action?.Invoke();

            yield return new WaitForSeconds(loopTime);
        }
    }


    /// <summary>
    /// 倒计时
    /// </summary>
    /// <returns></returns>
    public IEnumerator DownTimer(float time, Action<float> Updateaction = null, Action Onconpont = null) {
        // A do-while, so Updateaction fires at least once even for time 0. Example: time 3 reports
        // 3, 2, 1 one second apart, and Onconpont runs about three seconds after the start.
        do {


            Updateaction?.Invoke(time);
            yield return new WaitForSeconds(1);

            time--;
        } while (time > 0);

        Onconpont?.Invoke();
    }


    /// <summary>
    /// 登陆
    /// </summary>
    /// <param name="str"></param>
    public void GetCode(string str) {
        Debug.Log("code " + str);
        // Null or either of the two refusal strings counts as a cancelled login and resets
        // IsOpenSing.
        if (str != null && !str.Equals("拒绝了") && !str.Equals("取消了")) {
            UnityDoDesSingle<HttpTool>.Get.WXSion(str, () => {

                IsOpenSing = false;

                UnityDoDesSingle<AdManager>.Get.ciliu();
                UnityDoDesSingle<HttpTool>.Get.sendTTcb(10);
                UnityDoDesSingle<AdManager>.Get.InitializeAllAd();

                //判断是否是老玩家
                if (!UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsFinishGuide&& !UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsOldUser)
                {
                    UnityDoDesSingle<UIManager>.Get.OpenUI<OpenHbPanel>();
                }

                UnityDoDesSingle<UIManager>.Get.HideUI<WXLoginPlane>();
                AddictionPreventionSystem.Check();
            });
        }
        else {
            IsOpenSing = false;
            Tooltip.ShowTooltip("登入已取消");
        }
    }


    /// <summary>
    /// 初始分数计算公式
    /// </summary>
    /// <param name="rank"></param>
    /// <returns></returns>
    public float ScoreComputationalFormula(float rank) {
        // (50 + 10 × (role level − 1) + 5 × (weapon grade + speed level)) × rank; role level 3,
        // weapon 2, speed 1 and rank 2 give (50 + 20 + 15) × 2 = 170.
        return (50 + 10*(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.GetCurrRole().levelGrade-1) + ScoreComputationalFormula(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.GetCurrRole().EquipWeapon.grade, UnityDoDesSingle<GameDataManager>.Get.GameDataModel.GetCurrRole().speedAttribute.level))*rank;
    }

    float ScoreComputationalFormula(int wraponGrade, int speedGrade) {
        return 5 * (wraponGrade + speedGrade);
    }

    /// <summary>
    /// 基础金币计算公式
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public float GoldFormula(float num) {
        return num * 0.4f;
    }

    /// <summary>
    /// 关卡数值计算公式
    /// </summary>
    /// <param name="grade"></param>
    /// <returns></returns>
    public float LevelNumValueFormula(int grade) {
        // Above level 50 the base is 150 and each grade adds 30, otherwise 100 plus 20 per grade:
        // grade 4 at level 10 gives 100 + 60 = 160.
        return 50 * (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade > 50 ? 3 : 2) + (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade > 50? 30:20)* (grade - 1);
    }

    /// <summary>
    /// 离线收益计算公式
    /// </summary>
    /// <param name="minute"></param>
    /// <returns></returns>
    public int OfflineEarningsFormula(int minute) {
        // Offline time is capped at 120 minutes; 200 minutes at earnings grade 2 pays 120 × 8 =
        // 960.
        minute = minute >= 120 ? 120 : minute;

        return minute * (5 + (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.GetCurrRole().OfflineEarningsGrade-1) * 3);
    }

    /// <summary>
    /// 升级花费计算公式
    /// </summary>
    /// <param name="grade"></param>
    /// <returns></returns>
    public int UpgradeCostFormula(int grade) {
        // Score formula at rank 1 with grade as both weapon and speed, then 40% truncated: grade 3
        // gives (50 + 20 + 30) × 0.4 = 40.
        return ((int)((50 + 10 * (grade - 1) + ScoreComputationalFormula(grade, grade)) * 0.4f));
    }

    /// <summary>
    /// 红包数值计算
    /// </summary>
    /// <returns></returns>
    public int DiamondAwardRange() {

        // Tiers use completed levels (LevelGrade − 1). Up to 5 completed, new users draw from the
        // max range and old users from the min; then max below 20, centre below 51, min after
        // that. Each draw is scaled by GetCoinFactor and truncated.
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade - 1 <= 5 && !UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsOldUser)
        {
            return (int)(newDiamondMaxAward.Range() * GetCoinFactor());
        }
        else if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade - 1 <= 5)
        {
            return (int)(newDiamondMinAward.Range() * GetCoinFactor());
        }
        else if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade - 1 < 20)
        {
            return (int)(newDiamondMaxAward.Range() * GetCoinFactor());
        }
        else if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade - 1 < 51)
        {
            return (int)(newDiamondCentreAward.Range() * GetCoinFactor());
        }

        return (int)(newDiamondMinAward.Range() * GetCoinFactor());
    }

    /// <summary>
    /// Default ranges; SetDiamondAward replaces them through the properties below.
    /// </summary>
    [HideInInspector]
    public ArticleScope _newDiamondMaxAward = new ArticleScope(30, 32);

    [HideInInspector]
    public ArticleScope _newDiamondMinAward = new ArticleScope(22, 24);

    [HideInInspector]
    public ArticleScope _newDiamondCentreAward = new ArticleScope(25, 27);

    [HideInInspector]
    public ArticleScope newDiamondMaxAward { set { _newDiamondMaxAward = value; } get { return _newDiamondMaxAward; } }

    [HideInInspector]
    public ArticleScope newDiamondMinAward { set { _newDiamondMinAward = value; } get { return _newDiamondMinAward; } }

    [HideInInspector]
    public ArticleScope newDiamondCentreAward { set { _newDiamondCentreAward = value; } get { return _newDiamondCentreAward; } }

    /// <summary>
    /// Id 1 sets the min range, 2 the centre, 3 the max; any other id changes nothing.
    /// </summary>
    public void SetDiamondAward(int id, float min, float max) {
        switch (id) {
            case 1:
                newDiamondMinAward = new ArticleScope(min, max);
                break;
            case 2:
                newDiamondCentreAward = new ArticleScope(min, max);
                break;
            case 3:
                newDiamondMaxAward = new ArticleScope(min, max);
                break;
        }
    }

    public int Top5DiamondAward {
        get
        {
            return (int)(80 * GetCoinFactor());
        }
    }

    public static int OneHBAward
    {
        get
        {
            return 1000;
        }
    }
    /// <summary>
    /// These getters build a new range on each read, so amounts follow the coin factor in force at
    /// that moment.
    /// </summary>
    public static ArticleScope HBMoneyMaxAward
    {
        get { return new ArticleScope(150 * GetCoinFactor(), 170 * GetCoinFactor()); }
    }
    public static ArticleScope HBMoneyMinAward
    {
        get { return new ArticleScope(100 * GetCoinFactor(), 120 * GetCoinFactor()); }
    }



    public static int HBMoneyAward
    {
        get
        {

            // Same new/old split as DiamondAwardRange: up to 5 completed levels and not an old
            // user draws from the max range.
            if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade - 1 <= 5 && !UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsOldUser)
            {
                return (int)HBMoneyMaxAward.Range();
            }
            else
            {
                return (int)HBMoneyMinAward.Range();
            }

        }
    }

    public static ArticleScope OnLineMaxMoneyAward
    {
        get { return new ArticleScope(120 * GetCoinFactor(),160 * GetCoinFactor()); }
    }
    public static ArticleScope OnLineMinMoneyAward
    {
        get { return new ArticleScope(100 * GetCoinFactor(), 150 * GetCoinFactor()); }
    }

    public static ArticleScope BubbleHBMinAward
    {
        get { return new ArticleScope(10 * GetCoinFactor(), 15 * GetCoinFactor()); }
    }
    public static ArticleScope BubbleHBMaxAward
    {
        get { return new ArticleScope(20 * GetCoinFactor()); }
    }
    public static int HBCheatsAward
    {
        get { return (int)(200 * GetCoinFactor()); }
    }

    /// <summary>
    /// 签到奖励
    /// </summary>
    public static List<int> SingInAward
    {
        get
        {
            List<int> list = new List<int>();

            list.Add((int)(50 * GetCoinFactor()));
            list.Add((int)(50 * GetCoinFactor()));
            list.Add((int)(60 * GetCoinFactor()));
            list.Add((int)(60 * GetCoinFactor()));
            list.Add((int)(80 * GetCoinFactor()));
            list.Add((int)(80 * GetCoinFactor()));
            list.Add((int)(100 * GetCoinFactor()));

            return list;
        }
    }

    /// <summary>
    /// 本关的签到奖励（按累计签到次数在7天奖励里取）：本关还没签时是下一格，
    /// 签到后（SingIn 已置、次数已加一）仍是刚签的那一格，面板显示的和发的是同一份
    /// </summary>
    public static int SignInCount
    {
        get
        {
            GameDataManager data = UnityDoDesSingle<GameDataManager>.Get;
            // Example: CountSign 9 with today signed gives index 8 % 7 = 1, the second entry;
            // before signing, CountSign 8 gives the same index.
            return SingInAward[(data.GameDataModel.CountSign - (data.GameDataModel.SingIn ? 1 : 0)) % SingInAward.Count];
        }
    }

    /// <summary>
    /// 签到暴击奖励（连签7天的奖励）
    /// </summary>
    public static int SignInCriticalHit
    {
        // The seventh entry, 100 times the coin factor.
        get { return SingInAward[SingInAward.Count - 1]; }
    }

    /// <summary>
    /// 微信绑定记录的键后缀（按应用区分）
    /// </summary>
    public static string WXOpenNowBind = WXID;

    /// <summary>
    /// 在线奖励
    /// </summary>
    public static List<int> OnlineRewards
    {
        get
        {
            List<int> list = new List<int>();

            list.Add((int)(30 * GetCoinFactor()));
            list.Add((int)(30 * GetCoinFactor()));
            list.Add((int)(35 * GetCoinFactor()));
            list.Add((int)(40 * GetCoinFactor()));
            
            return list;
        }
    }

    public static ArticleScope TianjiangHbAward
    {
        get
        {
            return new ArticleScope(5 * GetCoinFactor(), 10 * GetCoinFactor());
        }
    }
    /// <summary>
    /// Used by GetCoinFactor only when no CoinFactorZu entry has a day at or below createDay.
    /// </summary>
    public static float coinFactor = 1;
    public static float coinFactor50 = 1;

    public struct CoinFactor
    {
        public int day;
        public float coinFactor;
        public float coinFactor50;

        public override string ToString()
        {
            return $"注册{day}天后,前50关{coinFactor}-后50关{coinFactor50}";
        }
    }
    public static int createDay = 46;
    public static DateTime createDateTime = DateTime.MinValue;


    /// <summary>
    /// 非新人的离线收益截止日期
    /// </summary>
    public static int lastDayOffWithdraw = 45;

    public static List<CoinFactor> CoinFactorZu = new List<CoinFactor> {
       new CoinFactor
        {
            day=-1,
            coinFactor=1,
            coinFactor50=1,
        }
    };
    /// <summary>
    /// Walks entries from the highest day down and uses the first whose day is at most createDay,
    /// taking coinFactor50 above level 50. With the single default entry at day −1, any createDay
    /// from −1 up matches and gives 1.
    /// </summary>
    public static float GetCoinFactor()
    {
        if (CoinFactorZu != null)
        {
            foreach (var item in CoinFactorZu.OrderByDescending(x => x.day))
            {
                if (createDay >= item.day)
                {
                    Debug.Log("使用的红包系数" + item);
                    return UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade > 50 ? item.coinFactor50 :item.coinFactor;
                }
            }
        }

        return UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade <= 50 ? coinFactor: coinFactor50;
    }

    /// <summary>
    /// 判断到账还差几次广告
    /// </summary>
    public static int OneWithdrawNeedAdNum = 2;


    public static Dictionary<int, int> WithdrawAdNeedNum = new Dictionary<int, int>
    {
        { 30, 8 },
        { 50, 14 },
        { 100, 28 },
        { 200, 56 },
        { 500, 170 },
        { 1000, 340 }
    };
    

    /// <summary>
    /// 同步数据总代码、时间每次同步间隔
    /// </summary>
    public static float AdsnyTime = 14;//暂时先凑14

    public static int EveryDayMaxAdNum = 35;

    /// <summary>
    /// 条件管图
    /// </summary>
    public static int keyActionADNum
    {
        get
        {
            // The first read stores 0 so the key exists from then on.
            if (!PlayerPrefs.HasKey("keyActionADNum"))
            {
                PlayerPrefs.SetInt("keyActionADNum", 0);
            }
            return PlayerPrefs.GetInt("keyActionADNum");
        }
        set
        {
            PlayerPrefs.SetInt("keyActionADNum", value);
        }
    }



    public static string registerTime
    {
        get
        {
            // The first read stores the current timestamp, so the earliest read fixes the
            // registration time unless the setter overwrites it.
            if (!PlayerPrefs.HasKey("registerTime"))
            {
                PlayerPrefs.SetString("registerTime", Tool.GetTimeStamp().ToString());
            }
            return PlayerPrefs.GetString("registerTime");
        }
        set
        {
            PlayerPrefs.SetString("registerTime", value);
        }
    }

    public const string WXID = "YOUR_WECHAT_APP_ID";

    /// <summary>
    /// 是否需要网络，true开启，false，关闭
    /// </summary>
    public static bool IsHaveWifi = true;

    /// <summary>
    /// 是否免广告
    /// </summary>
    public static bool IsExemptAd = false;

    public const string NoWifiToolitpStr = "网络连接不可用";

    public const int DownLoadVersion = 108;

    public const int GoWordAward = 5000;


    public const int EverydayWithdrawMaxNum = 3;
    public const int EverydayTicketMaxNum = 300;

    public static bool IsOneUp = false;   //第一次开游戏显示


    public void TestSync() {
        IsSyncData = IsSyncTime = true;
    }

    public static bool IsSyncData = false;
    public static bool IsSyncTime = false;

    // Update is called once per frame
    void Update()
    {

    }


    public static bool IsNeedSync = false;

    public void chongzhi() {
        UnityDoDesSingle<GameDataManager>.Get.AddHb(10000000, true);
    }

    public void Addday()
    {
        Debug.Log("增加了 水水水水水水水水水水水水水水水水");
        // Changes createDay, which GetCoinFactor compares against each CoinFactorZu day; huifu
        // sets another value.
        createDay = 50;
        

    }

    public void huifu()
    {
        createDay = 14;
    }

    public void NextDay()
    {
        UnityDoDesSingle<GameDataManager>.Get.EveryDataInitialization();
    }
}
