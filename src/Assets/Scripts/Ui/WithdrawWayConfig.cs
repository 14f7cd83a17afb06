/*
 * Describes one withdrawal tier; its withdrawal count lives in PlayerPrefs keyed by amount, and
 * the ticket need, the one-time rule and the unlock check all read that count.
 */
using System;
using UnityEngine;

/// <summary>
/// 一个提现档位：金额（单位：分），本档位已提现的次数存在本地
/// </summary>
[Serializable]
public class WithdrawWayConfig
{
    /// <summary>
    /// 本档位提现几次后解锁下一档位
    /// </summary>
    private const int UnlockNextNum = 1;

    public int id;
    /// <summary>
    /// 可提现金额（分）
    /// </summary>
    public int canWithdrawWayMoney;

    /// <summary>
    /// 本档位已提现次数（按金额记，新旧档位表的同一金额是同一个次数）
    /// </summary>
    public int withdrawNum
    {
        get
        {
            // Keyed by amount, so a 30-cent tier reads WithdrawWayNum30 whatever its id.
            return PlayerPrefs.GetInt($"WithdrawWayNum{canWithdrawWayMoney}", 0);
        }
        set
        {
            PlayerPrefs.SetInt($"WithdrawWayNum{canWithdrawWayMoney}", value);
        }
    }

    /// <summary>
    /// 本次提现需要的提现券：该金额需要的视频数，每提现一次再加一份
    /// </summary>
    public int GetTargetNeedTicket()
    {
        // If the amount needs 5 videos and was withdrawn twice, the target is 5 × 3 = 15.
        return GameManager.WithdrawAdNeedNum[canWithdrawWayMoney] * (withdrawNum + 1);
    }

    /// <summary>
    /// 是否还能提现该金额：0.3元是新人档，只能提现一次，其余档位不限次数
    /// </summary>
    public bool IsCanWithdraw()
    {
        return id != 1 || withdrawNum < 1;
    }

    /// <summary>
    /// 是否已解锁下一档位
    /// </summary>
    /// <param name="num">本档位需要提现的次数</param>
    public bool IsUnlockNext(out int num)
    {
        num = UnlockNextNum;
        return withdrawNum >= num;
    }
}
