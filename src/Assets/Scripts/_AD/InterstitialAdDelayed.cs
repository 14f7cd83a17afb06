/// <summary>
/// 插屏广告的延迟展示时间
/// </summary>
public static class InterstitialAdDelayed
{
    /// <summary>
    /// 回到首页时的延迟：等弹窗关掉、首页出来后再弹插屏
    /// </summary>
    private static float homeDelayedTime = 0.5f;

    /// <summary>
    /// 弹窗里的延迟：等弹窗打开后再弹插屏
    /// </summary>
    private static float panelDelayedTime = 1f;

    public static float GetInterstitialAdDelayedTime(bool ishome)
    {
        return ishome ? homeDelayedTime : panelDelayedTime;
    }
}
