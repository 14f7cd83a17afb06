/// <summary>
/// 红包的去向
/// </summary>
public enum HuaFeiEnmu
{
    /// <summary>
    /// 红包档位（按档位金额提现）
    /// </summary>
    hebao,
    /// <summary>
    /// 提现到微信
    /// </summary>
    wx
}
