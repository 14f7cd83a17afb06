/*
 * Binds the home buttons to panels behind settlement and network checks. Gold and hb balances are
 * shown through GameDataManager update actions. The screen shows the level and how many levels
 * remain until an hb award. The WX avatar comes from a fetch in Init when online and from later
 * HttpTool refreshWxData events. Other code reaches its public objects; for example, GoWorkPanle's
 * coroutine toggles hongdian3 and Withdrawbut.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 游戏主界面
/// </summary>
public class HomeMainPlane : BaseUI
{
    public Text glod_text, hbMoney_text, levelGrade_text, hbTootip_text;
    public RawImage icon;
    public Button start, openMy, signBut, lotteryBut, gowordBut, Withdrawbut, mijiBut,downloadtaskbut;
    public Transform upmenu, powerSlider, head, onelineAward;

    private UpgradeMenu upgradeMenu;

    private Vector3 upPoint, powerPoint, headPoint, signButPoint, onelineAwardPoint, lotteryButPoint,gowordPoint,mijiButPoint,downloadtaskPoint;

    public GameObject hongdian1, hongdian2, hongdian3,hongdian4;
    public override string UIPrefabName
    {
        get
        {
            return "MainPlane";
        }
    }
    public override string UIDescribe
    {
        get
        {
            return "游戏主界面";
        }
    }
    /// <summary>
    /// StartGame does nothing while this is false, and Open resets it to false.
    /// </summary>
    bool isCanStartGame = false;
    public override void Init()
    {
        base.Init();
        start.onClick.AddListener(delegate
        {
            StartGame();
        });
      
        signBut.onClick.AddListener(OpenPanel<SinginCanvas>);
        lotteryBut.onClick.AddListener(OpenPanel<LuckTurntableCanvas>);
        gowordBut.onClick.AddListener(OpenPanel<GoWorkPanle>);
        // Hides withdraw when offline at Init; GoWorkPanle's coroutine keeps it in step with
        // connectivity afterwards.
        if (!GameManager.IsHaveWifi)
        {
            Withdrawbut.gameObject.SetActive(false);
        }
        Withdrawbut.onClick.AddListener(delegate { 
            if (GameManager.Ins.IsSettlement)
            {
                Tooltip.ShowTooltip("请等待结算本关");
                return;
            }
            if (GameManager.IsHaveWifi)
            {
                UnityDoDesSingle<UIManager>.Get.GetPanel<MenuPanel>().OpenWPanel(UnityDoDesSingle<GuideManager>.Get.IBeStart);
            }
            else
            {
                Tooltip.ShowTooltip("网络连接不可用");
            }
        });
        // Assigns the same UnityEvent object, so the two buttons share one listener list: anything
        // added to either runs for both.
        openMy.onClick = Withdrawbut.onClick;
        downloadtaskbut.onClick.AddListener(OpenPanel<DownLoadTaskPanel>);
        //签到与在线奖励
        onelineAward.GetComponent<Button>().onClick.AddListener(delegate
        {
            Instantiate(Resources.Load<GameObject>("UI/SingInUI/SinginCanvas"));
        });
        mijiBut.onClick.AddListener(delegate {
            if (GameManager.Ins.IsSettlement)
            {
                Tooltip.ShowTooltip("请等待结算本关");
                return;
            }
            if (GameManager.IsHaveWifi)
            {
                UnityDoDesSingle<UIManager>.Get.OpenUI<CheatsPanel>(new CheatsPanelData() { IHave = GameManager.Ins.JudgeInstall()});
            }
            else
            {
                Tooltip.ShowTooltip("网络连接不可用");
            }
        });
        
      
        // These are += subscriptions on the singleton, so each Init adds another handler.
        UnityDoDesSingle<GameDataManager>.Get.GlodUpdateAction += (n) => { glod_text.text = n.ToString(); };
        UnityDoDesSingle<GameDataManager>.Get.HbMoneyUpdateAction += (n) => { hbMoney_text.text = n.ToString(); };
        RefreshLevelGrade_text();
        if (GameManager.IsHaveWifi)
        {
            UnityDoDesSingle<HttpTool>.Get.WXGetIcon(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.WxIconUrl, (t) =>
            {
                UnityDoDesSingle<GameDataManager>.Get.WxIcon = t;
                icon.texture = UnityDoDesSingle<GameDataManager>.Get.WxIcon;
            });
        }
       
        UnityDoDesSingle<HttpTool>.Get.refreshWxData += (s,t)=>
        {
            icon.texture = t;
        };

        // hongdian1 shows when the saved LuckyDrow count is above zero; an unset key counts as 10,
        // so it shows on first run.
        hongdian1.SetActive(PlayerPrefs.GetInt("LuckyDrow", 10) > 0);

    }

    /// <summary>
    /// 主界面按钮打开页面：结算中、没有网络时不打开
    /// </summary>
    void OpenPanel<T>() where T : BaseUI
    {
        if (GameManager.Ins.IsSettlement)
        {
            Tooltip.ShowTooltip("请等待结算本关");
            return;
        }
        if (GameManager.IsHaveWifi)
        {
            UnityDoDesSingle<UIManager>.Get.OpenUI<T>();
        }
        else
        {
            Tooltip.ShowTooltip("网络连接不可用");
        }
    }

    public void RefreshLevelGrade_text()
    {
        levelGrade_text.text = string.Format("第{0}关", UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade);
        // Example: level 7 gives 7 % 5 = 2, so 3 levels are left. Level 10 gives 0, so levelsLeft
        // is 5 and the pass-this-level text is shown.
        int levelsLeft = 5 - UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade % 5;
        if (levelsLeft!=5)
        {
            hbTootip_text.text = string.Format("还差{0}关可领取红包",levelsLeft);
        }
        else
        {
            hbTootip_text.text = "通过本关可领取红包";
        }
    }
    public override void Open(BaseUIData data)
    {
        base.Open(data);
        isCanStartGame = false;
        // The mijiBut button shows only when JudgeInstall is false and the level is at least 7.
        mijiBut.gameObject.SetActive(!GameManager.Ins.JudgeInstall() && UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade >= 7);
        // The start button's parent is activated and then deactivated in the same call, which
        // leaves it hidden.
        start.transform.parent.gameObject.SetActive(true);
        start.transform.parent.gameObject.SetActive(false);
    }

    public void RefreshDownloadtaskbut()
    {
    }

    public void StartGame()
    {
        if (!isCanStartGame)
        {
            return;
        }
        // Uses strict greater-than, so play is still allowed when PassLevelNum equals
        // MaxPassLevelNum.
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.PassLevelNum > UnityDoDesSingle<GameDataManager>.Get.MaxPassLevelNum)
        {
            Tooltip.ShowTooltip("已达到今日关卡上限！");
            return;
        }
        if (UnityDoDesSingle<GuideManager>.Get.IBeStart)
        {
            UnityDoDesSingle<GuideManager>.Get.NextGuideOver();
        }
        if (!GameManager.IsOneUp)
        {
            GameManager.IsOneUp = true;
        }
        // Starting a level hides the bottom menu and reports the level start to statistics.
        UnityDoDesSingle<UIManager>.Get.HideUI<MenuPanel>();
        UnityDoDesSingle<StatisticsManager>.Get.StartLevel(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade);
    }
}
