/*
 * Runs a timed work job. GoWork stamps a finish time one WorkTime ahead of the time
 * OffLineTimer.GetCurrtime passes back. A coroutine compares that saved finish time with network
 * time once per second and shows either a countdown or a claimable icon, and toggles hongdian3 on
 * the home panel. Claiming plays a reward ad, opens an award panel and resets the saved state.
 * GoWorkModel lives in GameDataManager and is saved through JsonTool, and the coroutine also
 * publishes connectivity in GameManager.IsHaveWifi.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
/// <summary>
/// Saved job state: isWork and Accomplish decide whether the coroutine shows a countdown, and
/// goWorkNum counts remaining jobs, starting at 5.
/// </summary>
[Serializable]
public class GoWorkModel
{
    /// <summary>
    /// 是否打工
    /// </summary>
    public bool isWork;
    /// <summary>
    /// 完成时间
    /// </summary>
    public string Accomplish = "2020-11-18 11:13:36";
    public int goWorkNum = 5;
}
public class GoWorkPanle : BaseUI
{
    public Text DownTime_text;
    public Button goWork_but;
    public Button back;
    public Sprite[] icon;
    public Image tootipImage;

    /// <summary>
    /// Set once the finish time has passed. While it is true the coroutine stops fetching time and
    /// GoWork runs the claim branch.
    /// </summary>
    private bool isget = false;
    /// <summary>
    /// Job length in seconds; 3600 gives a countdown starting at 60:00.
    /// </summary>
    public int WorkTime = 3600;
    private bool isopen = false;//用来判断，是否因为网络原因导致没有请求下来时间

    private HomeMainPlane homeMainPlane;
    private TimeSpan subtime;
    private float index = 1;  //当前进度条的加载量
    private string downtimestring;
    /// <summary>
    /// Set after the idle view has been drawn, so the coroutine draws it only once. GoWork clears
    /// it when a job starts.
    /// </summary>
    private bool isfresh = false;
    private DateTime currtime;
    public override string UIPrefabName
    {
        get
        {
            return "GoWorkPanle";
        }
    }

    public override string UIDescribe
    {
        get
        {
            return "去打工页面";
        }
    }

    public override void Init()
    {
        base.Init();
        goWork_but.onClick.AddListener(GoWork);
        back.onClick.AddListener(delegate {
            UnityDoDesSingle<UIManager>.Get.HideUI<GoWorkPanle>();
        });
        Refresh();
        //打工倒计时和首页红点要在页面关掉后继续走，挂在 GameManager 上跑
        GameManager.Ins.StartCoroutine(UpdateGame());
    }

    GoWorkModel GoWorkModel
    {
        get
        {
            return UnityDoDesSingle<GameDataManager>.Get.GoWorkModel;
        }
    }


    /// <summary>
    /// Loops forever at one-second intervals. Network time is fetched only while online, a job is
    /// running and isget is false, so a finished job causes no further requests until it is
    /// claimed.
    /// </summary>
    public IEnumerator UpdateGame()
    {
        while (true)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                GameManager.IsHaveWifi = true;
                if (GoWorkModel.isWork)
                {
                    if (!isget)
                    {
                        // Device time is the fallback if the network paths fail. This local
                        // variable shadows the currtime field.
                        var currtime = DateTime.Now;
                        using WWW www = new WWW(HttpPostListConfig.SysTime);

                        while (!www.isDone)
                        {
                            yield return 0;
                        }

                        // A body longer than 200 characters is not parsed as the time JSON; time
                        // is instead taken from the DATE response header of a second request.
                        if (www.text.Length > 200)
                        {
                            using WWW baiduwww = new WWW(HttpPostListConfig.SysTime);
                            yield return baiduwww;

                            if (baiduwww.isDone && string.IsNullOrEmpty(baiduwww.error))
                            {
                                Dictionary<string, string> headers = baiduwww.responseHeaders;
                                string name = "DATE";
                                string temp = null;
                                if (headers != null && headers.ContainsKey(name))
                                {
                                    headers.TryGetValue(name, out temp);
                                }
                                if (temp == null)
                                {
                                    Debug.Log("DATE is null");
                                    currtime = DateTime.Now;
                                }
                                else
                                {
                                    currtime = WEBTimeManagerScript.GMT2Local(temp);
                                }
                            }
                        }
                        else
                        {
                            // A parse failure leaves currtime at device time.
                            try
                            {
                                currtime = Convert.ToDateTime(JsonUtility.FromJson<OffLineTimer.WebTime>(www.text).sysTime2);
                            }
                            catch (Exception)
                            {

                            }

                        }
                        // Example: Accomplish 12:00:00 and network time 11:45:30 give 870 seconds,
                        // shown as 14:30. Zero or less means claimable.
                        subtime = Convert.ToDateTime(GoWorkModel.Accomplish).Subtract(currtime);
                        if (subtime.TotalSeconds <= 0)
                        {
                            isget = true;
                            Debug.Log("可以领取");
                            tootipImage.sprite = icon[1];
                            tootipImage.SetNativeSize();
                            SetGoActive(tootipImage.gameObject);
                            SetGoActive(DownTime_text.gameObject, false);
                            SetGoActive(HomeMainPlane.hongdian3);

                        }
                        else
                        {
                            downtimestring = TimeConversion((float)subtime.TotalSeconds) + "后可领取";
                            DownTime_text.text = downtimestring;
                            SetGoActive(DownTime_text.gameObject);
                            SetGoActive(tootipImage.gameObject, false);
                            SetGoActive(HomeMainPlane.hongdian3, false);
                        }

                    }


                }
                else
                {
                    if (!isfresh)
                    {
                        if (GoWorkModel.goWorkNum > 0)
                        {
                            tootipImage.sprite = icon[0];
                            tootipImage.SetNativeSize();
                            tootipImage.gameObject.SetActive(true);
                            DownTime_text.gameObject.SetActive(false);
                            SetGoActive(HomeMainPlane.hongdian3);

                        }
                        else
                        {
                            Debug.Log("设置图");
                            DownTime_text.gameObject.SetActive(true);
                            DownTime_text.text = "今日打工次数以用完！";
                            tootipImage.gameObject.SetActive(false);
                            SetGoActive(HomeMainPlane.hongdian3, false);
                        }
                        isfresh = true;

                    }


                }
            }
            else
            {
                GameManager.IsHaveWifi = false;
            }
            // The home panel is looked up on every tick, online or not, and its withdraw button
            // follows IsHaveWifi.
            HomeMainPlane homePanel = UnityDoDesSingle<UIManager>.Get.GetPanel<HomeMainPlane>();
            homePanel.Withdrawbut.gameObject.SetActive(GameManager.IsHaveWifi);

            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Caches the home panel after the first non-null lookup.
    /// </summary>
    HomeMainPlane HomeMainPlane
    {
        get
        {
            if (homeMainPlane == null)
            {
                homeMainPlane = UnityDoDesSingle<UIManager>.Get.GetPanel<HomeMainPlane>();
            }
            return homeMainPlane;
        }
    }

    /// <summary>
    /// Calls SetActive only when the state differs, so the per-second loop does not reactivate
    /// objects.
    /// </summary>
    void SetGoActive(GameObject go, bool iskai = true)
    {
        if (go.activeSelf != iskai)
        {
            go.gameObject.SetActive(iskai);
        }
    }

    /// <summary>
    /// Draws the idle view. With jobs left it shows the start icon and hongdian3; with none it
    /// shows the used-up text and hides hongdian3. This matches the idle branch of UpdateGame.
    /// </summary>
    void Refresh()
    {
        if (GoWorkModel.goWorkNum > 0)
        {
            tootipImage.sprite = icon[0];
            tootipImage.SetNativeSize();
            tootipImage.gameObject.SetActive(true);
            DownTime_text.gameObject.SetActive(false);
            SetGoActive(HomeMainPlane.hongdian3);
        }
        else
        {
            Debug.Log("设置图");
            DownTime_text.gameObject.SetActive(true);
            DownTime_text.text = "今日打工次数以用完！";
            tootipImage.gameObject.SetActive(false);
            SetGoActive(HomeMainPlane.hongdian3, false);
        }
    }
    /// <summary>
    /// Handles both starting and claiming. Starting needs no running job, jobs left and network.
    /// Its state changes happen inside the time callback, after the fetch. Claiming runs whenever
    /// isget is set, independent of the start branch.
    /// </summary>
    public void GoWork()
    {
       if (!GoWorkModel.isWork && GoWorkModel.goWorkNum > 0)
        {

            if (!GameManager.IsHaveWifi)
            {
                Tooltip.ShowTooltip("网络连接不可用");
                return;
            }
            StartCoroutine(UnityDoDesSingle<OffLineTimer>.Get.GetCurrtime(delegate (DateTime d)
            {
                DateTime now = d;
                // Accomplish is stored as culture-formatted text and parsed back with
                // Convert.ToDateTime in UpdateGame, so both must use the same culture format.
                GoWorkModel.Accomplish = now.AddSeconds(WorkTime).ToString();
                GoWorkModel.isWork = true;
                var subtime = Convert.ToDateTime(GoWorkModel.Accomplish).Subtract(now);
                Debug.Log("去打工了 ");
                DownTime_text.gameObject.SetActive(true);
                DownTime_text.text = TimeConversion((float)subtime.TotalSeconds) + "后可领取";
                tootipImage.gameObject.SetActive(false);
                SetGoActive(HomeMainPlane.hongdian3, false);
                // The count drops and is saved inside the callback, together with the new finish
                // time.
                GoWorkModel.goWorkNum--;
                isfresh = false;
                Save();
            }));
        }
        if (isget)
        {
            UnityDoDesSingle<StatisticsManager>.Get.SetEventId(StatisticsConfig.EventId.TimeJobVideo);
            // The reward callback clears isget and isWork at once. Accomplish is reset and saved
            // only when the award panel's GetAction runs, and each claim grants 5000 hbMoney.
            UnityDoDesSingle<AdManager>.Get.ShowRewardAd(delegate
            {
                isget = false;
                GoWorkModel.isWork = false;
                UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData() { hbMoney = 5000, getEnmu = GetEnmu.Direct, GetAction = delegate
                {
                    GoWorkModel.isWork = false;
                    GoWorkModel.Accomplish = "2020-11-18 11:13:36";
                    Save();

                } });
                Refresh();
            });
        }
    }
    string str;
    /// <summary>
    /// Formats seconds as minutes:seconds with no cap on minutes, so 3725 seconds gives 62:05. The
    /// result is also kept in the str field.
    /// </summary>
    private string TimeConversion(float num)
    {

        str = string.Format("{0}:{1}", (int)(num / 60), ((int)(num % 60)).ToString("00"));
        return str;
    }
    void Save()
    {
        JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GoWorkModel);
    }
}
