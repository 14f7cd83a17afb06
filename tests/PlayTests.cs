/*
 * Drives the spot-the-difference mode and the link board through clicks on a freshly started game,
 * checking the ticks, sprites, daily cap, hints, guide and settlement. Level builds a level object
 * in code and makes it the core controller's only level before starting play. Board instead starts
 * the game with the link board on and reads its items. Won runs three seconds and checks the
 * grade, the settlement panel and the exception log, so tests call it only once every difference
 * or tile is cleared.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
    // 开到主页（start 为 false 时不重开），再换上一关 diffs 处不同：area 下 diffs 个 differentBut，各带孪生子物体
    Transform Level(int diffs = 2, bool start = true)
    {
        // With start false the running game is kept, so a second level replaces the first in the
        // same world; MoreDifferencesAfterFewerShowEveryTick depends on this.
        if (start)
            StartGame();
        var lv = new GameObject("lv", typeof(FindDifferentLevel));
        lv.GetComponent<FindDifferentLevel>().WinNum = diffs;
        var area = new GameObject("area").transform;
        area.SetParent(lv.transform);
        for (int i = 0; i < diffs; i++)
        {
            // Diff returns the transform it created, so the outer call adds a child under the
            // inner one: each difference is an area button with one twin button below it.
            Diff(Diff(area));
        }
        var core = FindDifferentCoreCtr.Ins;
        // The config's list is replaced by just this object before StartPlay, which puts the level
        // under the core; the returned area is looked up on the core's first child, not on lv.
        core.levlesDataConfig.Levels = new List<GameObject> { lv };
        core.StartPlay();
        // One frame lets the instantiated level run its start-up before any click.
        Player.RunFrames(1);
        return core.transform.GetChild(0).Find("area");
    }

    static Transform Diff(Transform parent)
    {
        var g = new GameObject("d", typeof(Image), typeof(Button), typeof(differentBut));
        g.transform.SetParent(parent);
        return g.transform;
    }

    static void Login()
    {
        // Login taps the WeChat login button, then waits up to 10 s for a token and for all
        // requests to finish.
        Assert.True(Player.Click(Panel<WXLoginPlane>().login_but.gameObject));
        Assert.True(Player.RunUntil(() => Data.GameDataModel.Token != "" && Player.PendingRequests == 0, 10));
    }

    static bool Found(Transform area, int i) => area.GetChild(i).GetComponent<differentBut>().istrue;

    /// <summary>
    /// Tick i is the i-th toggle under the Game object's winConditionTooltipParent, one per
    /// difference.
    /// </summary>
    static Toggle Tick(int i) => GameObject.Find("Game").transform.Find("winConditionTooltipParent").GetChild(i).GetComponent<Toggle>();

    void Won()
    {
        Player.Advance(3);
        // After one win from a fresh save the grade reads 2.
        Assert.Equal(2, Data.GameDataModel.LevelGrade);
        var s = Panel<SettlementPanel>();
        Assert.True(s.gameObject.activeSelf);
        Assert.True(s.putonglingqu.gameObject.activeSelf);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void TwoDifferencesWin()
    {
        var area = Level();
        // Clicking the area button ticks only the first toggle and puts the 圈中 sprite on its twin.
        Assert.True(Player.Click(area.GetChild(0).gameObject));
        Assert.True(Tick(0).isOn);
        Assert.False(Tick(1).isOn);
        Assert.Equal("圈中", area.GetChild(0).GetChild(0).GetComponent<Image>().sprite.name);
        // Tapping the twin of a pair already found must not tick the second toggle.
        Assert.True(Player.Click(area.GetChild(0).GetChild(0).gameObject));
        Assert.False(Tick(1).isOn);
        // Finding the second pair through its twin puts the sprite on the area button instead.
        Assert.True(Player.Click(area.GetChild(1).GetChild(0).gameObject));
        Assert.Equal("圈中", area.GetChild(1).GetComponent<Image>().sprite.name);
        Assert.True(Tick(1).isOn);
        Won();
        Assert.Equal(1, PlayerPrefs.GetInt("DayCustomsClearance"));
    }

    // 一处不同的关后接两处的关：两个勾都看得见
    [Fact]
    public void MoreDifferencesAfterFewerShowEveryTick()
    {
        Level(1);
        Level(2, false);
        Assert.True(Tick(0).gameObject.activeInHierarchy && Tick(1).gameObject.activeInHierarchy);
    }

    [Fact]
    public void DailyCap()
    {
        var area = Level();
        // At exactly MaxPassLevelNum the first find still counts; one more makes the next find
        // show the cap tooltip, leaving its mark and tick off.
        Data.GameDataModel.PassLevelNum = Data.MaxPassLevelNum;
        Assert.True(Player.Click(area.GetChild(0).gameObject));
        Assert.True(Found(area, 0));
        Data.GameDataModel.PassLevelNum++;
        Assert.True(Player.Click(area.GetChild(1).gameObject));
        Assert.Equal("已达到今日关卡上限！", Tooltip.Last);
        Assert.False(Found(area, 1));
        Assert.False(Tick(1).isOn);
    }

    [Fact]
    public void HintFreeThenAd()
    {
        var area = Level();
        Login();
        // One free hint is stored under this PlayerPrefs key; the first TpButton click spends it
        // and finds difference 0.
        PlayerPrefs.SetInt("提示次数", 1);
        var tp = Panel<MenuPanel>().TpButton;
        Assert.True(Player.Click(tp.gameObject));
        Assert.True(Found(area, 0));
        Assert.Equal(0, PlayerPrefs.GetInt("提示次数"));
        Assert.True(Player.Click(tp.gameObject));   // an ad: its hint comes once it is watched
        Assert.True(Player.Click(tp.gameObject));   // the ad still plays
        Assert.False(Found(area, 1));
        Won();
        Assert.True(Found(area, 1));
        // The server logs one verify for the user, matching the single ad that was watched.
        Assert.Single(Server.Users[0].Verifies);
    }

    [Fact]
    public void GuideOnFirstLevel()
    {
        // With three differences the guide shows step i alone until difference i is clicked; after
        // the last click the finished flag and GuideIndex 1 reach the server.
        var area = Level(3);
        Login();
        var guide = GameObject.Find("Guide").transform;
        for (int i = 0; i < 3; i++)
        {
            Assert.True(guide.GetChild(i).gameObject.activeSelf);
            Assert.Equal(1, guide.Cast<Transform>().Count(t => t.gameObject.activeSelf));
            Player.Click(area.GetChild(i).gameObject);
        }
        Assert.False(guide.GetChild(2).gameObject.activeSelf);
        Assert.True(Player.RunUntil(() => Player.PendingRequests == 0, 10));
        Assert.True(Data.GameDataModel.IsFinishGuide);
        Assert.Equal(1, (int)Server.Users[0].GameData["GuideIndex"]);
    }

    EntityItem[] Board()
    {
        // playCore true opens the link board, whose tiles are EntityItem objects under
        // itemsParent.
        StartGame(playCore: true);
        return PlayCore.Get.transform.Find("itemsParent").GetComponentsInChildren<EntityItem>();
    }

    [Fact]
    public void LinkBoardToWin()
    {
        var items = Board();
        // Twelve tiles start with a non-zero fruit; clicking these indices in this order clears
        // every one.
        Assert.Equal(12, items.Count(i => i.fruits != 0));
        foreach (int i in new[] { 20, 21, 19, 27, 28, 29, 18, 34, 35, 37, 26, 36 })
        {
            Assert.True(Player.Click(items[i].gameObject));
        }
        Assert.All(items, i => Assert.Equal(0, i.fruits));
        Won();
    }

    // 第1关：两个弯（三段）连得上，三个弯不行
    [Theory]
    [InlineData(18, 34, 1, true)]
    [InlineData(19, 37, 3, false)]
    public void LinkAtMostTwoBends(int a, int b, int fruit, bool linked)
    {
        var items = Board();
        Assert.Equal(fruit, items[a].fruits);
        Assert.Equal(fruit, items[b].fruits);
        Assert.True(Player.Click(items[a].gameObject));
        Assert.True(Player.Click(items[b].gameObject));
        // A linked pair drops both fruits to 0; a refused pair keeps them, and b's first child
        // stays active only then.
        Assert.Equal(linked ? 0 : fruit, items[a].fruits);
        Assert.Equal(linked ? 0 : fruit, items[b].fruits);
        Assert.Equal(!linked, items[b].transform.GetChild(0).gameObject.activeSelf);
        Assert.Empty(Player.Exceptions);
    }
}
