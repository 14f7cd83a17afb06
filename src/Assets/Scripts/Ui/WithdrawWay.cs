using System;
using System.Collections.Generic;

/// <summary>
/// 提现方式：现在的六个提现档位，0.3元起
/// </summary>
[Serializable]
public class WithdrawWay
{
    /// <summary>
    /// 新的提现档位（金额单位：分），和 GameManager.WithdrawAdNeedNum 的金额一一对应；
    /// 5元要连续签到，10元要先解锁5元
    /// </summary>
    public static List<WithdrawWayConfig> NewWithdrawWayConfigs = new List<WithdrawWayConfig>
    {
        new WithdrawWayConfig{id = 1, canWithdrawWayMoney = 30},
        new WithdrawWayConfig{id = 2, canWithdrawWayMoney = 50},
        new WithdrawWayConfig{id = 3, canWithdrawWayMoney = 100},
        new WithdrawWayConfig{id = 4, canWithdrawWayMoney = 200},
        new WithdrawWayConfig{id = 5, canWithdrawWayMoney = 500},
        new WithdrawWayConfig{id = 6, canWithdrawWayMoney = 1000},
    };
}
