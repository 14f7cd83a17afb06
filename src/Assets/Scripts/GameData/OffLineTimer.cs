/*
 * Measures how long the player was away. On pause or quit, a time string is stored in PlayerPrefs
 * under one key. Later, Up fetches the server time through the GetCurrtime coroutine, subtracts
 * the stored time and passes the gap to the caller's callback. The callback runs after the request
 * ends, whether it succeeded or not. Up must be called on an active object because it starts a
 * coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 离线计时：记下离开游戏的时间，下次进入时按服务器时间算出离线了多久
/// </summary>
public class OffLineTimer : MonoBehaviour
{
    private const string OffLineTimeKey = "OffLineTime";

    /// <summary>
    /// 服务器时间接口返回的数据
    /// </summary>
    [Serializable]
    public class WebTime
    {
        public string sysTime2;
    }

    /// <summary>
    /// 取离线时长：上次离开到现在（服务器时间）；没有离开记录时为 0
    /// </summary>
    public void Up(Action<TimeSpan> action)
    {
        StartCoroutine(GetCurrtime(delegate (DateTime now)
        {
            TimeSpan offTime = TimeSpan.Zero;
            if (PlayerPrefs.HasKey(OffLineTimeKey))
            {
                // The stored string is parsed with the current culture; for example, stored
                // 10:00:00 and server time 10:30:00 give a 30-minute TimeSpan.
                offTime = now.Subtract(Convert.ToDateTime(PlayerPrefs.GetString(OffLineTimeKey)));
            }
            action?.Invoke(offTime);
        }));
    }

    /// <summary>
    /// 记下离开（下线）的时间：最后取到的服务器时间，还没取到时用本机时间
    /// </summary>
    public void Off()
    {
        PlayerPrefs.SetString(OffLineTimeKey, WEBTimeManagerScript.CurrentTime ?? DateTime.Now.ToString());
    }

    private void OnApplicationPause(bool pause)
    {
        // Only going into the background records the time; resuming (pause false) leaves the
        // stored value unchanged.
        if (pause)
        {
            Off();
        }
    }

    private void OnApplicationQuit()
    {
        Off();
    }

    /// <summary>
    /// 取服务器当前时间（用 StartCoroutine 启动），取不到时用本机时间
    /// </summary>
    public IEnumerator GetCurrtime(Action<DateTime> action)
    {
        DateTime currtime = DateTime.Now;
        using WWW www = new WWW(HttpPostListConfig.SysTime);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            try
            {
                currtime = Convert.ToDateTime(JsonUtility.FromJson<WebTime>(www.text).sysTime2);
            }
            catch (Exception e)
            {
                Debug.Log("服务器时间解析失败 " + e.Message);
            }
        }
        else
        {
            Debug.Log("获取服务器时间失败 " + www.error);
        }
        action?.Invoke(currtime);
    }
}
