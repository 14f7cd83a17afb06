/*
 * Checks how the game reacts to the test server: login data, remote config, forced-update
 * versions, pay-out answers, an unreachable server, and accounts kept in a file across a restart.
 * Tests set Server state before StartGame to have it read at start-up, or change it later to
 * affect the game's next requests. Login fixes the OpenId to u1 so that it matches a user added
 * beforehand, then waits for a token and for requests to drain.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class ServerTests : GameTest
{
    void Login()
    {
        // The login sends this OpenId, so the server finds the prepared user instead of creating
        // one.
        PlayerPrefs.SetString("WXLoginManager.OpenId", "u1");
        Assert.True(Player.Click(Panel<WXLoginPlane>().login_but.gameObject));
        Assert.True(Player.RunUntil(() => Data.GameDataModel.Token != "" && Player.PendingRequests == 0, 10));
        Player.Advance(1);
    }

    [Theory]
    [InlineData(0, "", false)]
    [InlineData(500, "12", true)]
    [InlineData(500, "", false)]
    public void LoginFillsTokenNameOldUserAndUploads(int held, string level, bool old)
    {
        StartGame();
        // A creation time three days before the server's now gives createDay 3.
        var u = new GameServer.StandInServer.User { OpenId = "u1", NickName = "老王", CreateTime = Server.Now.AddDays(-3) };
        // The server's Diamond becomes HbMoney; a non-empty Level marks an old user, and only a
        // new user gets the red packet panel.
        u.GameData["Diamond"] = held;
        u.GameData["Level"] = level;
        Server.Users.Add(u);

        Login();

        Assert.Equal(u.Token, Data.GameDataModel.Token);
        Assert.Contains(u.Token, File.ReadAllText(Path.Combine(DataPath, "GamePlayerDataModel.json")));
        Assert.Equal("老王", Data.GameDataModel.WxName);
        Assert.Equal(old, Data.GameDataModel.IsOldUser);
        Assert.Equal(3, GameManager.createDay);
        Assert.Equal(held, Data.HbMoney);
        Assert.Equal(held.ToString(), Panel<HomeMainPlane>().hbMoney_text.text);
        // After login the game has uploaded Level "1" while leaving Diamond as it was.
        Assert.Equal("1", (string)u.GameData["Level"]);
        Assert.Equal(held, (int)u.GameData["Diamond"]);
        Assert.Equal(64, Data.WxIcon.width);
        Assert.False(Panel<WXLoginPlane>().gameObject.activeSelf);
        Assert.Equal(!old, Panel<OpenHbPanel>()?.gameObject.activeSelf == true);
        Assert.Empty(Player.Exceptions);
    }

    [Theory]
    [InlineData("0:0.5,0.3", 0.5f)]
    [InlineData("bad", 1f)]
    public void ConfigSetsAdOrderCoinFactorsAndAdup(string zu, float factor)
    {
        // A ksRank of 9 puts KsNumber first in the private priority array, which is read through
        // reflection; ksNum sets its target.
        Server.Config["ksRank"] = 9;
        Server.Config["ksNum"] = 6;
        // "0:0.5,0.3" gives a coin factor of 0.5; an unparseable value falls back to 1.
        Server.Config["coinFactorsZu"] = zu;
        Server.Config["AdupConfig"] = "100-0.7-5-5";

        StartGame();

        var order = (Number[])typeof(AdManager).GetField("priority", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AdManager.Get);
        Assert.Equal(new[] { "KsNumber", "CsjNumber", "YlhNumber" }, order.Take(3).Select(n => n.ToString()));
        Assert.Equal(6, AdManager.Get.KsNumber.targetNum);
        Assert.Equal(factor, GameManager.GetCoinFactor());
        // With this AdupConfig the ad delay lands between 5 and 5.1 seconds.
        Assert.InRange(Adup.GetDelayedTime(), 5f, 5.1f);
        Assert.Empty(Player.Exceptions);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void NeedVersionsNamingThisVersionOpensUpdatePanel(bool named)
    {
        // Versions are joined with underscores; the update panel opens only if Application.version
        // is among them.
        Server.NeedVersions = "0.1_" + (named ? Application.version : "0.2");

        StartGame();

        var p = Panel<UpdatePanel>();
        Assert.Equal(named, p != null && p.gameObject.activeSelf);
        if (named)
        {
            // The download address is built from the server's own port.
            Assert.Equal($"http://127.0.0.1:{Server.Port}/download/zcwzq.apk", CoerceUpdate.DownLoadApkUrl);
            Assert.True(Player.Click(p.update_but.gameObject));
            Assert.Contains(Player.Logs, l => l.Contains("DownLoadApk"));
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PayOutRefusedUnlessTheTestAllowsIt(bool allowed)
    {
        StartGame();
        Login();
        Server.PayOutAllowed = allowed;
        // WXPay asks for 30 and its callback removes 100 for each unit, so an allowed pay-out
        // leaves 2000 and records 30 in totalMoney.
        Data.HbMoney = 5000;

        HttpTool.Get.WXPay(30, fee => Data.HbMoney -= fee * 100);
        Player.RunUntil(() => Player.PendingRequests == 0, 5);
        HttpTool.Get.WXQuery();
        Player.RunUntil(() => Player.PendingRequests == 0, 5);

        Assert.Equal(allowed ? 2000 : 5000, Data.HbMoney);
        Assert.Equal(allowed ? 30 : 0, Data.GameDataModel.totalMoney);
        if (!allowed)
        {
            // A refused pay-out leaves money and total unchanged and shows this tooltip.
            Assert.Equal("打款未成功，请稍后再试", Tooltip.Last);
        }
    }

    [Fact]
    public void ServerDownLeavesTheGameAsItWas()
    {
        StartGame();
        // The target is read from the config taken at start-up, before the server goes down.
        int ksTarget = AdManager.Get.KsNumber.targetNum;
        Server.Stop();
        Player.Logs.Clear();

        Assert.True(Player.Click(Panel<WXLoginPlane>().login_but.gameObject));
        Player.Advance(1);
        Assert.Contains("error receiving.", Player.Logs);
        // Another 61 s give any remaining work time to end before the state is checked.
        Player.Advance(61);

        Assert.Equal("", Data.GameDataModel.Token);
        Assert.True(Panel<WXLoginPlane>().gameObject.activeSelf);
        Assert.Equal(ksTarget, AdManager.Get.KsNumber.targetNum);
        // Token, login panel, ad target and balance all stay as they were before the failed login.
        Assert.Equal("0", Panel<HomeMainPlane>().hbMoney_text.text);
        Assert.Empty(Player.Exceptions);
    }

    // 服务器的账号记在文件里：服务器重新开过，同一存档的玩家仍是登录状态，请求不被拒
    [Fact]
    public void AccountsFileKeepsThePlayerLoggedInAfterAServerRestart()
    {
        // The file is set before the first start, so the login's account is written there.
        Server.AccountsFile = Path.Combine(DataPath, "server.json");
        StartGame();
        Login();
        Server.Stop();
        // A second server reads the same file on the same port, and the game restarts on the same
        // save.
        using var next = new GameServer.StandInServer { AccountsFile = Server.AccountsFile };
        next.Start(Server.Port);

        StartGame();
        Player.Advance(16);

        // The account read back has the player's token and its original creation time, and no
        // request fails.
        Assert.Equal(Data.GameDataModel.Token, next.Users.Single().Token);
        Assert.Equal(Server.Users[0].CreateTime, next.Users[0].CreateTime);
        Assert.DoesNotContain("error receiving.", Player.Logs);
        Assert.Empty(Player.Exceptions);
    }
}
