/*
 * Loads four dash-separated values from "AdupConfig" (fee threshold, ratio, minimum and maximum
 * delay) and returns a random delay. Values are parsed in order, so a failure keeps those already
 * parsed and logs the error.
 */
using LitJson;
using UnityEngine;

public class Adup
{
    static float ratio = 0.7f;
    static float updelayedTimeMin = 0.6f;
    static float updelayedTimeMax = 1f;
    static int feeIndex = 20;
    [InitConfig]
    public static void Init(JsonData jsonData)
    {
        try
        {
            string[] ads = jsonData["AdupConfig"].ToString().Split('-');
            feeIndex = int.Parse(ads[0]);
            ratio = float.Parse(ads[1], System.Globalization.CultureInfo.InvariantCulture);
            updelayedTimeMin = float.Parse(ads[2], System.Globalization.CultureInfo.InvariantCulture);
            updelayedTimeMax = float.Parse(ads[3], System.Globalization.CultureInfo.InvariantCulture);
            Debug.Log($"获取提拉配置--{jsonData["AdupConfig"].ToString()}");
        }
        catch (System.Exception e)
        {
            Debug.LogError($"获取提拉配置错误--{e.Message}");
        }
    }

    /// <summary>
    /// Past feeIndex feed views, it returns 0 with probability 1 - ratio (0.3 by default).
    /// Otherwise it returns a random value from min to max + 0.1, by default 0.6 to 1.1.
    /// </summary>
    public static float GetDelayedTime()
    {
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.feeDayNum > feeIndex)
        {
            if (Random.value > ratio)
            {
                return 0f;
            }
            return Random.Range(updelayedTimeMin, updelayedTimeMax + 0.1f);
        }
        else
        {
            return Random.Range(updelayedTimeMin, updelayedTimeMax + 0.1f);
        }
    }
}
