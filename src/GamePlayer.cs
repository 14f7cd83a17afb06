/*
 * Plain data classes for the player's saved progress. GamePlayerDataModel holds currency, ad and
 * withdrawal counters, check-in fields and a list of roles. CurrRoleIndex picks the current role,
 * and AddLevelGrade moves its level together with the overall LevelGrade. The serializable classes
 * below nest inside it, and RoleDataModel builds a RoleConfig on demand from the equipped weapon's
 * grade.
 */
using System.Collections.Generic;
using UnityEngine;

public class GamePlayerDataModel
{
    public int gold;//金币数
    public int HBMoney;//红包币数
    public int DayBuyHBMoney;//每日可购买红包币数 30000
    public int LevelGrade = 1;//达到关数 开始第一关 LevelGrate=1
    public int CurrRoleIndex;//当前查找图序列号  开始第一个 CurrRoleIndex=0
    public bool isMax;
    /// <summary>
    /// Starts with one role, so CurrRoleIndex 0 is the only valid index until more are added.
    /// </summary>
    public List<RoleDataModel> RoleS=new List<RoleDataModel>() { new RoleDataModel()};//查找图 RoleDataModel.Start_RoleName=1
    public AwardMultiplicityNum awardMultiplicityNumData = new AwardMultiplicityNum();
    public string Token="";//token令牌：对应后台用户也关键字由后台提供
    public string AdToken="";//广告token
    public bool IsPay = true;//是否进入充值状态  如果里面是充值状态 需要看广告：false
    public bool IsGoSetting = false;//是否跳转到过设置
    public bool IsGetSettingAward = false;//是否领取可跳转到设置奖励
    public string WxName = "找茬我最强";
    public string WxIconUrl = "";
    public int PassLevelNum = 0;
    public int CsjAdNum = 0;
    public int YlbAdNum = 0;
    public int YlhAdNum = 0;
    public int AdSunNum = 0;
    public bool IsOldUser = false;
    public bool IsFinishGuide = false;
    public bool IsTwoDay = false;
    public string OneSionTime = "2021/7/12 16:30:09";
    public int WithdrawTicket;//提现券
    public int DayGetWithdrawTicket;//当日提现券领取次数
    public int DayWithdrawNum=0;
    public int DayLookAdSumNum = 0;
    public int DayLookMultiplicityAdSumNum = 0;
    public int WithdrawNum = 0;
    public int AccomplishDownLoadTaskNum = 0;
    public float totalMoney = 0;
    public int csjCbk = 0;
    public int CsjAdSumNum = 0;
    public int ykyRewardNum = 0;
    public int ykyInsNum = 0;
    public int intDayNum = 0;
    public int feeDayNum = 0;
    public int bannerDayNum = 0;
    public int HbMode;//红包模式 2为小额模式
    public int CountSign;//累计签到次数（7天一轮）
    public bool SingIn;//本关是否已签到（进入下一关时清除）
    public int PassCounts;//签到需通过的关卡数
    public int SingInDays;//签到天数
    /// <summary>
    /// 获取当前角色
    /// </summary>
    public RoleDataModel GetCurrRole()
    {
        // An index outside RoleS throws ArgumentOutOfRangeException.
        return RoleS[CurrRoleIndex];
    }
    /// <summary>
    /// 获取关卡
    /// </summary>
    /// <returns></returns>
    public int GetCurrExGroup()
    {
        // The formula result is cast to int, which drops any fraction.
        return (int)(GameManager.Ins.LevelNumValueFormula(GetCurrRole().levelGrade));
    }
    public void AddLevelGrade(int i=1)
    {
        // Both counters get the same increment; with defaults of 1, a call with i = 2 leaves
        // LevelGrade and the role's levelGrade at 3 each.
        LevelGrade += i;
        GetCurrRole().levelGrade+=i;
    }
}
[System.Serializable]
public class AwardMultiplicityNum
{
    public int Ten = 1;
    public int Eight = 3;
    public int Six = 5;
    public int Five = 20;
    /// <summary>
    /// Set on its own; it is not computed from the four fields above.
    /// </summary>
    public int Sum = 100;
}
/// <summary>
/// 查找图（角色）数据
/// </summary>
[System.Serializable]
public class RoleDataModel
{
    public int levelGrade = 1;//本图关卡等级
    public WeaponDataModel EquipWeapon = new WeaponDataModel();//装备的武器
    public AttributeDataModel speedAttribute = new AttributeDataModel();//速度属性
    public int OfflineEarningsGrade = 1;//离线收益等级
    /// <summary>
    /// 当前角色的配置：武器图片按武器等级取 Resources/Weapon/等级
    /// </summary>
    public RoleConfig GetCurrRole
    {
        get
        {
            // Creates a new RoleConfig on every read; weapon grade 3 gives weaponPath "3".
            return new RoleConfig() { weaponPath = EquipWeapon.grade.ToString() };
        }
    }
}
[System.Serializable]
public class WeaponDataModel
{
    public int grade = 1;//武器等级
}
[System.Serializable]
public class AttributeDataModel
{
    public int level = 1;//属性等级
}
/// <summary>
/// 角色配置
/// </summary>
public class RoleConfig
{
    public string weaponPath;//武器图片路径（Resources/Weapon/下）
}
