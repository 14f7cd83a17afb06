// The start: runs the game on the stand-in engine, reads commands from standard input:
// click PATH, wait SECONDS, screen, quit; prints the screen at the end of its input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("zh-CN");
        Console.OutputEncoding = Encoding.UTF8;
        bool verbose = args.Contains("--verbose");
        var server = StartServerIfNone();

        Player.Quiet = true;
        Player.LogMessage = (type, text) =>
        {
            if (verbose || text.StartsWith("[") || type == LogType.Exception)
            {
                Console.WriteLine(text);
            }
        };
        string dataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
        HostScenes.Start(string.IsNullOrEmpty(dataPath) ? null : dataPath, args.Contains("PlayCore"), args.Contains("AndroidPermissionMgr"));
        Player.Advance(1);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "quit")
            {
                break;
            }
            if (line.StartsWith("wait "))
            {
                Player.Advance(float.Parse(line.Substring(5), CultureInfo.InvariantCulture));
            }
            else if (line.StartsWith("click "))
            {
                GameObject go = FindPath(line.Substring(6).Trim());
                Console.WriteLine(Player.Click(go) ? "> clicked " + line.Substring(6) : "> nothing to click at " + line.Substring(6));
                Player.Advance(0.5f);
            }
            else if (line == "screen")
            {
                PrintScreen();
            }
            else if (line.Length > 0)
            {
                Console.WriteLine("> commands: click PATH, wait SECONDS, screen, quit");
            }
        }
        Player.Quit();
        if (line == null)
        {
            PrintScreen();
        }
        server?.Stop();
        return 0;
    }

    /// <summary> The stand-in server on GAME_SERVER's port, unless one already answers there; its clock moves with the frames, its accounts are kept beside the save folder. </summary>
    static GameServer.StandInServer StartServerIfNone()
    {
        int port = GameServer.StandInServer.PortFromEnvironment();
        try
        {
            using (new TcpClient("127.0.0.1", port))
            {
                return null;
            }
        }
        catch (SocketException)
        {
            var server = new GameServer.StandInServer { AccountsFile = Application.persistentDataPath + ".server.json" };
            server.StartClockFromEnvironment();
            server.Start(port);
            Player.TimeMoved = seconds => server.ClockOffset += TimeSpan.FromSeconds(seconds);
            return server;
        }
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    /// <summary> An active object by its full path, or by the end of its path (e.g. MainPlane/signBut). </summary>
    static GameObject FindPath(string path)
    {
        return Player.RootObjects()
            .SelectMany(root => root.GetComponentsInChildren<Transform>())
            .Where(t => t.gameObject.activeInHierarchy)
            .Select(t => t.gameObject)
            .FirstOrDefault(g => PathOf(g.transform) == path || PathOf(g.transform).EndsWith("/" + path));
    }

    /// <summary> Each open panel and its texts. </summary>
    static void PrintScreen()
    {
        Console.WriteLine("===== screen (" + Player.ActiveSceneName + ") =====");
        foreach (BaseUI panel in Player.RootObjects().SelectMany(root => root.GetComponentsInChildren<BaseUI>()))
        {
            Console.WriteLine("[" + PathOf(panel.transform) + "] " + panel.UIDescribe);
            foreach (Text text in panel.GetComponentsInChildren<Text>())
            {
                if (!string.IsNullOrEmpty(text.text))
                {
                    Console.WriteLine("    " + PathOf(text.transform).Substring(PathOf(panel.transform).Length + 1) + ": " + text.text);
                }
            }
        }
        // canvases the game instantiates at the root (the sign-in canvas), and the "!" of the home screen's entry to it
        foreach (GameObject canvas in Player.RootObjects().Where(r => r.GetComponents<Canvas>().Length > 0))
        {
            Console.WriteLine("[" + canvas.name + "]");
            foreach (Text text in canvas.GetComponentsInChildren<Text>().Where(t => !string.IsNullOrEmpty(t.text)))
            {
                Console.WriteLine("    " + PathOf(text.transform).Substring(canvas.name.Length + 1) + ": " + text.text);
            }
        }
        SinginTanhaoShwo entry = UnityEngine.Object.FindObjectOfType<SinginTanhaoShwo>();
        if (entry != null && entry.tanhao.activeSelf)
        {
            Console.WriteLine("! " + PathOf(entry.transform));
        }
        if (Tooltip.Last != null)
        {
            Console.WriteLine("tip: " + Tooltip.Last);
        }
    }
}
