/*
 * Static check-in state kept in PlayerPrefs, plus a once-a-day test that compares the server time
 * in CurrentTime with the time of the last check-in.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text.RegularExpressions;

public class SingManagerScript : WEBTimeManagerScript
{


    public static int SingInNumber
    {
        get
        {
            if (!PlayerPrefs.HasKey("SingInNumber"))
            {
                return 0;
            }
            return PlayerPrefs.GetInt("SingInNumber");
        }
        set
        {
            PlayerPrefs.SetInt("SingInNumber", value);
        }

    }


    public static string LastSingInTime {
        get
        {
            if (!PlayerPrefs.HasKey("LastSingInTime"))
            {
                Debug.Log("当前时间未初始化");
                return null;
            }
            return PlayerPrefs.GetString("LastSingInTime");
        }
        set
        {
            PlayerPrefs.SetString("LastSingInTime", value);
        }
    }


    //    一天进行一次签到
    public static bool WeatherSinginDay()
    {
        // Both strings must be set, because GetTimeSqite on null throws; that is why callers check
        // SingInNumber == 0 first.
        string timestr= CurrentTime;
        string lastTime = LastSingInTime;
        int[] timesqiteTmp=GetTimeSqite(timestr);
        int[] timesqite = GetTimeSqite(lastTime);
        // Only year, month and day are compared, each on its own. With equal year and month, a
        // current day of 6 against a last day of 5 gives true, and the same day gives false.
        for (int i = 0; i < timesqiteTmp.Length - 3; i++)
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
}
