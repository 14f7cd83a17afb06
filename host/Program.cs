// The start: runs the game on the stand-in engine, reads commands from standard input:
// click PATH, wait SECONDS, screen, quit; prints the screen at the end of its input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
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
        PrintScreen();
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
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name + Mark(t);
    }

    /// <summary> "#N" after a name that several shown siblings share (instantiated rows): t is the N-th of them. </summary>
    static string Mark(Transform t)
    {
        var same = t.parent.Cast<Transform>().Where(s => s.name == t.name && s.gameObject.activeInHierarchy).ToList();
        return same.Count > 1 ? "#" + (same.IndexOf(t) + 1) : "";
    }

    /// <summary> The path is the full path or its end, with or without the marks #N (without: the first of a name). </summary>
    static bool Matches(string full, string path)
    {
        return new[] { full, Regex.Replace(full, "#[0-9]+", "") }.Any(p => p == path || p.EndsWith("/" + path));
    }

    /// <summary> An active object by its full path, or by the end of its path (e.g. MainPlane/signBut); a name
    /// that several share takes #N for the N-th of them (e.g. TaskGo(Clone)#2/getAward), without it the first. </summary>
    static GameObject FindPath(string path)
    {
        return Player.RootObjects()
            .SelectMany(root => root.GetComponentsInChildren<Transform>())
            .Where(t => t.gameObject.activeInHierarchy)
            .Select(t => t.gameObject)
            .FirstOrDefault(g => Matches(PathOf(g.transform), path));
    }

    /// <summary> Each open panel and its texts. </summary>
    static void PrintScreen()
    {
        Console.WriteLine("===== screen (" + Player.ActiveSceneName + ") =====");
        foreach (BaseUI panel in Player.RootObjects().SelectMany(root => root.GetComponentsInChildren<BaseUI>()))
        {
            PrintTexts(panel.gameObject, "[" + PathOf(panel.transform) + "] " + panel.UIDescribe);
        }
        PrintBoard();
        PrintSceneObjects();
        // canvases the game instantiates at the root (the sign-in canvas), and the "!" of the home screen's entry to it
        foreach (GameObject canvas in Player.RootObjects().Where(r => r.GetComponents<Canvas>().Length > 0))
        {
            PrintTexts(canvas, "[" + canvas.name + "]");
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

    /// <summary> A heading, then the shown texts under root, each by its path below root. </summary>
    static void PrintTexts(GameObject root, string heading)
    {
        Console.WriteLine(heading);
        string rootPath = PathOf(root.transform);
        foreach (Text text in root.GetComponentsInChildren<Text>().Where(t => !string.IsNullOrEmpty(t.text)))
        {
            Console.WriteLine("    " + PathOf(text.transform).Substring(rootPath.Length + 1) + ": " + text.text);
        }
    }

    /// <summary> PlayCore's fruit board: each cell's fruit kind (0 an empty cell), row by row as the level data lays it out. </summary>
    static void PrintBoard()
    {
        if (PlayCore.Get == null)
        {
            return;
        }
        EntityItem[] cells = PlayCore.Get.transform.Find("itemsParent").GetComponentsInChildren<EntityItem>();
        int width = UnityDoDesSingle<LevelConfigs>.Get.GetLevel(1).fruitsTemp[0].Length;
        Console.WriteLine("board (a row: the K of its first cell, then each cell's fruit kind, 0 empty; cell K is " + PathOf(cells[0].transform.parent) + "/ChildK):");
        for (int k = 0; k < cells.Length; k += width)
        {
            Console.WriteLine("    " + k.ToString().PadLeft(2) + ": " + string.Join(" ", cells.Skip(k).Take(width).Select(c => c.fruits)));
        }
    }

    /// <summary> The scene's objects that the code finds by name: the guide's step shown, the continuous-click red packet
    /// and which of its page's two looks is shown (art only, no text). </summary>
    static void PrintSceneObjects()
    {
        GameObject guide = GameObject.Find("Guide");
        foreach (Transform step in guide == null ? new Transform[0] : guide.transform.Cast<Transform>().Where(s => s.gameObject.activeSelf))
        {
            Console.WriteLine("guide: step " + (step.GetSiblingIndex() + 1) + " of " + guide.transform.childCount + " (" + PathOf(step) + ")");
        }
        if (ContinuousClickHB.ins != null && ContinuousClickHB.ins.activeInHierarchy)
        {
            Console.WriteLine("red packet: click " + PathOf(ContinuousClickHB.ins.transform));
        }
        ContinuousClickPanel page = UnityEngine.Object.FindObjectOfType<ContinuousClickPanel>();
        if (page != null)
        {
            Console.WriteLine("red packet page: " + (page.maxGo.gameObject.activeSelf ? "maxGo (the full one)" : "defGo"));
        }
    }
}
