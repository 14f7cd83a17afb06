// Part of the stand-in for the Unity engine: the driver that plays Unity's part for the host and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.StandIn
{
    public static class Player
    {
        // Simulated seconds per frame; Time.deltaTime follows it.
        public static float FrameTime { get; set; } = 0.1f;
        // No log lines on the console (they are still kept in Logs).
        public static bool Quiet { get; set; }
        public static readonly List<string> Logs = new List<string>();
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static Action<LogType, string> LogMessage { get; set; }
        // Told the simulated seconds of each frame before it runs (the host moves its server's clock with it).
        public static Action<float> TimeMoved { get; set; }

        public static string ActiveSceneName => Scenes.activeName;
        // What the device answers to an Android call "class.member" instead of the default (e.g. a setting the user made there).
        public static readonly Dictionary<string, object> AndroidAnswers = new Dictionary<string, object>();
        // Web requests out, or answered but not yet handed to the game (that happens at the start of the next frame).
        public static int PendingRequests => Http.pending + World.mainThread.Count;

        // A fresh world: no objects, no scenes, time 0, defaults back, PlayerPrefs read from the (new) data folder.
        public static void Reset(string persistentDataPath = null)
        {
            World.Clear();
            Scenes.Clear();
            Resources.Clear();
            Android.Permission.Reset();
            AndroidAnswers.Clear();
            Time.Reset();
            Http.generation++;
            Logs.Clear();
            Exceptions.Clear();
            Application.dataPath = persistentDataPath;
            Application.version = "1.0.0";
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.targetFrameRate = -1;
            PlayerPrefs.Reload();
        }

        public static void Seed(int seed) => Random.InitState(seed);

        public static void RegisterScene(int index, string name, Action builder) => Scenes.registered[index] = (name, builder);
        // A prefab no file holds: the builder lays out its blank asset when Resources.Load first asks for the path.
        public static void RegisterPrefab(string path, Action<GameObject> builder) => Resources.prefabs[path] = builder;

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        public static void Advance(float seconds)
        {
            float end = Time.time + seconds - FrameTime / 2;
            while (Time.time < end) Frame();
        }

        // Runs frames until cond holds (true) or maxSimulatedSeconds pass (false).
        public static bool RunUntil(Func<bool> cond, float maxSimulatedSeconds)
        {
            float end = Time.time + maxSimulatedSeconds;
            while (!cond())
            {
                if (Time.time >= end) return false;
                Frame();
            }
            return true;
        }

        // While a web request is out, a frame waits a little real time for its answer (never long).
        static void Frame()
        {
            if (Http.pending > 0) Http.arrived.Wait(20);
            while (Http.arrived.CurrentCount > 0) Http.arrived.Wait(0);
            TimeMoved?.Invoke(FrameTime);
            Life.Frame(FrameTime);
        }

        // What the EventSystem does on a tap on go: the click goes to the first object from go upwards with a click
        // handler; if there is none, go is a container and the tap lands on the front-most handler inside it.
        // Under a canvas, only one that carries a GraphicRaycaster passes taps on to its objects.
        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            Canvas canvas = go.GetComponentInParent<Canvas>();
            if (canvas != null && canvas.gameObject.Existing(typeof(UI.GraphicRaycaster)) == null) return false;
            for (Transform t = go.transform; t != null; t = t.parent)
                if (Handle(t.gameObject)) return true;
            return GameObject.Walk(go, false).Skip(1).Reverse().Any(Handle);
        }

        static bool Handle(GameObject go)
        {
            var handlers = go.components.OfType<IPointerClickHandler>().Where(h => !(h is Behaviour b) || b.enabled).ToList();
            var data = new PointerEventData(EventSystem.current) { pointerPress = go };
            foreach (IPointerClickHandler h in handlers)
            {
                try { h.OnPointerClick(data); }
                catch (Exception e) { Debug.LogException(e); }   // the EventSystem logs a handler's exception and goes on
            }
            return handlers.Count > 0;
        }

        // OnApplicationFocus / OnApplicationPause to every live script, as when the app goes to the background and back.
        public static void SetApplicationPause(bool paused)
        {
            foreach (string message in paused ? new[] { "OnApplicationFocus", "OnApplicationPause" } : new[] { "OnApplicationPause", "OnApplicationFocus" })
                SendToLiveScripts(message, message == "OnApplicationPause" ? paused : !paused);
        }

        // The application ends as Unity ends it: it goes to the background, then OnApplicationQuit to every live script.
        public static void Quit()
        {
            SetApplicationPause(true);
            SendToLiveScripts("OnApplicationQuit");
        }

        static void SendToLiveScripts(string message, params object[] args)
        {
            foreach (MonoBehaviour b in World.behaviours.ToList())
                if (!b.destroyed && b.gameObject.Live) Life.Send(b, message, args);
        }

        // The scene's root objects (those kept by DontDestroyOnLoad included), in creation order.
        public static GameObject[] RootObjects() => World.objects.Where(g => !g.destroyed && g.transform.parent == null).ToArray();
    }
}
