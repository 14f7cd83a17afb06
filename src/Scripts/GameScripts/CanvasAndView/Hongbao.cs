using System;

/// <summary>
/// "我的界面"上一个红包按钮的数据（在预制体上配置）
/// </summary>
[Serializable]
public class Hongbao
{
    /// <summary>
    /// The default ConfigId 6 maps to 1000 分 (10 元) in NewWithdrawWayConfigs.
    /// </summary>
    public HuaFeiEnmu huaFeiEnmu;
    /// <summary>
    /// 红包档位 id（WithdrawWay.NewWithdrawWayConfigs），默认 10 元档（界面换掉的 100000 红包币）
    /// </summary>
    public int ConfigId = 6;
    /// <summary>
    /// 提现到微信的份数，一份 0.3 元
    /// </summary>
    public int Value = 1;
}
