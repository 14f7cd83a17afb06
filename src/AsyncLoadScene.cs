/*
 * Startup screen that asks the Android activity whether the user is flagged as risky, and runs
 * Init only when the answer is no; otherwise it shows the yichang object. Init readies the
 * managers, wipes saved preferences on first launch and starts loading the main scene. It then
 * branches on reachability: offline it marks local data and saves it, online it reports the stored
 * token and refreshes server data. LoadScene keeps the loaded scene inactive until a four-second
 * slider tween ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System;
/// <summary>
/// 加载MainScene
/// </summary>
public class AsyncLoadScene : MonoBehaviour
{

    /// <summary>
    /// Proxy for the Java interface named in the base call; the Java side reaches callback by its
    /// method name, so renaming it breaks the link.
    /// </summary>
    private class riskCallback : AndroidJavaProxy
    {
        private GameObject yichang;
        Action action;
        public riskCallback(GameObject yichang, Action action) : base("com.sntech.ads.callback.RiskUserCallback")
        {
            this.yichang = yichang;
            this.action = action;
        }
        void callback(bool isRisk) { 
            Debug.Log("是否是作弊的"+ isRisk.ToString());
            if (isRisk)
            {
                yichang.SetActive(true);
            }
            else
            {
                action?.Invoke();
            }
        }
    }

    AsyncOperation async;
    public Slider progressValue;

    public GameObject yichang;
    // Start is called before the first frame update
    void Start()
    {
        Tool.GetActivity().Call("IsRiskUser", new riskCallback(yichang, Init));
    }
    void Init()
    {
        Debug.Log("游戏名字" + Application.productName);
        UnityDoDesSingle<StatisticsManager>.Get.Init(0.1f);
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade >3)
        {
            UnityDoDesSingle<AdManager>.Get.zhuanhuan();
        }
        UnityDoDesSingle<LocationTool>.Get.GetCanOpenDownLoadTask();

        // A missing key means first launch: DeleteAll clears every stored preference, including
        // counters other scripts keep in PlayerPrefs, before the marker is written.
        if (!PlayerPrefs.HasKey("IsOneOpen"))
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("IsOneOpen", 1);

        }
        // True for any reachability, mobile data included, not only Wi-Fi.
        GameManager.IsHaveWifi = Application.internetReachability != NetworkReachability.NotReachable;
        // Loading starts here, before the network branch, so the calls below run while the scene
        // loads in the background.
        LoadScene();
        Debug.Log(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.Token);
        if (!GameManager.IsHaveWifi)
        {
            UnityDoDesSingle<GameDataManager>.Get.IsSameData = true;
            UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsPay = true;
            JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel, null);
        }
        else
        {
            //有网 接口上传上一次的token
            if (!string.IsNullOrEmpty(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.Token))
            {
                Debug.Log("Token"+ UnityDoDesSingle<GameDataManager>.Get.GameDataModel.Token);
                Tool.GetActivity().Call("SNCCSetUserId", UnityDoDesSingle<GameDataManager>.Get.GameDataModel.Token);
                UnityDoDesSingle<AdManager>.Get.ciliu();
                UnityDoDesSingle<HttpTool>.Get.sendTTcb(10);
                UnityDoDesSingle<AdManager>.Get.InitializeAllAd();
                UnityDoDesSingle<HttpTool>.Get.RefreshReStartApp(true);//初始化的时候表示进入app
                if (!UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsTwoDay)
                {
                    Debug.Log(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.OneSionTime + "---时间查----" + DateTime.Now.Subtract(DateTime.Parse(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.OneSionTime)).TotalDays.ToString());
                    // DateTime.Parse uses the current culture, and an unreadable OneSionTime
                    // throws and ends Init here. Example: 30 hours since OneSionTime gives 1.25
                    // days, which sets IsTwoDay.
                    if (DateTime.Now.Subtract(DateTime.Parse(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.OneSionTime)).TotalDays >= 1)
                    {
                        UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsTwoDay = true;
                    }
                    JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel, null);
                }

                UnityDoDesSingle<HttpTool>.Get.GetGameData();
            }
            UnityDoDesSingle<HttpTool>.Get.RefreshWebData(() => {//刷新成功之后
            });
            UnityDoDesSingle<HttpTool>.Get.RefreshWebDownLoadTaskData();
        }
        UnityDoDesSingle<GameDataManager>.Get.HuoQuWebData();
        UnityDoDesSingle<DownLoadTaskTool>.Get.JudgeTask();
        UnityDoDesSingle<HttpTool>.Get.WXQuery(null);


        AndroidJavaClass jc = new AndroidJavaClass("com.solrezo.install.Tool");
        GameManager.IsHaveJudgeInstall = jc.CallStatic<bool>("lacksPermission", UnityDoDesSingle<CsjAdManager>.Get.GetActivity());
    }

    [GameStartInit(0)]
    public void LoadScene()
    {
        Debug.Log("加载场景");
        async = SceneManager.LoadSceneAsync("main");
        // With activation off, Unity holds the load at 0.9 progress until the tween callback sets
        // the flag back to true, so the switch takes at least four seconds even when loading
        // finishes sooner.
        async.allowSceneActivation = false;
       progressValue.DOValue(1, 4).OnComplete(() => {
            async.allowSceneActivation = true;
        });
    }
}
