/*
 * Runs a download task: StartTask shows a download-type rewarded ad through AdManager, the ad's
 * reward callback marks the task done, and GetAward pays HBMoneyAward and counts it against the
 * daily limit. The done-but-unclaimed state lives in PlayerPrefs, so JudgeTask must run at start
 * to reload it. Every change is pushed to refreshView so the panel's button follows it.
 */
using System;
using UnityEngine;

/// <summary>
/// 下载任务：看一次下载类激励视频算完成，完成后在下载任务页面领奖，每天有次数上限
/// </summary>
public class DownLoadTaskTool : UnityDoDesSingle<DownLoadTaskTool>
{
    /// <summary>
    /// 每天可完成的下载任务次数（下载任务页面的"今日剩余"按它算）
    /// </summary>
    public const int EveryDayMaxNum = 5;

    private const string AccomplishKey = "DownLoadTaskAccomplish";

    /// <summary>
    /// 刷新下载任务页面的按钮（true 可领取）
    /// </summary>
    public Action<bool> refreshView;

    /// <summary>
    /// 当前下载任务展示的平台（AdManager 下载任务广告列表的下标：0 穿山甲 1 YLB 2 OneWay）
    /// </summary>
    public int StartTaskPlatform;

    /// <summary>
    /// Backing field; JudgeTask sets it directly, while every other change goes through the
    /// property, which saves it and calls refreshView.
    /// </summary>
    private bool isAccomplish;

    /// <summary>
    /// 已完成还没领奖（存档，退出游戏也保留）
    /// </summary>
    public bool IsAccomplish
    {
        get
        {
            return isAccomplish;
        }
        private set
        {
            isAccomplish = value;
            PlayerPrefs.SetInt(AccomplishKey, value ? 1 : 0);
            refreshView?.Invoke(value);
        }
    }

    /// <summary>
    /// 启动时读取任务状态：看完下载广告没领奖就退出的，恢复成可领取
    /// </summary>
    public void JudgeTask()
    {
        // Sets the field rather than the property because the value was just read from PlayerPrefs
        // and need not be written back.
        isAccomplish = PlayerPrefs.GetInt(AccomplishKey, 0) == 1;
        refreshView?.Invoke(isAccomplish);
    }

    /// <summary>
    /// 开始下载任务：展示下载任务广告，看完即完成
    /// </summary>
    public void StartTask()
    {
        if (!GameManager.IsHaveWifi)
        {
            Tooltip.ShowTooltip(GameManager.NoWifiToolitpStr);
            return;
        }
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.AccomplishDownLoadTaskNum >= EveryDayMaxNum)
        {
            Tooltip.ShowTooltip("今日下载任务已完成，明天再来吧");
            return;
        }
        AdManager adManager = UnityDoDesSingle<AdManager>.Get;
        // Cleared first so that, after the call, only a true set during ShowDownLoadTaskReward
        // counts as an ad having been started.
        adManager.isDownLoadTask = false;
        adManager.RewardAction = Accomplish;
        adManager.ShowDownLoadTaskReward();
        if (!adManager.isDownLoadTask)
        {
            // No ad was started, so the callback set above is removed again.
            adManager.RewardAction = null;
            Tooltip.ShowTooltip("暂无下载任务，请稍后再试");
            return;
        }
        // Start events are sent only when an ad was found.
        SendEvents(StatisticsConfig.EventId.StartDownLoadTaskNum, StatisticsConfig.EventId.StartDownLoadCSJTaskNum, StatisticsConfig.EventId.StartDownLoadYLBTaskNum);
    }

    /// <summary>
    /// 下载任务广告看完
    /// </summary>
    private void Accomplish()
    {
        IsAccomplish = true;
        SendEvents(StatisticsConfig.EventId.DownLoadTaskNum, StatisticsConfig.EventId.DownLoadCSJTaskNum, StatisticsConfig.EventId.DownLoadYLBTaskNum);
    }

    /// <summary>
    /// 下载任务的统计：总数一次，再按平台（0 穿山甲，1 优量宝）各一次
    /// </summary>
    private void SendEvents(StatisticsConfig.EventId all, StatisticsConfig.EventId csj, StatisticsConfig.EventId ylb)
    {
        UnityDoDesSingle<StatisticsManager>.Get.SendEvent(all);
        // Any platform other than 0 or 1 sends only the total event.
        if (StartTaskPlatform == 0)
        {
            UnityDoDesSingle<StatisticsManager>.Get.SendEvent(csj);
        }
        else if (StartTaskPlatform == 1)
        {
            UnityDoDesSingle<StatisticsManager>.Get.SendEvent(ylb);
        }
    }

    /// <summary>
    /// 领取下载任务奖励
    /// </summary>
    public void GetAward()
    {
        // The claim count goes into the saved game data; StartTask compares it with
        // EveryDayMaxNum, so after the fifth claim it refuses further tasks.
        UnityDoDesSingle<GameDataManager>.Get.GameDataModel.AccomplishDownLoadTaskNum += 1;
        JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
        IsAccomplish = false;
        // Refreshes the panel's remaining-count text after the count above has changed.
        UnityDoDesSingle<UIManager>.Get.GetPanel<DownLoadTaskPanel>().refreshCiShuView();
        UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData()
        {
            hbMoney = GameManager.HBMoneyAward,
            getEnmu = GetEnmu.Direct,
            isOpenTian = false
        });
    }
}
