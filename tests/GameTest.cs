using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine.StandIn;
using Xunit;

// The engine stand-in is one world per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary> Each test: a fresh world, its own data folder and its own stand-in server. </summary>
public abstract class GameTest : IDisposable
{
    protected readonly GameServer.StandInServer Server = new GameServer.StandInServer();
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "zhaocha-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Server.Start(port);
        // GAME_SERVER carries this test's server address, so each test talks only to its own
        // server.
        Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
        Player.Quiet = true;
        Player.LogMessage = null;
        Player.Reset(DataPath);
    }

    /// <summary> Starts the game from scene 0, as the host does, and runs until the home screen is up. </summary>
    protected void StartGame(bool playCore = false, bool permissionMgr = false)
    {
        HostScenes.Start(DataPath, playCore, permissionMgr);
        // The home screen counts as up only once scene "main" is active and no request is still
        // pending.
        Assert.True(Player.RunUntil(() => Player.ActiveSceneName == "main" && Player.PendingRequests == 0, 30));
        Player.Advance(1);
    }

    protected static T Panel<T>() where T : BaseUI
    {
        return UnityDoDesSingle<UIManager>.Get.GetPanel<T>();
    }

    protected static GameDataManager Data => UnityDoDesSingle<GameDataManager>.Get;

    public virtual void Dispose()
    {
        Player.Reset(DataPath);
        Server.Stop();
        // An IOException leaves the folder behind instead of failing the test.
        try
        {
            Directory.Delete(DataPath, true);
        }
        catch (IOException)
        {
        }
    }
}
