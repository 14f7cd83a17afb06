/*
 * Exercises the daily task panel, the job panel and menu gating through a scripted Player, a fake
 * Server clock and the shared Data model. Start seeds the Player with 1, sets the server clock to
 * 08:00 today, logs in, waits until no requests are pending, and opens the task panel; most tests
 * call it first. Ad waits for a game condition and an empty request queue together. Claim walks
 * the award panel's two buttons with pauses between them. Tip reads the menu badge count, or "0"
 * while the badge is hidden.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class TaskTests : GameTest
{
    /// <summary>
    /// Finds a task row by its description text, including inactive rows because true is passed;
    /// First throws if no row matches.
    /// </summary>
    static TaskGo Go(string d) => Panel<TaskPanel>().Task_sl.content.GetComponentsInChildren<TaskGo>(true).First(g => g.describe.text == d);
    /// <summary>
    /// Returns null when no daily task has that id, because List.Find returns the default value.
    /// </summary>
    static Task Every(int id) => Data.GameTaskModel.everydayTask.Find(t => t.id == id);
    static string Tip
    {
        get
        {
            var g = Panel<MenuPanel>().taskNumTotip;
            return g.activeSelf ? g.GetComponentInChildren<Text>(true).text : "0";
        }
    }

    void Start()
    {
        Player.Seed(1);
        // The offset makes server time read 08:00 today whatever the real hour, so no daily reset
        // fires until a test shifts the clock by a day.
        Server.ClockOffset = DateTime.Today.AddHours(8) - DateTime.Now;
        StartGame();
        Player.Click(Panel<WXLoginPlane>().login_but.gameObject);
        Assert.True(Player.RunUntil(() => Player.PendingRequests == 0, 10));
        Player.Advance(2);
        Player.Click(Panel<MenuPanel>().task.gameObject);
    }

    /// <summary>
    /// Both parts must hold at once, so a text that updates before the reward request returns does
    /// not end the wait early.
    /// </summary>
    bool Ad(Func<bool> done) => Player.RunUntil(() => done() && Player.PendingRequests == 0, 10);

    void Claim(TaskGo t)
    {
        Player.Click(t.getAward.gameObject);
        var a = Panel<AwardPanel>();
        Player.Advance(3.5f);   // a 快手 feed holds clicks 3 s
        Player.Click(a.minGetAward.gameObject);
        Player.Advance(3.5f);
        Player.Click(a.getAward.gameObject);
    }

    [Fact]
    public void AdFinishesTaskAndClaimPaysOnce()
    {
        Start();
        var t = Go("今日看视频1次");
        Assert.Equal("1", Tip);   // 观看10个视频 is open
        Player.Click(t.getAward.gameObject);
        Assert.True(Ad(() => t.toState.text == "1/1"));
        Assert.Equal("2", Tip);

        int hb = Data.HbMoney;
        Claim(t);
        // A second click on the already claimed row must not pay again; the balance check below
        // would show a double payment as one extra awardGold.
        Player.Click(t.getAward.gameObject);
        Player.Advance(1);
        Assert.Equal(hb + Data.GetTask(107).awardGold, Data.HbMoney);
        // Reads the saved model back through JsonTool, so the claimed flag has to be persisted as
        // well as held in memory.
        Assert.True(JsonTool.Read<GameTaskModel>().everydayTask.Find(x => x.id == 107).IsGet);
        Assert.Equal("1", Tip);
        Assert.False(Panel<AwardPanel>().gameObject.activeSelf);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void GoButtonsAndMustWatchClaim()
    {
        Start();
        Player.Click(Go("玩大转盘5次").getAward.gameObject);
        Assert.True(Panel<LuckTurntableCanvas>().gameObject.activeSelf);
        Assert.False(Panel<TaskPanel>().gameObject.activeSelf);
        var m = Panel<MenuPanel>().task.gameObject;
        Player.Click(m);
        var t = Go("今日过5关");
        Player.Click(t.getAward.gameObject);
        Assert.False(Panel<TaskPanel>().gameObject.activeSelf);

        // Adding five levels meets the 今日过5关 goal without playing them; the same row t is reused
        // after the panel is reopened.
        Data.AddLevelGrade(5);
        Player.Click(m);
        Player.Click(t.getAward.gameObject);
        var a = Panel<AwardPanel>();
        // With the small claim button hidden, getAward is the only way to claim, and the balance
        // changes only once the ad round finishes.
        Assert.False(a.minGetAward.gameObject.activeSelf);
        int hb = Data.HbMoney;
        Player.Advance(3.5f);
        Player.Click(a.getAward.gameObject);
        Assert.True(Ad(() => Data.HbMoney == hb + Data.GetTask(104).awardGold));
        Assert.True(Every(104).IsGet);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void NextDayTaskCanBeDoneAgain()
    {
        Start();
        var t = Go("今日看视频1次");
        Player.Click(t.getAward.gameObject);
        Assert.True(Ad(() => t.toState.text == "1/1"));
        Claim(t);

        // Moving the server clock one day ahead triggers the daily reset, which the game logs;
        // after that the row reads 0/1 again.
        Server.ClockOffset += TimeSpan.FromDays(1);
        Assert.True(Player.RunUntil(() => Player.Logs.Contains("新的一天，每日数据已重置"), 5));
        Player.Advance(1);
        Assert.Equal("0/1", t.toState.text);
        Player.Click(t.getAward.gameObject);
        Assert.True(Ad(() => t.toState.text == "1/1"));
        int hb = Data.HbMoney;
        Claim(t);
        Assert.Equal(hb + Data.GetTask(107).awardGold, Data.HbMoney);
        Assert.True(Every(107).IsGet);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void TenVideoTaskCountsDown()
    {
        Start();
        var t = Go("观看10个视频");
        Assert.True(t.isLook);
        int hb = Data.HbMoney;
        Player.Click(t.getAward.gameObject);
        Assert.True(Ad(() => t.toState.text == "1/10"));
        // This task pays as soon as the ad ends, before the award panel is closed.
        Assert.Equal(hb + Config.TenEveryTask.awardGold, Data.HbMoney);
        Player.Advance(3.5f);
        Player.Click(Panel<AwardPanel>().getAward.gameObject);
        Assert.Equal("2:00", t.downTimeText.text);
        Assert.Equal("1", Tip);   // the ad finished 今日看视频1次

        // During the two-minute cooldown a click must not count a watch. 60 s in, the timer reads
        // 1:00; after 121 s in total the row can be watched again, and the badge rises to 2.
        int ads = Data.GameDataModel.DayLookAdSumNum;
        Player.Click(t.getAward.gameObject);
        Player.Advance(60);
        Assert.Equal(ads, Data.GameDataModel.DayLookAdSumNum);
        Assert.Equal("1:00", t.downTimeText.text);
        Player.Advance(61);
        Assert.True(t.isLook);
        Assert.False(t.downTimeText.enabled);
        Assert.Equal("2", Tip);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void JobTakesAnHourPays5000AndFiveADay()
    {
        Start();
        Player.Click(Panel<HomeMainPlane>().gowordBut.gameObject);
        var p = Panel<GoWorkPanle>();
        var w = Data.GoWorkModel;
        for (int i = 0; i < 5; i++)
        {
            Player.Click(p.goWork_but.gameObject);
            Assert.True(Player.RunUntil(() => w.isWork, 5));
            int hb = Data.HbMoney;
            // 59 minutes is short of the hour. In the first round only, an early claim shows a
            // countdown and pays nothing. Then 2 more minutes bring the total to 61, and the claim
            // pays 5000 through an ad.
            Server.ClockOffset += TimeSpan.FromMinutes(59);
            if (i == 0)
            {
                Player.Advance(2);
                Assert.EndsWith("后可领取", p.DownTime_text.text);
                Player.Click(p.goWork_but.gameObject);
                Player.Advance(2);
                Assert.Equal(hb, Data.HbMoney);
            }

            Server.ClockOffset += TimeSpan.FromMinutes(2);
            Player.Advance(2);
            Player.Click(p.goWork_but.gameObject);
            Assert.True(Ad(() => Data.HbMoney == hb + 5000));
            Player.Advance(3.5f);
            Player.Click(Panel<AwardPanel>().getAward.gameObject);
            Assert.False(w.isWork);
        }
        // Five completed jobs use up the day's count, and a sixth click does not start work.
        Assert.Equal(0, w.goWorkNum);
        Assert.Equal("今日打工次数以用完！", p.DownTime_text.text);
        Player.Click(p.goWork_but.gameObject);
        Player.Advance(2);
        Assert.False(w.isWork);
        Assert.Empty(Player.Exceptions);
    }

    // a level counted before the task list has ever been built
    [Fact]
    public void LevelCountedBeforeTaskListIsBuilt()
    {
        // Runs without Start, so AddLevelGrade is called before login and before any panel exists;
        // the level goes from 1 to 2.
        Data.AddLevelGrade(1);
        Assert.Equal(2, Data.GameDataModel.LevelGrade);
    }

    [Fact]
    public void MenuRefusesDuringSettlement()
    {
        Start();
        var m = Panel<MenuPanel>();
        Player.Click(Panel<TaskPanel>().back.gameObject);
        // The settlement coroutine is started directly, and one frame lets it begin before the
        // menu clicks.
        GameManager.Ins.StartCoroutine(GameManager.Ins.GoSettlement(1, true, 5));
        Player.RunFrames(1);
        foreach (var b in new[] { m.task, m.my, m.qiandao })
            Player.Click(b.gameObject);
        // Each of the three buttons must give exactly one refusal tip and open nothing.
        Assert.Equal(3, Player.Logs.Count(l => l == "[tip] 请等待结算本关"));
        Assert.False(Panel<TaskPanel>().gameObject.activeSelf);
        Assert.Null(Panel<LuckTurntableCanvas>());
        Assert.Null(Panel<SinginCanvas>());
        // After six more seconds the task button opens its panel again.
        Player.Advance(6);
        Player.Click(m.task.gameObject);
        Assert.True(Panel<TaskPanel>().gameObject.activeSelf);
    }
}
