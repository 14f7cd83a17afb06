/// <summary>
/// 结算页面的数据
/// </summary>
public class SettlementPanelData : BaseUIData
{
    /// <summary>
    /// 是否过关
    /// </summary>
    public bool Iswin;
    /// <summary>
    /// 本关的红包币
    /// </summary>
    public int hbMoney;
    /// <summary>
    /// 本关的金币
    /// </summary>
    public int rewarnum;
}
