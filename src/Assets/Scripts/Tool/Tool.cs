/*
 * Static helpers: the Android calls go through the current activity that GetActivity fetches, the
 * two enumerators only wait and must be started with StartCoroutine, and the rest convert money,
 * time and level text.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// 常用工具
/// </summary>
public static class Tool
{
    /// <summary>
    /// 设备id（Unity 提供的设备唯一标识）
    /// </summary>
    public static string GetAppDevice_id()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    /// <summary>
    /// 安卓当前的 Activity，游戏自己的安卓方法都在它上面调用
    /// </summary>
    public static AndroidJavaObject GetActivity()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }

    /// <summary>
    /// 渠道名，由安卓端按打包渠道给出
    /// </summary>
    public static string GetChannelName()
    {
        return GetActivity().Call<string>("GetChannelName");
    }

    /// <summary>
    /// 延时执行（用 StartCoroutine 启动）
    /// </summary>
    public static IEnumerator DelayedAction(Action action, float time)
    {
        yield return new WaitForSeconds(time);
        action?.Invoke();
    }

    /// <summary>
    /// 延时显示物体（用 StartCoroutine 启动），调用方先把物体隐藏
    /// </summary>
    public static IEnumerator DelayedOpenGo(GameObject go, float time = 2)
    {
        // Only activates the object; if the caller did not hide it first, the wait changes
        // nothing.
        yield return new WaitForSeconds(time);
        go.SetActive(true);
    }

    /// <summary>
    /// 红包币换算成人民币（元）：10000红包币=1元，保留两位小数（舍去）
    /// </summary>
    public static float ConvertRMB(int hbMoney)
    {
        // Worked example: 12345 becomes 1.2345, then 123.45, is floored to 123 and divided back to
        // 1.23.
        return Mathf.Floor((float)(hbMoney * 0.0001) * 100) / 100;
    }

    /// <summary>
    /// 当前时间戳（秒）
    /// </summary>
    public static long GetTimeStamp()
    {
        // Whole seconds since the Unix epoch in UTC; the cast to long drops the fraction instead
        // of rounding.
        return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    /// <summary>
    /// 把文本转成关卡数据文件（写到关卡数据的存档路径）
    /// </summary>
    public static void Zhuanwenjian(string text)
    {
        string path = UnityDoDesSingle<LevelConfigs>.Get.filePath;
        // The folder is created first because WriteAllText fails when it is missing; an existing
        // file is replaced.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
        Debug.Log("已生成文件：" + path);
    }
}
