/*
 * Keeps a server-derived clock and a daily online-seconds counter in PlayerPrefs, exposed through
 * static properties. Update starts a request about once a second while the device has a network.
 * IServerTime takes the Date header of the response, and RecordTime converts it to local time and
 * stores it as CurrentTime. RecordTime then resets the daily counters through IsTwoDay when the
 * date has moved past LastOnLineTime, and updates CurrentOnLineTime in SaveOnLineTime. The object
 * survives scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using System.Globalization;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

public class WEBTimeManagerScript : MonoBehaviour
{
    //获得服务器时间地址。从搜索引擎返回头文件中获得
    private string sysTimeUrl = HttpPostListConfig.SysTime;
    private float timerCD = 1;
    private float time;
    private int tempCount;
    public static int CurrentOnLineTime { get {
            return PlayerPrefs.GetInt("CurrentOnLineTime", 0);
        } 
         set {
            PlayerPrefs.SetInt("CurrentOnLineTime", value);
        } }
    //当前服务器时间
    public static string CurrentTime
    {
        get
        {
            if (!PlayerPrefs.HasKey("CurrentTime"))
            {
                return null;
            }
            return PlayerPrefs.GetString("CurrentTime");
        }
        set
        {
            PlayerPrefs.SetString("CurrentTime", value);
        }
    }             // 当前时间是网络时间转换后的北京地区时间




    //最后一次在线的时间
    public static string LastOnLineTime
    {
        get
        {
            if (!PlayerPrefs.HasKey("ListOnLineTime"))
            {
                return null;
            }
            return PlayerPrefs.GetString("ListOnLineTime");
        }
        set
        {
            PlayerPrefs.SetString("ListOnLineTime", value);
        }
    }                   // 最后一次在线时间

    public string startTimer_BeiJing;                   //初始在线时间

    int count;

    /// <summary>
    /// Online seconds carried in from earlier sessions today; SaveOnLineTime adds this session's
    /// elapsed seconds to it.
    /// </summary>
    public static int LastUpLineTimerOnLine;            //最后一次记录的在线时长


    private void Awake()
    {
        LastUpLineTimerOnLine = CurrentOnLineTime;
        count = 0;
    }

    // Start is called before the first frame update
    void Start()
    {
        Application.targetFrameRate = 60;
        //LastUpLineTimerOnLine 表示最后记录的时间，当我们关闭游戏再次进入，这个时间是以前记录的和当前在线的时间+上
        LastUpLineTimerOnLine = CurrentOnLineTime;
        DontDestroyOnLoad(gameObject);
    }



    // Update is called once per frame
    void Update()
    {
        // A request goes out once time exceeds timerCD, so requests are a little over one second
        // apart, and each starts its own coroutine.
        if (time <= timerCD)
        {
            time += Time.deltaTime;
            return;
        }
        getServerTime();
        time = 0;
    }



    //获取服务器时间
    public void getServerTime()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            StartCoroutine(IServerTime(sysTimeUrl));
        }
    }

    IEnumerator IServerTime(string url)
    {
        //获得url返回来的头文件
        using WWW www = new WWW(url);
        //获得头文件
        yield return www;
        // A failed request or a missing DATE header leaves every stored value unchanged.
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            //从头文件中获取DATA字段
            Dictionary<string, string> headers = www.responseHeaders;
            string key = "DATE";
            string curtime = null;
            if (headers != null && headers.ContainsKey(key))
            {
                headers.TryGetValue(key, out curtime);
            }
            if (curtime == null)
            {
                Debug.Log("DATE is null");
                yield break;
            }
            //GMT是世界时  --这表示从服务上获得当前时间
            RecordTime(curtime);
        }
    }

    /// <summary>
    /// 获取时间戳格式的日期 (根据东八区转)
    /// </summary>
    /// <returns></returns>
    public static DateTime GMT2Local(string gmt)
    {
        DateTime dt = DateTime.MinValue;
        try
        {
            string pattern = "";
            // An offset form containing "+0" drops the GMT text and parses with zzz. A value that
            // still holds GMT in any case is then given the literal GMT pattern, which overrides
            // the first.
            if (gmt.IndexOf("+0") != -1)
            {
                gmt = gmt.Replace("GMT", "");
                pattern = "ddd, dd MMM yyyy HH':'mm':'ss zzz";
            }
            if (gmt.ToUpper().IndexOf("GMT") != -1)
            {
                pattern = "ddd, dd MMM yyyy HH':'mm':'ss 'GMT'";
            }
            if (pattern != "")
            {
                dt = DateTime.ParseExact(gmt, pattern, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                // AdjustToUniversal yields UTC, and ToLocalTime converts it to the device's time
                // zone.
                dt = dt.ToLocalTime();//本地
            }
            else
            {
                dt = Convert.ToDateTime(gmt);
            }
        }
        catch
        {

        }
        return dt; //如果转换失败返回 DateTime.MinValue
    }


    /// <summary>
    /// 记录服务器时间并计算在线时长
    /// </summary>
    public void RecordTime(string _value)
    {
        // The M/d/H format gives six numeric parts for GetTimeSqite; a failed parse stores
        // DateTime.MinValue in the same format.
        CurrentTime = GMT2Local(_value).ToString("yyyy/M/d H:mm:ss", CultureInfo.InvariantCulture);
        //先判断是不是与上次在同一天
        //是  存储当前时间  不更新最后时间  让最后在线时间不为空
        //不是 存储当前时间  最后时间等于当前时间  不操作在线时间 该一天过去就从零开始
        if (count == 0)
        {
            // The first reading of this session becomes the start point for SaveOnLineTime.
            startTimer_BeiJing = CurrentTime;
            count = 1;
        }


        // CurrentTime was just written, so the first branch runs whenever LastOnLineTime exists;
        // otherwise the first reading ever becomes LastOnLineTime.
        if (LastOnLineTime != null && CurrentTime != null)
        {
           IsTwoDay();
        }
        else if (LastOnLineTime == null)
        {
            LastOnLineTime = CurrentTime;
        }

        if (CurrentTime != null)
        {
            //保存当前时间在线时间
            SaveOnLineTime();
        }
    }


    //判断是否是在一天
    public void IsTwoDay()
    {
        // On a new day this resets online seconds, the carried base, the session start and the
        // claimed online rewards, and moves LastOnLineTime to now. It runs before SaveOnLineTime,
        // so that call then sees zero elapsed time.
        if (WeatherSetSinginDay())
        {
            CurrentOnLineTime = 0;
            LastUpLineTimerOnLine = 0;
            startTimer_BeiJing = CurrentTime;
            OnLineTimeManagerScript.OnLineGetAwardCount = 0;
            LastOnLineTime = CurrentTime;
            UnityDoDesSingle<GameDataManager>.Get.EveryDataInitialization();
            if (GameManager.IsGoMain)
            {
                UnityDoDesSingle<GameDataManager>.Get.InitView();
            }
        }
    }

    /// <summary>
    /// true 表示不是同一天进入游戏
    /// </summary>
    /// <returns></returns>
    public bool WeatherSetSinginDay()
    {
        string timestr = CurrentTime;
        string lastTime = LastOnLineTime;
        int[] timesqiteTmp = GetTimeSqite(timestr);
        int[] timesqite = GetTimeSqite(lastTime);
        // Same year-month-day comparison as SingManagerScript.WeatherSinginDay, but against
        // LastOnLineTime, which only moves on a new day.
        for (int i = 0; i < timesqiteTmp.Length-3; i++)
        {
            if (timesqiteTmp[i] > timesqite[i])
            {
                return true;
            }
        }
        return false;
    }

    private static int[] GetTimeSqite(string _str)
    {
        string strRegex = @"[ ]|[/]|[:]";
        string[] tmpArr = Regex.Split(_str, strRegex);
        int[] tmpInt = new int[tmpArr.Length];
        for (int i = 0; i < tmpArr.Length; i++)
        {
            tmpInt[i] = int.Parse(tmpArr[i]);
        }
      
        return tmpInt;
    }

    //计算保存在线时长
    void SaveOnLineTime()
    {
        //在线时长不超过1800时才累计
        if (CurrentOnLineTime<= 1800)
        {
            // Only hour, minute and second are used, so the result is the seconds since the
            // session start within the same day, plus the carried base.
            int[] currParts = GetTimeSqite(CurrentTime);
            int[] startParts = GetTimeSqite(startTimer_BeiJing);
            int currCount = CountSec(currParts[3], currParts[4], currParts[5]);
            int startCount = CountSec(startParts[3], startParts[4], startParts[5]);
            
            // Example: start 10:00:00 (36000 s), now 10:05:30 (36330 s) and base 100 give 430.
            // Updates stop once the stored value passes 1800, so it stays at the first value above
            // it.
            CurrentOnLineTime = currCount - startCount + LastUpLineTimerOnLine;
        }
    }

    int CountSec(int hour, int minute, int sec)
    {
        // 10, 5, 30 gives (600 + 5) * 60 + 30 = 36330.
        return (hour * 60 + minute) * 60 + sec;
    }
}
