/*
 * Sends analytics events through TalkingDataGA.OnEvent by name, queuing any that arrive before
 * Init's delay has passed and sending the queue in order once it does. Enum events are named by
 * their trimmed remark; ad and level events use built strings. A pending rewarded-ad source is
 * held in one field: SetEventId overwrites it, and the no-argument SendEvent sends it and clears
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 统计打点：事件名取 StatisticsConfig.EventId 的备注，发给 TalkingData
/// </summary>
public class StatisticsManager : UnityDoDesSingle<StatisticsManager>
{
    /// <summary>
    /// 看激励视频前记下的来源，看完（AdManager.GetReward）后由 SendEvent() 发出
    /// </summary>
    private StatisticsConfig.EventId eventId = StatisticsConfig.EventId.Empty;

    /// <summary>
    /// 统计开始前攒下的事件
    /// </summary>
    private readonly List<string> waitEvents = new List<string>();

    /// <summary>
    /// Stays false until Init's delay passes; while it is false, Send queues names in waitEvents.
    /// </summary>
    private bool isInit;

    /// <summary>
    /// 等统计 SDK 启动 delay 秒后开始发送，把之前攒下的事件一起发出去
    /// </summary>
    public void Init(float delay)
    {
        StartCoroutine(Tool.DelayedAction(() =>
        {
            isInit = true;
            foreach (string name in waitEvents)
            {
                // isInit is already true here, so Send sends each name rather than queuing it
                // again.
                Send(name);
            }
            waitEvents.Clear();
        }, delay));
    }

    private void Send(string name)
    {
        if (!isInit)
        {
            waitEvents.Add(name);
            return;
        }
        Debug.Log("统计事件--" + name);
        TalkingDataGA.OnEvent(name);
    }

    /// <summary>
    /// 记下这次激励视频的来源
    /// </summary>
    public void SetEventId(StatisticsConfig.EventId eventId)
    {
        this.eventId = eventId;
    }

    /// <summary>
    /// 发出记下的激励视频来源
    /// </summary>
    public void SendEvent()
    {
        // Nothing is sent without a recorded source, including on a second call after one send.
        if (eventId == StatisticsConfig.EventId.Empty)
        {
            return;
        }
        SendEvent(eventId);
        eventId = StatisticsConfig.EventId.Empty;
    }

    public void SendEvent(StatisticsConfig.EventId eventId)
    {
        Send(eventId.GetRemark().Trim());
    }

    /// <summary>
    /// 看完激励视频的平台
    /// </summary>
    public void SendAdEvent(string adName)
    {
        Send("激励视频_" + adName);
    }

    public void StartLevel(int level)
    {
        Send($"开始第{level}关");
    }

    public void FinishLevel(int level)
    {
        Send($"完成第{level}关");
    }
}
