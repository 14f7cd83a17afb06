using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class AdTests : GameTest
{
    static GamePlayerDataModel M => Data.GameDataModel;
    static int Shown(string slot) => Player.Logs.Count(l => l == $"[{slot}] 展示广告");
    static int Adv => Data.GameTaskModel.everydayTask.First(t => t.id == 109).condition[0].nowAmount;
    static int Videos => Player.Logs.Count(l => l.EndsWith("激励视频] 展示广告"));
    static bool Open<T>() where T : BaseUI => Panel<T>() != null && Panel<T>().gameObject.activeSelf;

    void Start(bool playCore = false)
    {
        Player.Seed(3);
        StartGame(playCore);
        Player.Click(Panel<WXLoginPlane>().login_but.gameObject);
        Assert.True(Player.RunUntil(() => Player.PendingRequests == 0, 10));
        Player.Advance(2);
    }

    static bool Until(Func<bool> done) => Player.RunUntil(() => done() && Player.PendingRequests == 0, 10);

    // a won level's settlement, past the 快手 feed's 3 s hold on clicks
    static SettlementPanel Settle(float wait = 3.5f)
    {
        GameManager.Ins.StartCoroutine(GameManager.Ins.GoSettlement(1, true));
        Player.Advance(wait);
        return Panel<SettlementPanel>();
    }

    public override void Dispose()
    {
        GameManager.IsHaveWifi = true;
        GameManager.IsExemptAd = false;
        base.Dispose();
    }

    [Fact]
    public void RewardedAdRunsActionAndCounts()
    {
        Start();
        var s = Settle();
        int ads = M.DayLookAdSumNum, adv = Adv;
        Player.Click(s.three.gameObject);
        Player.Click(s.three.gameObject);
        Assert.True(Until(Open<AwardPanel>));
        Assert.Equal(1, Videos);
        Assert.Equal(ads + 1, M.DayLookAdSumNum);
        Assert.Equal(adv + 1, Adv);
        Assert.Single(Server.Users[0].Verifies);
        Assert.Contains("[TalkingData] 事件：通关页面红包币多倍激励视频", Player.Logs);
        Assert.Empty(Player.Exceptions);
    }

    [Theory]
    [InlineData(0, "网络连接不可用")]
    [InlineData(1, "今日广告次数已用完！")]
    [InlineData(2, null)]
    public void RefusalsAndExemption(int c, string tip)
    {
        Start();
        var s = Settle();
        GameManager.IsHaveWifi = c != 0;
        if (c == 1)
            M.DayLookAdSumNum = GameManager.EveryDayMaxAdNum + 1;
        GameManager.IsExemptAd = c == 2;
        int ads = M.DayLookAdSumNum;
        Player.Click(s.three.gameObject);
        Until(() => false);
        Assert.Equal(tip == null, Open<AwardPanel>());
        Assert.Equal(ads + (tip == null ? 1 : 0), M.DayLookAdSumNum);
        Assert.Equal(0, Videos);
        if (tip != null)
            Assert.Equal(tip, Tooltip.Last);
    }

    [Theory]
    [InlineData(false, 20, 0, 1, 1, 0)]
    [InlineData(true, 20, 0, 0, 1, 0)]
    [InlineData(true, 20, 30, 0, 0, 1)]
    [InlineData(false, 30, 50, 0, 0, 1)]
    public void InterstitialAndFeedCaps(bool old, int ints, int feeds, int dInt, int dFeed, int dBanner)
    {
        Start();
        var s = Settle();
        M.IsOldUser = old;
        M.intDayNum = ints;
        M.feeDayNum = feeds;
        int banners = M.bannerDayNum;
        Player.Click(s.putonglingqu.gameObject);
        Player.Advance(3);
        Assert.True(Open<AwardPanel>());
        Assert.Equal(ints + dInt, M.intDayNum);
        Assert.Equal(feeds + dFeed, M.feeDayNum);
        Assert.Equal(banners + dBanner, M.bannerDayNum);
    }

    [Fact]
    public void FullScreenAdOnFifthSettlement()
    {
        Start();
        for (int i = 1; i <= 5; i++)
        {
            Assert.Equal(0, Shown("TopOn 全屏视频"));
            Settle(1);
            Assert.True(Open<SettlementPanel>());
        }
        Assert.Equal(1, Shown("TopOn 全屏视频"));
        Player.Advance(58);
        Assert.Equal(1, Shown("TopOn 全屏视频"));
        Player.Advance(3);
        Assert.Equal(2, Shown("TopOn 全屏视频"));
    }

    [Theory]
    [InlineData(0, 1, true)]
    [InlineData(0, 2, false)]
    [InlineData(90, 2, true)]
    public void PangleWhileCallbacksLag(float total, int cbk, bool pangle)
    {
        Start();
        var s = Settle();
        M.totalMoney = total;
        M.csjCbk = cbk;
        Player.Click(s.three.gameObject);
        Assert.True(Until(Open<AwardPanel>));
        Assert.Equal(pangle ? 1 : 0, Shown("TopOn 穿山甲回调激励视频"));
        Assert.Equal(1, Videos);
    }

    [Theory]
    [InlineData("toponRank", "ToponNumber")]
    [InlineData("ksRank", "KsNumber")]
    [InlineData("sigRank", "SigMobNumber")]
    public void SetRankOrdersPlatforms(string key, string first)
    {
        Server.Config[key] = 99;
        Start();
        Player.Click(Settle().three.gameObject);
        Assert.True(Until(Open<AwardPanel>));
        Assert.Contains("[TalkingData] 事件：激励视频_" + first, Player.Logs);
    }

    [Fact]
    public void DownloadTaskRound()
    {
        Start();
        Player.Click(Panel<HomeMainPlane>().downloadtaskbut.gameObject);
        var p = Panel<DownLoadTaskPanel>();
        Assert.Equal("今日剩余5次", p.tooltip.text);
        Player.Click(p.start.gameObject);
        Assert.True(Until(() => UnityDoDesSingle<DownLoadTaskTool>.Get.IsAccomplish));
        Assert.Contains("[穿山甲 下载任务激励视频] 请求并展示广告", Player.Logs);
        Assert.Same(p.get, p.start.GetComponent<Image>().sprite);
        int hb = Data.HbMoney;
        Player.Click(p.start.gameObject);
        Assert.Equal("今日剩余4次", p.tooltip.text);
        Assert.True(Data.HbMoney > hb);
        Assert.Equal((Data.HbMoney - hb).ToString(), Panel<AwardPanel>().awardNum_text.text);
        Assert.Same(p.s, p.start.GetComponent<Image>().sprite);
        M.AccomplishDownLoadTaskNum = 5;
        Player.Click(p.start.gameObject);
        Player.Advance(2);
        Assert.Equal("今日下载任务已完成，明天再来吧", Tooltip.Last);
        Assert.Single(Player.Logs, l => l.Contains("下载任务激励视频] 请求"));
        Assert.Empty(Player.Exceptions);
    }

    // the server turns 穿山甲's download task off and 优量宝's (which has no ad listed) on
    [Fact]
    public void DownloadTaskWithNoListedPlatformOnIsRefused()
    {
        Server.Config["downTask"] = "0-1-0";
        Start();
        Player.Click(Panel<HomeMainPlane>().downloadtaskbut.gameObject);
        Player.Click(Panel<DownLoadTaskPanel>().start.gameObject);
        Assert.Equal("暂无下载任务，请稍后再试", Tooltip.Last);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void ContinuousClickRedPacketOpensItsPageAfterTheDelay()
    {
        Start();
        var ad = UnityDoDesSingle<AdManager>.Get;
        for (int i = 1; i <= ad.adFeedNum; i++)
        {
            Assert.True(Player.Click(ContinuousClickHB.ins));
            Assert.False(Open<ContinuousClickPanel>());
            Player.Advance(ad.adupDelayTime);
            Assert.True(Open<ContinuousClickPanel>());
            Assert.Equal(i == ad.adFeedNum, Panel<ContinuousClickPanel>().maxGo.gameObject.activeSelf);
            Player.Click(Panel<ContinuousClickPanel>().hide_button.gameObject);
        }
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void HintBeyondFiveFreeOnesPlaysAdAndClearsPair()
    {
        Start(true);
        var b = Panel<MenuPanel>().TpButton;
        // the count badge: RefView hides the text's parent, a child of the button
        var badge = b.GetComponentInChildren<Text>(true).transform.parent.gameObject;
        var items = PlayCore.Get.transform.Find("itemsParent").GetComponentsInChildren<EntityItem>();
        int left = items.Count(i => i.fruits != 0);
        for (int i = 1; i <= 5; i++)
        {
            Assert.True(Player.Click(b.gameObject));
            Assert.Equal(left - 2 * i, items.Count(x => x.fruits != 0));
        }
        Assert.False(badge.activeSelf);
        int ads = M.DayLookAdSumNum;
        Assert.True(Player.Click(b.gameObject));
        Assert.True(Until(() => items.Count(x => x.fruits != 0) == left - 12));
        Assert.Equal(ads + 1, M.DayLookAdSumNum);
        Assert.Equal(0, PlayerPrefs.GetInt("提示次数"));
        Assert.Empty(Player.Exceptions);
    }
}
