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
}
