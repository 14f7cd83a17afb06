/*
 * Tests the withdraw panel against the fake server: balance display, ad requirements, unlocking of
 * amounts, the daily limit, sign-in gates and handler cleanup on reopen. Open starts the game and
 * logs in with the server clock moved back by the given days, so the account is registered that
 * long ago. It then resets the clock, sets the coin balance and opens the panel. Run clicks,
 * advances 3 s and waits until no requests are pending. Balances are coins shown as yuan at 10000
 * to 1, so 2900 shows as 0.29.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class WithdrawTests : GameTest
{
    // 微信登录（注册于 days 天前），有 hb 红包币，在主页点提现
    WithdrawPanel Open(int hb, int days = 0)
    {
        StartGame();
        // The clock is shifted only for the login; it returns to now before the balance is set.
        Server.ClockOffset = TimeSpan.FromDays(-days);
        Assert.True(Player.Click(Panel<WXLoginPlane>().login_but.gameObject));
        Assert.True(Player.RunUntil(() => Data.GameDataModel.Token != "" && Player.PendingRequests == 0, 10));
        Server.ClockOffset = TimeSpan.Zero;
        Data.HbMoney = hb;
        Assert.True(Player.Click(Panel<HomeMainPlane>().Withdrawbut.gameObject));
        Assert.True(Player.RunUntil(() => Player.PendingRequests == 0, 10));
        return Panel<WithdrawPanel>();
    }

    static void Run(GameObject go)
    {
        Assert.True(Player.Click(go));
        Player.Advance(3);
        Assert.True(Player.RunUntil(() => Player.PendingRequests == 0, 10));
    }

    // 点金额选项直到它选中（或被页面退回）
    static void Pick(WithdrawPanel p, int i)
    {
        // Without true, only active toggles are returned, in hierarchy order; i is the amount
        // option.
        var t = p.GetComponentsInChildren<Toggle>()[i];
        // An option that is already on is clicked off first, so the next click makes a fresh
        // selection that the page can accept or refuse.
        if (t.isOn)
        {
            Player.Click(t.gameObject);
        }
        Assert.True(Player.Click(t.gameObject));
    }

    static string Text(GameObject go, string path) => go.transform.Find(path).GetComponent<Text>().text;

    [Fact]
    public void TooLittleMoney()
    {
        var p = Open(2900);
        Assert.Equal("0.29", p.Hb_text.text);
        Run(p.extract.gameObject);
        Assert.Equal("当前余额不足！请继续游戏！", Tooltip.Last);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void NewUserNeedsAds()
    {
        var p = Open(3000);
        Run(p.extract.gameObject);
        Assert.True(p.payLose.activeSelf);
        // 3000 coins is 0.3 yuan; a new account must watch two videos first, and each look click
        // adds one to the count.
        Assert.Equal("0.3元提现需要至少2次观看视频", Text(p.payLose, "bg/targetNum"));
        Assert.Equal("当前观看<color=red>0</color>次", Text(p.payLose, "bg/currNum"));
        Run(p.payLose.transform.Find("bg/look").gameObject);
        Assert.Equal("当前观看<color=red>1</color>次", Text(p.payLose, "bg/currNum"));
        // No withdrawal reaches the server while the ad requirement is unmet.
        Assert.Empty(Server.Users[0].Withdrawals);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void PayOut()
    {
        var p = Open(5000);
        Data.GameDataModel.AdSunNum = 2;
        Run(p.extract.gameObject);
        // While the server refuses payouts, nothing is deducted and the withdraw count stays 0.
        Assert.Equal("打款未成功，请稍后再试", Tooltip.Last);
        Assert.Equal(5000, Data.HbMoney);
        Assert.Equal(0, Data.GameDataModel.WithdrawNum);
        Server.PayOutAllowed = true;
        Run(p.extract.gameObject);
        Assert.Equal("提现成功", Tooltip.Last);
        // 5000 minus 3000 for 0.3 yuan leaves 2000, shown as 0.2.
        Assert.Equal(2000, Data.HbMoney);
        Assert.Equal("0.2", p.Hb_text.text);
        Assert.Equal(1, Data.GameDataModel.WithdrawNum);
        Assert.Equal(30, Server.Users[0].Withdrawals.Single().Fee);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void PayOutUnlocksNextAmount()
    {
        var p = Open(10000);
        Pick(p, 1);
        // Option 1 stays locked until one 0.3 yuan withdrawal is made; after the payout its ticket
        // label reads 14, where option 0 read 8.
        Assert.Equal("提现1次0.3元后可解锁本金额", Tooltip.Last);
        Pick(p, 0);
        Assert.Equal("8", p.butTicket_text.text);
        Server.PayOutAllowed = true;
        Data.GameDataModel.AdSunNum = 2;
        Run(p.extract.gameObject);
        Pick(p, 1);
        Assert.Equal("14", p.butTicket_text.text);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void FourthOfADayRefused()
    {
        var p = Open(20000);
        Server.PayOutAllowed = true;
        for (int i = 0; i < 4; i++)
        {
            // The ad count is refilled before each round, so only the daily limit can stop the
            // fourth try: 20000 minus three times 3000 leaves 11000.
            Data.GameDataModel.AdSunNum = 8;
            Run(p.extract.gameObject);
        }
        Assert.Equal("系统繁忙！", Tooltip.Last);
        Assert.Equal(3, Data.GameDataModel.DayWithdrawNum);
        Assert.Equal(3, Server.Users[0].Withdrawals.Count);
        Assert.Equal(11000, Data.HbMoney);
        Assert.Empty(Player.Exceptions);
    }

    [Theory]
    [InlineData(50, "需要连续签到10天")]
    [InlineData(0, "当前系统繁忙")]
    public void FiveYuan(int days, string tip)
    {
        var p = Open(60000, days);
        Data.GameDataModel.AdSunNum = 2;
        Pick(p, 4);
        Assert.Equal("提现1次2元后可解锁本金额", Tooltip.Last);
        // Lowering this static requirement lets option 4 be selected without a prior 2 yuan
        // withdrawal.
        WithdrawWay.NewWithdrawWayConfigs[3].withdrawNum = 1;
        Pick(p, 4);
        Run(p.extract.gameObject);
        Assert.Equal(tip, Tooltip.Last);
        // The sign-in prompt shows only for the 50-day account, and neither case sends a
        // withdrawal.
        Assert.Equal(days > 45, p.signGo.activeSelf);
        Assert.Empty(Server.Users[0].Withdrawals);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void BackThenOpenAgain()
    {
        var p = Open(3000);
        // Counts the sign-in handlers before closing, so the test can show that reopening adds
        // none.
        int signHandlers = ContinuousSignIn.SignEvent.GetInvocationList().Length;
        Assert.True(Player.Click(p.back.gameObject));
        Player.Advance(1);
        // Unity's overloaded == makes a destroyed panel compare equal to null.
        Assert.True(p == null);
        Assert.True(Panel<HomeMainPlane>().gameObject.activeInHierarchy);
        Assert.True(Player.Click(Panel<HomeMainPlane>().Withdrawbut.gameObject));
        p = Panel<WithdrawPanel>();
        Assert.Equal("0.3", p.Hb_text.text);
        Pick(p, 0);
        Run(p.extract.gameObject);
        Run(p.payLose.transform.Find("bg/look").gameObject);
        Run(p.payLose.transform.Find("bg/look").gameObject);
        Assert.Equal("当前观看<color=red>2</color>次", Text(p.payLose, "bg/currNum"));
        Assert.Empty(Player.Exceptions);
        // After reopening, one ad-count handler remains, so the closed panel's handler was
        // removed.
        Assert.Single(UnityDoDesSingle<HttpTool>.Get.RefreshAdNumView.GetInvocationList());
        Assert.Equal(signHandlers, ContinuousSignIn.SignEvent.GetInvocationList().Length);
        Run(p.extract.gameObject);
        // Two watches now meet the requirement, but payouts are still off, so the balance stays
        // 3000.
        Assert.Equal("打款未成功，请稍后再试", Tooltip.Last);
        Assert.Equal(3000, Data.HbMoney);
    }

    [Fact]
    public void RedPacketTakesCoinsAndShowsBalance()
    {
        var p = Open(120000);
        Run(p.hongbao_but.gameObject);
        // The red packet takes 100000 of the 120000 coins, leaving 20000, shown as 2.
        Assert.Equal(20000, Data.HbMoney);
        Assert.Equal("2", p.Hb_text.text);
        Assert.Empty(Player.Exceptions);
    }
}
