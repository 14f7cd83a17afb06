/*
 * Keeps the player, task and work save models, reading each from JsonTool the first time it is
 * accessed. Every change is saved back straight away. Currency changes save first and then invoke
 * the update actions, so listeners receive the stored value. The daily reset zeroes the per-day
 * counters in all three models. The doubling multiplier is worked out from AwardMultiplicityConfig
 * against the number of doubling videos used today. Tasks are taken from the save when present and
 * built from Config otherwise. Weapon setup registers a pool template before announcing the
 * equipped grade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 游戏数据管理：玩家数据、任务数据、打工数据三个存档模型（JsonTool 存取），
/// 金币、红包币的增减与界面通知，每日数据重置，翻倍次数，任务模型，武器
/// </summary>
public class GameDataManager : UnityDoDesSingle<GameDataManager>
{
    /// <summary>
    /// Each field stays null until its property is first read; it is then read from JsonTool.
    /// GameDataModel has no setter, so changes are made on the cached object and followed by
    /// JsonTool.Save.
    /// </summary>
    private GamePlayerDataModel gameDataModel;
    private GameTaskModel gameTaskModel;
    private GoWorkModel goWorkModel;

    /// <summary>
    /// 玩家数据（存档）
    /// </summary>
    public GamePlayerDataModel GameDataModel
    {
        get
        {
            if (gameDataModel == null)
            {
                gameDataModel = JsonTool.Read<GamePlayerDataModel>();
            }
            return gameDataModel;
        }
    }

    /// <summary>
    /// 任务数据（存档）
    /// </summary>
    public GameTaskModel GameTaskModel
    {
        get
        {
            if (gameTaskModel == null)
            {
                gameTaskModel = JsonTool.Read<GameTaskModel>();
            }
            return gameTaskModel;
        }
        // Unlike the other models, assigning the task model saves it immediately.
        set
        {
            gameTaskModel = value;
            JsonTool.Save(gameTaskModel);
        }
    }

    /// <summary>
    /// 打工数据（存档）
    /// </summary>
    public GoWorkModel GoWorkModel
    {
        get
        {
            if (goWorkModel == null)
            {
                goWorkModel = JsonTool.Read<GoWorkModel>();
            }
            return goWorkModel;
        }
    }

    /// <summary>
    /// 金币变化通知（参数为当前金币）
    /// </summary>
    public Action<int> GlodUpdateAction;

    /// <summary>
    /// 红包币变化通知（参数为当前红包币）
    /// </summary>
    public Action<int> HbMoneyUpdateAction;

    /// <summary>
    /// 装备武器通知（从第几把到第几把）
    /// </summary>
    public Action<float, float> EquipWeaponAction;

    /// <summary>
    /// 微信头像
    /// </summary>
    public Texture WxIcon;

    /// <summary>
    /// 无网络进入时为 true（数据以本地为准）
    /// </summary>
    public bool IsSameData;

    /// <summary>
    /// 本次是否已微信登录
    /// </summary>
    public bool isone;

    /// <summary>
    /// 红包币上限（服务器配置 jfCoin），未取得配置前不设上限
    /// </summary>
    public int MaxHbMoney = int.MaxValue;

    /// <summary>
    /// 每日可通过的关卡数上限
    /// </summary>
    public int MaxPassLevelNum = 100;

    /// <summary>
    /// 每日气泡红包上限（服务器配置 BubbleMax）
    /// </summary>
    public int BubbleEveryDayMaxNum;

    /// <summary>
    /// 每日口袋插屏上限（服务器配置 kvTimeMax1）
    /// </summary>
    public int ykyInsMaxNum;

    /// <summary>
    /// 每日口袋激励视频上限（服务器配置 kvTimeMax）
    /// </summary>
    public int ykyRewardMaxNum;

    private GetSkin getSkin;

    /// <summary>
    /// 玩家外观（昵称）
    /// </summary>
    public GetSkin GetSkin
    {
        get
        {
            if (getSkin == null)
            {
                getSkin = new GetSkin();
            }
            return getSkin;
        }
    }

    /// <summary>
    /// Built only once. Later changes to the save's awardMultiplicityNumData are not picked up
    /// until something assigns this property.
    /// </summary>
    private Dictionary<int, int> awardMultiplicityConfig;

    /// <summary>
    /// 翻倍配置：倍数 → 每日次数（服务器配置 levelFactor），未取得配置时用存档里 AwardMultiplicityNum 的 10、8、6、5 倍次数
    /// </summary>
    public Dictionary<int, int> AwardMultiplicityConfig
    {
        get
        {
            if (awardMultiplicityConfig == null)
            {
                AwardMultiplicityNum num = GameDataModel.awardMultiplicityNumData;
                awardMultiplicityConfig = new Dictionary<int, int>()
                {
                    { 10, num.Ten },
                    { 8, num.Eight },
                    { 6, num.Six },
                    { 5, num.Five },
                };
            }
            return awardMultiplicityConfig;
        }
        set
        {
            awardMultiplicityConfig = value;
        }
    }

    /// <summary>
    /// 是否开启红包（有网络时才发红包、能提现）
    /// </summary>
    public bool IsOpenHB
    {
        get
        {
            return GameManager.IsHaveWifi;
        }
    }

    /// <summary>
    /// 微信状态：1 未登录微信，2 已登录微信
    /// </summary>
    public int IntWx
    {
        get
        {
            // Both a null token and an empty token count as not logged in (1).
            return string.IsNullOrEmpty(GameDataModel.Token) ? 1 : 2;
        }
    }

    /// <summary>
    /// 红包币
    /// </summary>
    public int HbMoney
    {
        get
        {
            return GameDataModel.HBMoney;
        }
        // The setter does no clamping. Only AddHb applies MaxHbMoney; AddCoin and direct
        // assignments do not.
        set
        {
            GameDataModel.HBMoney = value;
            JsonTool.Save(GameDataModel);
            HbMoneyUpdateAction?.Invoke(GameDataModel.HBMoney);
        }
    }

    /// <summary>
    /// 可提现的钱（红包币）
    /// </summary>
    public int GetMoney
    {
        get
        {
            return HbMoney;
        }
    }

    /// <summary>
    /// 进入主界面时：把存档里的金币、红包币推给界面
    /// </summary>
    public void Init()
    {
        GlodUpdateAction?.Invoke(GameDataModel.gold);
        HbMoneyUpdateAction?.Invoke(GameDataModel.HBMoney);
    }

    /// <summary>
    /// 每日重置后刷新主界面：数据推给界面，重新接取每日任务，任务列表换成今天的任务
    /// </summary>
    public void InitView()
    {
        Init();
        GameManager.Ins.AppTask(false);
        UnityDoDesSingle<TaskManager>.Get.RefreshAllTask();
    }

    /// <summary>
    /// 进入游戏时获取服务器上的账号数据：广告平台账号、提现总次数
    /// </summary>
    public void HuoQuWebData()
    {
        UnityDoDesSingle<HttpTool>.Get.AdSLogin();
        if (!string.IsNullOrEmpty(GameDataModel.Token))
        {
            UnityDoDesSingle<HttpTool>.Get.GetWxWithdrawNum();
        }
    }

    /// <summary>
    /// 每日数据重置：新的一天把所有按天计的次数清零
    /// </summary>
    public void EveryDataInitialization()
    {
        GamePlayerDataModel model = GameDataModel;
        // This counter is set back to 30000, while the others below go to 0.
        model.DayBuyHBMoney = 30000;
        model.DayGetWithdrawTicket = 0;
        model.DayWithdrawNum = 0;
        model.DayLookAdSumNum = 0;
        model.DayLookMultiplicityAdSumNum = 0;
        model.PassLevelNum = 0;
        model.AccomplishDownLoadTaskNum = 0;
        model.ykyRewardNum = 0;
        model.ykyInsNum = 0;
        model.intDayNum = 0;
        model.feeDayNum = 0;
        model.bannerDayNum = 0;
        JsonTool.Save(model);

        // A fresh model's initial goWorkNum becomes today's value.
        GoWorkModel.goWorkNum = new GoWorkModel().goWorkNum;
        JsonTool.Save(GoWorkModel);

        // Emptying the daily list makes GetEverydayTaskModel build every daily task from config
        // again.
        GameTaskModel.everydayTask = new List<Task>();
        GameTaskModel.TenEveryTask = new Task();
        JsonTool.Save(GameTaskModel);

        //找不同的每日通关数
        PlayerPrefs.SetInt("DayCustomsClearance", 0);
        Debug.Log("新的一天，每日数据已重置");
    }

    /// <summary>
    /// 加红包币（不超过红包币上限，isIgnoreMax 为 true 时不受上限限制）
    /// </summary>
    public void AddHb(int num, bool isIgnoreMax = false)
    {
        // Worked example: with MaxHbMoney 1000, HbMoney 950 and num 100, num becomes 50 and the
        // balance ends at 1000. If HbMoney is already 1200, Max gives 0, so nothing is added and
        // nothing is taken away.
        if (!isIgnoreMax && HbMoney + num > MaxHbMoney)
        {
            num = Mathf.Max(0, MaxHbMoney - HbMoney);
        }
        HbMoney += num;
    }

    /// <summary>
    /// 加金币
    /// </summary>
    public void AddGlod(int num)
    {
        GameDataModel.gold += num;
        JsonTool.Save(GameDataModel);
        GlodUpdateAction?.Invoke(GameDataModel.gold);
    }

    /// <summary>
    /// 增减可提现的钱（红包币）：isAdd 为 false 时扣除
    /// </summary>
    public void AddCoin(int num, bool isAdd)
    {
        // Goes through the HbMoney setter, so the change is saved and announced, with no cap
        // applied.
        HbMoney += isAdd ? num : -num;
    }

    /// <summary>
    /// 过关：关卡前进，本关签到状态清除，推进"过关"任务
    /// </summary>
    public void AddLevelGrade(int num)
    {
        GameDataModel.AddLevelGrade(num);
        GameDataModel.SingIn = false;
        JsonTool.Save(GameDataModel);
        // The "play" sign matches the condition sign that CreateTask gives to level targets.
        UnityDoDesSingle<TaskManager>.Get.RefreshTask(new TaskArgs { sign = "play", amount = num });
    }

    /// <summary>
    /// 看完一次激励视频后记账：今日看视频次数、提现券，翻倍视频扣一次翻倍次数
    /// </summary>
    /// <param name="isresidue">是否是翻倍奖励的视频</param>
    public void Subtract(bool isresidue)
    {
        // The watch count always rises. A ticket is granted only while today's ticket count is
        // below GameManager.EverydayTicketMaxNum.
        GameDataModel.DayLookAdSumNum++;
        if (!IsDayWithdrawTicketMax())
        {
            GameDataModel.WithdrawTicket++;
            GameDataModel.DayGetWithdrawTicket++;
        }
        if (isresidue)
        {
            // Called only for its side effect of counting one doubling use; that call saves, and
            // the line after saves again.
            GetAwardMultiplicity(out _, true);
        }
        JsonTool.Save(GameDataModel);
    }

    /// <summary>
    /// 今日领取的提现券是否已到上限
    /// </summary>
    public bool IsDayWithdrawTicketMax()
    {
        return GameDataModel.DayGetWithdrawTicket >= GameManager.EverydayTicketMaxNum;
    }

    /// <summary>
    /// 取当前的翻倍倍数：倍数从高到低，每种倍数每天有若干次，用完一种再用下一种；全部用完后为两倍且不计次数（num=-1）
    /// </summary>
    /// <param name="num">当前倍数今日剩余次数</param>
    /// <param name="isSubtract">是否用掉一次</param>
    /// <returns>倍数</returns>
    public int GetAwardMultiplicity(out int num, bool isSubtract)
    {
        // Worked example, with 10→1, 8→2, 6→3, 5→4: used=2 gives running sums 1 and then 3, 2<3,
        // so the multiplier is 8 and num is 1. With used=10 no sum exceeds it, so the result is 2
        // and num is -1. The increment below happens after the multiplier is chosen, so the value
        // returned is the one for this use.
        int used = GameDataModel.DayLookMultiplicityAdSumNum;
        int sum = 0;
        int multiple = 2;
        num = -1;
        foreach (KeyValuePair<int, int> item in AwardMultiplicityConfig.OrderByDescending(x => x.Key))
        {
            sum += item.Value;
            if (used < sum)
            {
                multiple = item.Key;
                num = sum - used;
                break;
            }
        }
        if (isSubtract)
        {
            GameDataModel.DayLookMultiplicityAdSumNum++;
            JsonTool.Save(GameDataModel);
        }
        return multiple;
    }

    /// <summary>
    /// 任务配置（主线或每日）
    /// </summary>
    public TaskTest GetTask(int id)
    {
        // Principal tasks are checked first, so an id found in both dictionaries resolves to the
        // principal task.
        if (Config.PrincipalTaskDic.TryGetValue(id, out TaskTest taskTest))
        {
            return taskTest;
        }
        // If the id is in neither dictionary, this returns the default value that a failed
        // TryGetValue leaves in the out parameter.
        Config.EverydayTaskDic.TryGetValue(id, out taskTest);
        return taskTest;
    }

    /// <summary>
    /// 每日任务：已接取的就用存档里的，没接取过就按配置新建
    /// </summary>
    public Task GetEverydayTaskModel(int id)
    {
        Task task = GameTaskModel.everydayTask.Find(x => x.id == id);
        // Unlike GetTask, an id that is neither saved nor in the config throws
        // KeyNotFoundException. A newly built task is not added to the save here.
        return task ?? CreateTask(Config.EverydayTaskDic[id]);
    }

    /// <summary>
    /// 主线任务：已接取的就用存档里的，没接取过就按配置新建
    /// </summary>
    public Task GetPrincipalTaskModel(int id)
    {
        Task task = GameTaskModel.principalTask.Find(x => x.id == id);
        return task ?? CreateTask(Config.PrincipalTaskDic[id]);
    }

    /// <summary>
    /// 按任务配置建任务：配置里有目标数的那一项就是任务条件
    /// </summary>
    private Task CreateTask(TaskTest taskTest)
    {
        Task task = new Task()
        {
            id = taskTest.id,
            describe = taskTest.describe,
            awardGold = taskTest.awardGold,
            hbMoney = taskTest.hbMoney,
        };
        // Each target greater than 0 adds its own condition, so one config entry can produce
        // several conditions.
        if (taskTest.play_target_num > 0)
        {
            task.condition.Add(new TaskCondition() { conditionSign = "play", targetAmount = taskTest.play_target_num });
        }
        if (taskTest.adv_target_num > 0)
        {
            task.condition.Add(new TaskCondition() { conditionSign = "adv", targetAmount = taskTest.adv_target_num });
        }
        if (taskTest.turntable_target_num > 0)
        {
            task.condition.Add(new TaskCondition() { conditionSign = "turntable", targetAmount = taskTest.turntable_target_num });
        }
        if (taskTest.upgrade_target_num > 0)
        {
            task.condition.Add(new TaskCondition() { conditionSign = "upgrade", targetAmount = taskTest.upgrade_target_num });
        }
        return task;
    }

    private GameObject weaponPrefab;

    /// <summary>
    /// 英雄更新武器：准备好"weapon"对象池，通知装备当前等级的全部武器
    /// </summary>
    public void HeroUpdateWeapon()
    {
        // The template is made once and kept inactive under this surviving singleton, so it never
        // shows itself and is reused by every later call.
        if (weaponPrefab == null)
        {
            //武器模板：一个带 SpriteRenderer 的物体，图片在装备时按 weaponPath 换上
            weaponPrefab = new GameObject("weapon");
            weaponPrefab.AddComponent<SpriteRenderer>();
            weaponPrefab.SetActive(false);
            weaponPrefab.transform.SetParent(transform);
        }
        // The pool is fetched and given the template on every call, not only when the template is
        // first built.
        UnityDoDesSingle<GOPoolManager>.Get.CreatGOPool<BaseGOPool>("weapon").prefab = weaponPrefab;
        // Passes the range from 0 to the current role's equipped weapon grade, so listeners equip
        // every weapon up to that grade.
        EquipWeaponAction?.Invoke(0, GameDataModel.GetCurrRole().EquipWeapon.grade);
    }
}
