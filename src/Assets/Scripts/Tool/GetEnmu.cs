/// <summary>
/// 奖励页面（AwardPanel）的领取方式
/// </summary>
public enum GetEnmu
{
    /// <summary>
    /// 直接领取：打开页面就发奖
    /// </summary>
    Direct = 0,
    /// <summary>
    /// 看广告才能领取
    /// </summary>
    Ads = 1,
    /// <summary>
    /// 看广告多倍领取，或普通领取
    /// </summary>
    Common = 2,
    /// <summary>
    /// 确认领取：打开时弹插屏，点领取后可能弹天降红包
    /// </summary>
    Confirm = 3
}
