// Part of the stand-in for the Unity engine: Application, Time, Screen, Debug, Camera.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        internal static string dataPath;

        internal static string DefaultDataPath =>
            Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") is string p && p != ""
                ? p : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".zhaocha");

        /// <summary>
        /// The folder comes from UNITY_PERSISTENT_DATA_PATH or a .zhaocha folder in the user
        /// profile, and is created on every read, unlike Unity, which gives its own per-application
        /// folder.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                dataPath ??= DefaultDataPath;
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
        }

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string productName => "找茬我最强";
        public static string version { get; internal set; } = "1.0.0";
        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// In this stub, focus is lost only while a permission dialog is open, whereas Unity
        /// reports the real window focus.
        /// </summary>
        public static bool isFocused => !Android.Permission.DialogOpen;
    }

    public static class SystemInfo
    {
        // One id per device; this stand-in's device is its data folder, so the id is made once and kept there.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "device_id");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file).Trim();
            }
        }
    }

    public static class Time
    {
        static double now;   // summed in double so that many small frames don't drift
        public static float time => (float)now;
        public static float deltaTime { get; private set; }

        internal static void Tick(float dt)
        {
            deltaTime = dt;
            now += dt;
        }

        internal static void Reset()
        {
            now = 0;
            deltaTime = 0f;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The height is fixed at 1920 here, unlike Unity, which reports the real screen height.
        /// </summary>
        public static int height => 1920;
    }

    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in World.objects)
                    if (go.Live && go.tag == "MainCamera" && go.Existing(typeof(Camera)) is Camera c && c.enabled) return c;
                return null;
            }
        }

        // A flat 2D camera: screen and world coordinates coincide.
        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
    }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);

        public static void LogException(Exception e)
        {
            StandIn.Player.Exceptions.Add(e);
            Write(LogType.Exception, e);
        }

        static void Write(LogType type, object message)
        {
            string text = (type == LogType.Log ? "" : type + ": ") + (message ?? "Null");
            StandIn.Player.Logs.Add(text);
            StandIn.Player.LogMessage?.Invoke(type, text);
            if (StandIn.Player.Quiet) return;
            if (type == LogType.Log) Console.WriteLine(text);
            else Console.Error.WriteLine(text);
        }
    }
}
