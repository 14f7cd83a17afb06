/*
 * Exercises the per-level sign-in, the seven-day grid and the online-time counter against the
 * server's clock. Noon sets the server clock to today's noon through ClockOffset. Move shifts that
 * offset and waits until WEBTimeManagerScript.CurrentTime changes, so each check follows a fresh
 * reading. Start pins the clock, seeds randomness, starts the game and logs in. TakeCommon takes
 * an award without the ad and confirms it, waiting out the KuaishouDel delay before each tap.
 * StartGame called again restarts on the same data folder, which tests use to check what survives.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class SignInTests : GameTest
{
    // the server's clock at noon today, so that minutes added never cross midnight
    void Noon() => Server.ClockOffset = DateTime.Today.AddHours(12) - DateTime.Now;

    void Start()
    {
        Noon();
        Player.Seed(9);
        StartGame();
        Tap(Panel<WXLoginPlane>().login_but);
        Assert.True(Player.RunUntil(() => Player.PendingRequests == 0, 10));
        Player.Advance(2);
        Assert.NotNull(WEBTimeManagerScript.CurrentTime);
    }

    // moves the server's clock and waits for WEBTimeManagerScript's next reading of it
    void Move(TimeSpan by)
    {
        // The offset adds up, so successive moves stack on top of noon.
        Server.ClockOffset += by;
        string t = WEBTimeManagerScript.CurrentTime;
        Assert.True(Player.RunUntil(() => WEBTimeManagerScript.CurrentTime != t && Player.PendingRequests == 0, 5));
    }

    /// <summary>
    /// Unlike TapAward, this taps at once and asserts the click landed.
    /// </summary>
    static void Tap(Button b) => Assert.True(Player.Click(b.gameObject));

    static AwardPanel Award() => Panel<AwardPanel>();

    // AwardPanel refuses taps for KuaishouDel seconds when the feed ad on it is 快手's
    static void TapAward(Button b)
    {
        Player.Advance(ATSDKManager.KuaishouDel + 0.2f);
        Tap(b);
    }

    // takes the "Common" award without the ad, then closes the confirm panel: returns what was paid
    static int TakeCommon()
    {
        int hb = Data.HbMoney;
        TapAward(Award().minGetAward);
        TapAward(Award().getAward);
        // Two frames let the payment show in HbMoney before the difference is taken.
        Player.RunFrames(2);
        return Data.HbMoney - hb;
    }

    SinginCanvas OpenSignIn()
    {
        Tap(Panel<HomeMainPlane>().signBut);
        return Panel<SinginCanvas>();
    }

    [Fact]
    public void SignInThroughAdOnceALevel()
    {
        Start();
        var s = OpenSignIn();
        // The per-level panel pays into gold, not HbMoney: SingInAward[level] per take, counting
        // CountSign and SingInDays.
        Assert.Equal("累计签到7天可解锁奖励", s.qd.text);
        for (int level = 0; level < 2; level++)
        {
            string shown = s.SignIn_text.text;
            int gold = Data.GameDataModel.gold;
            Tap(s.firstTimeSignIn_button);
            Assert.True(Player.RunUntil(() => Award() != null && Award().gameObject.activeSelf, 5));
            // The panel's own text is the award number behind 共.
            Assert.Equal(shown, "共" + Award().awardNum_text.text);
            Assert.Equal(gold + GameManager.SingInAward[level], Data.GameDataModel.gold);
            Assert.Equal(level + 1, Data.GameDataModel.CountSign);
            Assert.Equal(level + 1, Data.GameDataModel.SingInDays);
            Assert.False(s.gameObject.activeSelf);
            TapAward(Award().getAward);

            StartGame();   // a restart on the same save: the level's sign-in stays taken, its slot shows it
            s = OpenSignIn();
            // After a restart, slot level+1 is greyed out and a second take gets the
            // once-per-level tooltip without counting.
            Assert.True(s.transform.Find("Count/lingqu/" + (level + 1) + "/shi/gray").gameObject.activeSelf);
            Tap(s.firstTimeSignIn_button);
            Player.Advance(1);
            Assert.Equal("每次关卡只可以领取一次哦", Tooltip.Last);
            Assert.Equal(level + 1, Data.GameDataModel.CountSign);
            // One more grade lets the next pass sign in again.
            Data.AddLevelGrade(1);
            Tap(s.bgBtn);
            s = OpenSignIn();
        }
        Assert.Empty(Player.Exceptions);
    }

    /// <summary>
    /// Mark is the exclamation sign on the home screen's online-award entry; it shows while the
    /// day's sign-in is due.
    /// </summary>
    static GameObject Mark => Panel<HomeMainPlane>().onelineAward.GetComponent<SinginTanhaoShwo>().tanhao;

    // the home screen's online-award entry instantiates the sign-in canvas
    static Transform OpenCanvas()
    {
        Tap(Panel<HomeMainPlane>().onelineAward.GetComponent<Button>());
        Player.RunFrames(2);
        return GameObject.Find("SinginCanvas(Clone)").transform;
    }

    static GameObject Claim(Transform canvas) => canvas.Find("SinginBGImage/GetSingINAwardBUT").gameObject;

    static void Close(Transform canvas)
    {
        Tap(canvas.Find("Close").GetComponent<Button>());
        Player.RunFrames(1);
    }

    [Fact]
    public void GridClaimsOnceADay()
    {
        Start();
        Transform c = OpenCanvas();
        Assert.True(Mark.activeSelf);
        // The first claim pays SingInAward[0] and clears the mark; a second claim the same day is
        // refused.
        Assert.True(Player.Click(Claim(c)));
        Assert.Equal(GameManager.SingInAward[0], TakeCommon());
        Assert.Equal(1, SingManagerScript.SingInNumber);
        Assert.False(Mark.activeSelf);
        Assert.False(Player.Click(Claim(c)));
        var days = c.Find("SinginBGImage/Grid").GetComponentsInChildren<SIngIDSetScript>();
        Assert.Equal(7, days.Length);
        Assert.Equal("第一天", days[0].showDayNum.text);
        // Of the seven day cells, only ID 1 shows its done marker.
        Assert.Equal(new[] { 1 }, days.Where(d => d.transform.Find("RedBackground/AccomplishSinginImage").gameObject.activeSelf).Select(d => d.ID));

        Close(c);
        c = OpenCanvas();
        Assert.False(Player.Click(Claim(c)));
        Close(c);

        // Reopening the same day changes nothing; a day later the mark returns and the claim pays
        // SingInAward[1].
        Move(TimeSpan.FromDays(1));
        c = OpenCanvas();
        Assert.True(Mark.activeSelf);
        Assert.True(Player.Click(Claim(c)));
        Assert.Equal(GameManager.SingInAward[1], TakeCommon());
        Assert.Equal(2, SingManagerScript.SingInNumber);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void OnlineSecondsAddUpAndResetNextDay()
    {
        Start();
        // The counter starts near zero; each move adds its seconds, and the ranges allow for time
        // spent waiting.
        Assert.InRange(WEBTimeManagerScript.CurrentOnLineTime, 0, 5);
        Move(TimeSpan.FromSeconds(100));
        Assert.InRange(WEBTimeManagerScript.CurrentOnLineTime, 100, 105);
        Move(TimeSpan.FromSeconds(50));
        Assert.InRange(WEBTimeManagerScript.CurrentOnLineTime, 150, 155);

        Data.GameDataModel.PassLevelNum = 3;
        OnLineTimeManagerScript.OnLineGetAwardCount = 1;
        // A day later the counter, the online-award count and PassLevelNum all reset to 0.
        Move(TimeSpan.FromDays(1));
        Assert.InRange(WEBTimeManagerScript.CurrentOnLineTime, 0, 5);
        Assert.Equal(0, OnLineTimeManagerScript.OnLineGetAwardCount);
        Assert.Equal(0, Data.GameDataModel.PassLevelNum);
        Move(TimeSpan.FromSeconds(30));
        Assert.InRange(WEBTimeManagerScript.CurrentOnLineTime, 30, 35);
        Move(TimeSpan.FromSeconds(1800));
        // After more than 1800 s the counter stops growing, so 60 s more leaves it where it was.
        int max = WEBTimeManagerScript.CurrentOnLineTime;
        Assert.True(max > 1800);
        Move(TimeSpan.FromSeconds(60));
        Assert.Equal(max, WEBTimeManagerScript.CurrentOnLineTime);
        Assert.Empty(Player.Exceptions);
    }

    // a device whose culture writes times with AM/PM
    [Fact]
    public void OnlineSecondsAddUpOnA12HourClock()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // en-US writes times with AM/PM; the culture is restored in finally so later tests see the
        // original.
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        try
        {
            Start();
            Move(TimeSpan.FromSeconds(100));
            Assert.InRange(WEBTimeManagerScript.CurrentOnLineTime, 100, 105);
            Assert.Empty(Player.Exceptions);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void OnlineSecondsCarryOverARestart()
    {
        Start();
        Move(TimeSpan.FromSeconds(100));
        StartGame();
        Move(TimeSpan.FromSeconds(50));
        // The count carries over a restart; the wider upper bound allows for the restart's own
        // time.
        Assert.InRange(WEBTimeManagerScript.CurrentOnLineTime, 150, 158);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void FirstOnlineRewardAt120PaidOnce()
    {
        Start();
        Transform online = OpenCanvas().Find("OnLineBGImage");
        GameObject but = online.Find("GetAwardOnLineBUT").gameObject;
        // Four online rewards are listed; the button refuses claims until about 120 s have passed.
        Assert.Equal(4, online.Find("List").childCount);
        Assert.False(Player.Click(but));

        Move(TimeSpan.FromSeconds(115));
        Player.RunFrames(1);
        Assert.False(Player.Click(but));
        Move(TimeSpan.FromSeconds(6));
        Player.RunFrames(1);
        // The progress bar fills as seconds / 1800, compared to four decimals.
        Assert.Equal(WEBTimeManagerScript.CurrentOnLineTime / 1800f, online.Find("OnLineTimeProgresssBGImage/Progress").GetComponent<Image>().fillAmount, 4);
        Assert.True(Player.Click(but));
        Assert.Equal(GameManager.OnlineRewards[0], TakeCommon());
        Assert.Equal(1, OnLineTimeManagerScript.OnLineGetAwardCount);
        // Only the first reward shows as taken, and a second click is refused.
        Assert.Equal(new[] { true, false, false, false }, online.Find("List").GetComponentsInChildren<IDOnLineAwardScript>().Select(a => a.accomplish.activeSelf));
        Assert.False(Player.Click(but));
        Assert.True(Mark.activeSelf);   // the day's sign-in is still due
        Assert.Empty(Player.Exceptions);
    }
}
