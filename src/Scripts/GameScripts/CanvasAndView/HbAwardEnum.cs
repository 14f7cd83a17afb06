/// <summary>
/// 红包奖励页面（HbAwardPanel）的种类，也是它的图片下标
/// </summary>
public enum HbAwardEnum
{
    /// <summary>
    /// 开红包
    /// </summary>
    award,
    /// <summary>
    /// 天降红包
    /// </summary>
    tianjiang,
    /// <summary>
    /// 气泡红包
    /// </summary>
    qipao
}
