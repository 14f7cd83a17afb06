/// <summary>
/// 金币流水的类别和来源
/// </summary>
public enum MoneyStatistics
{
    /// <summary>
    /// 签到
    /// </summary>
    singin,
    /// <summary>
    /// 签到收入
    /// </summary>
    singinin
}
