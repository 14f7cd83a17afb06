/// <summary>
/// 展示信息流/广告的平台
/// </summary>
public enum AdPlatform
{
    /// <summary>
    /// Null is listed first, so it is the enum's default value.
    /// </summary>
    Null,
    CSJ,
    YLB,
    YLH,
    KUAISHOU,
    SIGMOB,
    ONEWAY,
    KLEVIN,
    TOPON
}
