using System;



public class AwardPanelData : BaseUIData
{
    /// <summary>
    /// 红包币
    /// </summary>
    public int hbMoney;
    /// <summary>
    /// 金币
    /// </summary>
    public int Gold;
    /// <summary>
    /// 提示
    /// </summary>
    public int Tooltip;
    public Action AdCommonFront;
    public Action AdAdsFront;
    public Action<int> GetAction;
    /// <summary>
    /// Defaults to Common. isOpenTian is read only in Confirm mode.
    /// </summary>
    public GetEnmu getEnmu = GetEnmu.Common;
    public bool isOpenTian=true;
}
