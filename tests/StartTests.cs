/*
 * Drives the game from launch and checks what a player would see: log lines, home panel texts and
 * the console host's screen output. Each theory runs twice, once without and once with the
 * permission manager. Dispose resets the static Permission settings, so a slow, denying answer set
 * by one test does not carry into the next. The host test swaps the process console and an
 * environment variable for the run, and restores them in a finally block even if Main throws.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine.Android;
using UnityEngine.StandIn;
using Xunit;

public class StartTests : GameTest
{
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheThreeScenesLeadToTheHomeScreen(bool permissionMgr)
    {
        StartGame(permissionMgr: permissionMgr);

        Assert.Contains("[scene] load lOAD", Player.Logs);
        Assert.Contains("[scene] load main", Player.Logs);
        var home = Panel<HomeMainPlane>();
        Assert.True(home.gameObject.activeInHierarchy);
        Assert.Equal("第1关", home.levelGrade_text.text);
        Assert.Equal("还差4关可领取红包", home.hbTootip_text.text);
        Assert.Empty(Player.Exceptions);
    }

    /// <summary>
    /// Runs after every test in this class, before the base cleanup, and returns Permission to
    /// instant, granting answers.
    /// </summary>
    public override void Dispose()
    {
        Permission.AnswerSeconds = 0;
        Permission.Denies = false;
        base.Dispose();
    }

    // a user who takes 2 s over each permission dialog and denies it: each is asked, and the game goes on
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DeniedPermissionsAreAskedAndTheGameGoesOn(bool permissionMgr)
    {
        Permission.AnswerSeconds = 2;
        Permission.Denies = true;
        StartGame(permissionMgr: permissionMgr);

        // Distinct collapses repeated denial lines, so the count is the number of different
        // permissions refused, not how many times each one was asked.
        Assert.Equal(4, Player.Logs.Where(l => l.StartsWith("[permission] denied")).Distinct().Count());
        Assert.Empty(Player.Exceptions);
    }

    // typed input as a player gives it: the fruit board on the screen, PATH#N for the N-th of the task rows
    [Fact]
    public void HostShowsTheBoardAndReachesRepeatedRows()
    {
        var screen = new StringWriter();
        TextReader stdin = Console.In;
        TextWriter stdout = Console.Out;
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
        // Each newline-separated line is one command, read in order from the swapped-in standard
        // input.
        Console.SetIn(new StringReader("wait 5\nclick itemsParent/Child20\nclick itemsParent/Child21\nclick WXLoginPlane/login_but/login_but\nwait 5\nclick MenuPanel/task\nclick TaskGo(Clone)#7/getAward\nwait 3\n"));
        Console.SetOut(screen);
        try
        {
            Program.Main(new[] { "PlayCore" });
        }
        finally
        {
            Console.SetIn(stdin);
            Console.SetOut(stdout);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
        }
        // These asserts run only after the finally block has restored the console, so their
        // failure messages go to the real output.
        Assert.Contains("    16: 0 0 1 3 0 0 0 0\n", screen.ToString());
        Assert.Contains("TaskGo(Clone)#2/describe/describe: 今日看视频1次\n", screen.ToString());
        Assert.Contains("TaskGo(Clone)#2/toState/toState: 1/1\n", screen.ToString());
    }
}
