/*
 * Tracks a daily sign-in streak in static state: SignDay and LateSignTimeLong hold the streak and
 * the last sign time in Unix seconds. Init reads the daily video count from the config. Sign
 * advances or restarts the streak, uploads both values and raises SignEvent. Days are compared as
 * local calendar dates.
 */
using System;
using LitJson;
using UnityEngine;

/// <summary>
/// 连续签到：每天在任意地方看够 DayHaveNum() 个视频可签到一次，隔天没签就断签、从第 1 天重新算；
/// 连续签到 10 天才能提现 5 元档。签到天数和上次签到时间存在服务器（游戏数据 SignNum / SignLastTime）
/// </summary>
public static class ContinuousSignIn
{
    /// <summary> 提现 5 元档需要的连续签到天数 </summary>
    const int TargetDay = 10;

    /// <summary> 已连续签到的天数 </summary>
    public static int SignDay;

    /// <summary> 上次签到时间（时间戳，秒） </summary>
    public static long LateSignTimeLong;

    /// <summary> 签到后通知刷新 </summary>
    public static Action SignEvent;

    /// <summary> 每天签到需要看的视频数，来自游戏配置 SignAdNum </summary>
    static int signAdNum = 10;

    [InitConfig]
    public static void Init(JsonData jsonData)
    {
        try
        {
            // On a missing or unreadable value the catch logs the error and the default of 10
            // stays.
            signAdNum = int.Parse(jsonData["SignAdNum"].ToString());
        }
        catch (Exception e)
        {
            Debug.LogError($"获取签到视频数配置错误--{e.Message}");
        }
    }

    static DateTime LateSignDate
    {
        get
        {
            if (LateSignTimeLong <= 0)
            {
                // No sign yet maps to the earliest date, so IsBroken is true and DayIsSign is
                // false.
                return DateTime.MinValue;
            }
            return DateTimeOffset.FromUnixTimeSeconds(LateSignTimeLong).LocalDateTime.Date;
        }
    }

    /// <summary> 上次签到在昨天之前：已断签 </summary>
    static bool IsBroken
    {
        get { return LateSignDate < DateTime.Now.Date.AddDays(-1); }
    }

    /// <summary> 今天是否已签到 </summary>
    public static bool DayIsSign()
    {
        return LateSignDate == DateTime.Now.Date;
    }

    /// <summary> 今天签到需要看的视频数 </summary>
    public static int DayHaveNum()
    {
        return signAdNum;
    }

    public static void Sign()
    {
        if (DayIsSign())
        {
            return;
        }
        // If the last sign was yesterday the streak grows, for example from 4 to 5; if it was two
        // or more days ago, it restarts at 1.
        SignDay = IsBroken ? 1 : SignDay + 1;
        LateSignTimeLong = DateTimeOffset.Now.ToUnixTimeSeconds();
        UnityDoDesSingle<HttpTool>.Get.UploadingGameData(new JsonData()
        {
            ["SignNum"] = SignDay,
            ["SignLastTime"] = LateSignTimeLong,
        });
        Tooltip.ShowTooltip($"签到成功，已连续签到{SignDay}天");
        SignEvent?.Invoke();
    }

    /// <summary> 签到按钮上的文字 </summary>
    public static string GetDes()
    {
        if (DayIsSign())
        {
            return $"今日已签到({SignDay}/{TargetDay})";
        }
        return $"签到({(IsBroken ? 0 : SignDay)}/{TargetDay})";
    }
}
