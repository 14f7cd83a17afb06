using UnityEngine;

/// <summary>
/// 飘字提示：打印到日志，并记下最后一条提示
/// </summary>
public static class Tooltip
{
    /// <summary>
    /// 最后一条提示的文字
    /// </summary>
    public static string Last { get; private set; }

    public static void ShowTooltip(string str)
    {
        Last = str;
        Debug.Log("[tip] " + str);
    }
}
