/*
 * Plays the reward flows after a seeded login: the settlement's multiplied and plain red packets,
 * the red packet after every fifth win, offline settlement, the cheats offer, and award panels
 * opened directly. Tap waits ATSDKManager.KuaishouDel plus 0.2 s before clicking, because panels
 * refuse taps for that long while the feed ad is the KUAISHOU platform's. Kuaishou() cycles native
 * feeds until that platform is next, so the delay is in force. Next and TakeHb check that money
 * moves only on the confirming tap and return the amount paid.
 */
using System.Collections.Generic;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class RewardTests : GameTest
{
    static AdManager Ad => UnityDoDesSingle<AdManager>.Get;

    /// <summary>
    /// True only when the panel exists and is active, so a panel never opened reads as hidden.
    /// </summary>
    static bool Shown<T>() where T : BaseUI => Panel<T>() != null && Panel<T>().gameObject.activeSelf;

    // waits out a 快手 feed's click delay, then taps
    static void Tap(Button b)
    {
        // The extra 0.2 s puts the click past the delay, not on its edge.
        Player.Advance(ATSDKManager.KuaishouDel + 0.2f);
        Assert.True(Player.Click(b.gameObject));
    }

    void Login()
    {
        // A fixed seed makes the ad rotation and red-packet rolls repeat from run to run.
        Player.Seed(3);
        StartGame();
        Player.Click(Panel<WXLoginPlane>().login_but.gameObject);
        Assert.True(Player.RunUntil(() => Player.PendingRequests == 0, 10));
        // Two seconds let the panels that follow login open before the test reads them.
        Player.Advance(2);
    }

    // shows feeds until the next one is 快手's
    static void Kuaishou()
    {
        // At most 50 feeds are shown; if the platform never comes up, the assert below fails
        // instead of looping forever.
        for (int i = 0; i < 50 && Ad.GetFeePlatform() != AdPlatform.KUAISHOU; i++)
        {
            UnityDoDesSingle<ATSDKManager>.Get.nativeScenes.showNative(out _, 0);
            Player.RunFrames(2);
        }
        Assert.Equal(AdPlatform.KUAISHOU, Ad.GetFeePlatform());
    }

    static SettlementPanel Settled()
    {
        Assert.True(Player.RunUntil(() => Shown<SettlementPanel>(), 10));
        return Panel<SettlementPanel>();
    }

    static SettlementPanel Win()
    {
        // GoWin ends the level at once, skipping play.
        FindDifferentCoreCtr.Ins.GoWin();
        return Settled();
    }

    // takes the settlement's plain red packet and confirms it: returns what was paid
    static int Next()
    {
        int hb = Data.HbMoney;
        // The plain take closes the settlement back to the home screen but pays nothing yet.
        Tap(Panel<SettlementPanel>().putonglingqu);   // runs next's onClick; next starts hidden
        Assert.True(Shown<HomeMainPlane>() && !Shown<SettlementPanel>());
        Assert.Equal(hb, Data.HbMoney);
        // Only the AwardPanel's getAward pays, so the return value is what that confirm added.
        Tap(Panel<AwardPanel>().getAward);
        return Data.HbMoney - hb;
    }

    static int TakeHb()
    {
        int hb = Data.HbMoney;
        var h = Panel<HbAwardPanel>();
        Tap(h.get_button);
        Assert.False(h.gameObject.activeSelf);
        // The amount paid must equal the number shown in hb_text.
        Assert.Equal(hb + int.Parse(h.hb_text.text), Data.HbMoney);
        return Data.HbMoney - hb;
    }

    [Fact]
    public void ThreeThroughAdPaysMultipleOnConfirm()
    {
        Login();
        int hb0 = Data.HbMoney;
        Kuaishou();
        var s = Win();
        // k is today's multiplier, n the count of multiplied takes left, and hb the base reward
        // the settlement shows.
        int k = Data.GetAwardMultiplicity(out int n, false), hb = int.Parse(s.rewardNum_text.text);
        Assert.Equal($"今日剩余{n}次", s.AwardMultiplicity_text.text);
        // After a first win four levels remain before the red packet.
        Assert.Equal("还差4关可领取红包", s.tootipt_text.text);
        Assert.Equal($"当前余额：{hb0}红包币≈{Tool.ConvertRMB(hb0)}元", s.tishiqian_text.text);

        // This click comes before the KUAISHOU delay has passed: only the frequency tip is logged
        // and no ad is counted.
        Assert.True(Player.Click(s.three.gameObject));
        Assert.Contains("[tip] 当前操作过于频繁，请稍后后再试。", Player.Logs);
        Assert.Equal(0, Data.GameDataModel.DayLookAdSumNum);
        // After the delay the ad plays and the AwardPanel offers hb × k; the multiplied-ad count
        // becomes 1, and money stays put until getAward.
        Tap(s.three);
        Assert.True(Player.RunUntil(() => Shown<AwardPanel>(), 5));
        Assert.True(Shown<HomeMainPlane>() && !Shown<SettlementPanel>());
        Assert.Equal((hb * k).ToString(), Panel<AwardPanel>().awardNum_text.text);
        Assert.Equal(1, Data.GameDataModel.DayLookMultiplicityAdSumNum);
        Assert.Equal(hb0, Data.HbMoney);

        Tap(Panel<AwardPanel>().getAward);
        Assert.Equal(hb0 + hb * k, Data.HbMoney);
        // level 2 is even: 天降红包
        Assert.InRange(TakeHb(), 5, 10);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void FifthWinAfterFullScreenAdOpensRedPacket()
    {
        Login();
        // A new account gets a red packet worth 150 to 170 on its first login.
        Assert.True(Shown<OpenHbPanel>());   // a new user's red packet
        Tap(Panel<OpenHbPanel>().open_button);
        Assert.InRange(TakeHb(), 150, 170);

        for (int level = 1; level <= 5; level++)
        {
            FindDifferentCoreCtr.Ins.GoWin();
            // The wait ends at the settlement or at the full-screen ad log, so on the fifth win
            // the panel can still be seen hidden while the ad plays.
            Assert.True(Player.RunUntil(() => Shown<SettlementPanel>() || Player.Logs.Contains("[TopOn 全屏视频] 展示广告"), 10));
            Assert.Equal(level == 5, !Shown<SettlementPanel>());
            var s = Settled();
            Assert.Equal(level == 5 ? "通过本关可领取红包" : $"还差{5 - level}关可领取红包", s.tootipt_text.text);
            Assert.Equal(int.Parse(s.rewardNum_text.text), Next());
            // Only the fifth plain take opens the red packet; odd-numbered wins here also bring a
            // 5 to 10 HbAwardPanel.
            Assert.Equal(level == 5, Shown<OpenHbPanel>());
            Assert.Equal(level % 2 == 1, Shown<HbAwardPanel>());
            if (level % 2 == 1)
                Assert.InRange(TakeHb(), 5, 10);
        }
        Tap(Panel<OpenHbPanel>().open_button);
        Assert.InRange(TakeHb(), 150, 170);
        Assert.Empty(Player.Exceptions);
    }

    // a win with no red packet (offline) after one with it: next2 goes on to one new level
    [Fact]
    public void NoRedPacketSettlementAfterRedPacketGoesOnOnce()
    {
        Login();
        Win();
        Next();
        TakeHb();
        // IsHaveWifi is static and shared by every test, so the finally below must restore it.
        GameManager.IsHaveWifi = false;
        try
        {
            // With no connection, Win shows the settlement without a red packet, whose next2
            // button moves on.
            Tap(Win().next2);
            Player.RunFrames(1);
            // One child under the core means exactly one new level was instantiated, not two.
            Assert.Equal(1, FindDifferentCoreCtr.Ins.transform.childCount);
        }
        finally
        {
            GameManager.IsHaveWifi = true;
        }
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void CheatsOfferedAt7AndEverySixthWinSettingPaysOnce()
    {
        Login();
        // Five extra grades place the offers at grades 7 and 13 across the next seven wins.
        Data.AddLevelGrade(5);
        var offered = new List<int>();
        for (int i = 0; i < 7; i++)
        {
            Win();
            Next();
            if (Shown<CheatsPanel>())
            {
                offered.Add(Data.GameDataModel.LevelGrade);
                Assert.Equal("未设置广告权限！", Panel<CheatsPanel>().tishi.text);
                // The last offer stays open for the settings step below.
                if (i < 6)
                    Tap(Panel<CheatsPanel>().back);
            }
        }
        Assert.Equal(new[] { 7, 13 }, offered);

        // shezhi calls the Android app-settings intent and saves IsGoSetting to the player file.
        Tap(Panel<CheatsPanel>().shezhi);
        Assert.Contains("[android] com.solrezo.install.Tool.goAppDetailSettingIntent", Player.Logs);
        Assert.True(JsonTool.Read<GamePlayerDataModel>().IsGoSetting);
        Assert.False(Shown<CheatsPanel>());

        // the user sets the permission in the system settings and comes back
        Player.AndroidAnswers["com.solrezo.install.Tool.lacksPermission"] = true;
        // Pausing and resuming twice: the first return pays HBCheatsAward and waits for a confirm;
        // the second pays nothing.
        for (int back = 0; back < 2; back++)
        {
            int hb = Data.HbMoney;
            Player.SetApplicationPause(true);
            Player.SetApplicationPause(false);
            Player.RunFrames(2);
            Assert.Equal(hb + (back == 0 ? GameManager.HBCheatsAward : 0), Data.HbMoney);
            if (back == 0)
                Tap(Panel<AwardPanel>().getAward);
        }
        Assert.True(JsonTool.Read<GamePlayerDataModel>().IsGetSettingAward);
        // Once the award is taken, the home screen's mijiBut stays hidden.
        Assert.False(Panel<HomeMainPlane>().mijiBut.gameObject.activeSelf);
        Assert.Empty(Player.Exceptions);
    }

    [Theory]
    [InlineData(false, 1)]
    [InlineData(true, 2)]
    public void CommonPaysOnceAfterKuaishouDelay(bool ad, int times)
    {
        Login();
        Kuaishou();
        int hb = Data.HbMoney, got = 0;
        // A 100 award whose callback adds what it pays to got; getAward, the ad choice, pays twice
        // that, and minGetAward pays it once.
        UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData { hbMoney = 100, GetAction = x => got += x });
        var a = Panel<AwardPanel>();
        var b = ad ? a.getAward : a.minGetAward;
        // This tap is still inside the KUAISHOU delay: the frequency tip is logged and the panel
        // stays open.
        Assert.True(Player.Click(b.gameObject));
        Assert.Contains("[tip] 当前操作过于频繁， 请稍后后再试。", Player.Logs);
        Assert.True(a.gameObject.activeSelf);
        Tap(b);
        Assert.False(a.gameObject.activeSelf);
        Assert.True(Player.RunUntil(() => got > 0, 5));
        Player.Advance(2);
        // The panel is closed, so the click fails and no second payment follows.
        Assert.False(Player.Click(b.gameObject));
        Assert.Equal(hb + 100 * times, Data.HbMoney);
        Assert.Equal(100 * times, got);
        Assert.Empty(Player.Exceptions);
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(1, 3)]
    [InlineData(2, 0)]
    public void HbAwardGetMultipleOrNothing(int button, int times)
    {
        Login();
        int hb = Data.HbMoney, closed = 0;
        // A 50 award with multiple 3: get_button pays 50, duobei_button pays 150 and counts one ad
        // view, and fangqiGet_button pays nothing.
        UnityDoDesSingle<UIManager>.Get.OpenUI<HbAwardPanel>(new HbAwardPanelData { hbNum = 50, multiple = 3, GetAction = () => closed++ });
        var h = Panel<HbAwardPanel>();
        var b = new[] { h.get_button, h.duobei_button, h.fangqiGet_button }[button];
        Assert.False(h.fangqiGet_button.gameObject.activeSelf);
        Tap(b);
        // Each choice runs GetAction exactly once before the panel closes.
        Assert.True(Player.RunUntil(() => closed == 1, 5));
        Assert.False(h.gameObject.activeSelf);
        Assert.Equal(hb + 50 * times, Data.HbMoney);
        Assert.Equal(button == 1 ? 1 : 0, Data.GameDataModel.DayLookAdSumNum);
        Assert.Empty(Player.Exceptions);
    }
}
