using System;
using System.Collections.Generic;
using System.Threading.Tasks;

/// <summary>
/// 任务含有的参数数据
/// </summary>
[Serializable]
public class TaskArgs
{
    /// <summary>
    /// 标识 比如killMonster 击杀怪物数
    /// </summary>
    public string sign;
    /// <summary>
    /// 变化量
    /// </summary>
    public int amount;
}
/// <summary>
/// 任务条件
/// </summary>
[Serializable]
public class TaskCondition
{
    /// <summary>
    /// 条件中现在存在的数额
    /// </summary>
    public int nowAmount;
    /// <summary>
    /// 条件完成时目标的数额
    /// </summary>
    public int targetAmount;
    /// <summary>
    /// 对应检测任务时使用来区分条件是跟什么相关的
    /// 比如说杀怪有个判定条件 击杀怪物数 ， 收集道具数，杀指定怪物数
    /// 你要检测你杀了哪个怪就要用一个标志来区分出用户杀了哪个怪，那当用户进入杀怪的时候
    /// 杀没杀指定怪就通过是否杀死指定怪着个条件的标识 传检测进去检测  达到标识的个数
    /// killMonster， collectMonster，killTargetMonster
    /// </summary>
    public string conditionSign;
    /// <summary>
    /// 是否完成
    /// </summary>
    public bool isFinish;
}


/// <summary>
/// 任务
/// </summary>
[Serializable]
public class Task
{
    /// <summary>
    /// 标识
    /// </summary>
    public int id;
    /// <summary>
    /// 任务排序小的就最先领
    /// </summary>
    public string sign;
    /// <summary>
    /// 描述
    /// </summary>
    public string describe;
    /// <summary>
    /// 领取没
    /// </summary>
    public bool IsGet;
    /// <summary>
    /// 金币
    /// </summary>
    public int awardGold;
    /// <summary>
    /// 红包币
    /// </summary>
    public int hbMoney;
    /// <summary>
    /// 任务条件
    /// </summary>
    public List<TaskCondition> condition = new List<TaskCondition>();
    /// <summary>
    /// 奖励
    /// </summary>
    [NonSerialized]
    public List<TaskCondition> award = new List<TaskCondition>();
    /// <summary>
    /// Looks up the task data by id on every access; nothing is cached.
    /// </summary>
    public TaskTest GetTaskData
    {
        get { return UnityDoDesSingle<GameDataManager>.Get.GetTask(this.id); }
    }
}
