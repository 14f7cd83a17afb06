using UnityEngine;

/// <summary>
/// 一个激励视频平台的请求计数：
/// 在 maxTime 秒内最多看 targetNum 次，看满就切到下一个平台（见 AdManager.CutRule）
/// </summary>
public class Number
{
    /// <summary>
    /// 平台名，也是存档用的键
    /// </summary>
    private readonly string name;

    /// <summary>
    /// 平台下标（AdManager 的 GetNumber 与服务器的平台编号都按它来）
    /// </summary>
    public int AdId;

    /// <summary>
    /// 时间范围内可请求的最大次数
    /// </summary>
    public int targetNum;

    /// <summary>
    /// 时间范围（秒）
    /// </summary>
    public int maxTime = 1800;

    public Number(int target, string name, int adId)
    {
        targetNum = target;
        this.name = name;
        AdId = adId;
    }

    /// <summary>
    /// 当前已看次数，和 AdModel 的观看时间一起存下来，重开游戏后仍然对得上
    /// </summary>
    public int currNum
    {
        get
        {
            return PlayerPrefs.GetInt(name + "_currNum", 0);
        }
        set
        {
            PlayerPrefs.SetInt(name + "_currNum", value);
        }
    }

    public override string ToString()
    {
        return name;
    }
}
