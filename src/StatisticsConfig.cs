/// <summary>
/// Holds EventId, a set of event identifiers, most of them tagged with a RemarkAttribute label that
/// GetRemark returns. Members without one, such as PromptVideo, make GetRemark fall back to the
/// identifier name. Empty is declared first, so it has value 0 and equals default(EventId). Values
/// follow declaration order, so inserting a member mid-list shifts the number of every member after
/// it. PlayCore sends PromptVideo when a free hint is spent.
/// </summary>
public class StatisticsConfig
{
    public enum EventId
    {
        [Remark("默认值空的")]
        Empty,

        [Remark(" 提现限制弹窗激励视频")]
        WithdrawVideo,

        [Remark(" 抽奖激励视频")]
        LuckyDrawVideo,

        [Remark(" 签到激励视频")]
        DailyCheckinVideo,

        [Remark(" 签到中在线奖励激励视频")]
        CheckinOnlineVideo,

        [Remark(" 打工激励视频")]
        TimeJobVideo,

        [Remark(" 在线红包奖励激励视频")]
        HBOnlineVideo,

        [Remark(" 升级时使用激励视频")]
        UpgradeVideo,

        [Remark(" 直接看视频激励视频")]
        TaskDirectWatchVideo,

        [Remark(" 任务多倍领取的激励视频")]
        TaskMultiFoldVideo,

        [Remark(" 任务立即领取的激励视频")]
        TaskForcedVideo,

        [Remark(" 红包弹窗看视频")]
        HBVideo,

        [Remark(" 通关页面金币多倍激励视频")]
        PassGoldVideo,

        [Remark(" 通关页面红包币多倍激励视频")]
        PassHBCoinVideo,

        [Remark(" 失败页面金币多倍激励视频")]
        FailGoldVideo,

        [Remark(" 离线收益的激励视频")]
        OfflineGoldVideo,

        [Remark(" 下载任务完成数")]
        DownLoadTaskNum,
        [Remark(" wancheng")]
        wancheng,
        DownLoadCSJTaskNum,
        DownLoadYLBTaskNum,
        StartDownLoadTaskNum,
        StartDownLoadYLBTaskNum,
        StartDownLoadCSJTaskNum,
        RedCheatSetSuccess,

        PromptVideo,

        ContinuousClicksRedNum,
        KVNAdVideoNum,

        ClickWithdrawVideo,
        ClickTestTubeVideo,
        ClickJumpOverVideo,
        ClickMultipleGoldCoinsVideo,
        ClickAccelerateVideo,

        [Remark(" 提现页面")]
        WithdrawalPage,

        [Remark(" 提现页面兑换金币激励视频")]
        WithdrawalsCoinVideo
    }
}
