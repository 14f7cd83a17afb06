// Part of the stand-in for the Unity engine: scenes (built by the driver's registered builders) and AsyncOperation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for Unity's scene loading: a queued load is carried out by Pump at the start of a
    /// later frame, which destroys root objects not kept with dontDestroyOnLoad and then calls the
    /// builder registered for that index, rather than reading a scene asset.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal float progressValue;
        public virtual bool isDone => done;
        public float progress => done ? 1f : progressValue;
        public bool allowSceneActivation { get; set; } = true;
        internal void Complete() { done = true; progressValue = 1f; }
    }

    internal static class Scenes
    {
        internal static readonly Dictionary<int, (string name, Action builder)> registered = new Dictionary<int, (string, Action)>();
        internal static readonly List<(int index, AsyncOperation op)> pending = new List<(int, AsyncOperation)>();
        internal static string activeName = "";
        internal static int activeIndex = -1;

        internal static void Clear()
        {
            registered.Clear();
            pending.Clear();
            activeName = "";
            activeIndex = -1;
        }

        internal static int IndexOf(string name) => registered.Where(r => r.Value.name == name).Select(r => r.Key).DefaultIfEmpty(-1).First();

        internal static AsyncOperation Queue(int index, string shown)
        {
            if (!registered.ContainsKey(index))
            {
                Debug.LogError($"Scene '{shown}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var op = new AsyncOperation();
            pending.Add((index, op));
            return op;
        }

        // At the start of a frame: loads whose activation is allowed happen, in order; the others stay at 0.9.
        internal static void Pump()
        {
            while (pending.Count > 0)
            {
                var (index, op) = pending[0];
                op.progressValue = 0.9f;
                if (!op.allowSceneActivation) return;
                pending.RemoveAt(0);
                Load(index);
                op.Complete();
            }
        }

        internal static void Load(int index)
        {
            var (name, builder) = registered[index];
            Debug.Log("[scene] load " + name);
            foreach (GameObject go in World.objects.Where(g => g.transform.parent == null && !g.dontDestroyOnLoad).ToList())
                Life.DestroyNow(go);
            activeName = name;
            activeIndex = index;
            try { builder?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Unity loads on the next frame.
        public static void LoadScene(int sceneBuildIndex) => Scenes.Queue(sceneBuildIndex, "#" + sceneBuildIndex);
        public static void LoadScene(string sceneName) => Scenes.Queue(Scenes.IndexOf(sceneName), sceneName);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Scenes.Queue(sceneBuildIndex, "#" + sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Scenes.Queue(Scenes.IndexOf(sceneName), sceneName);
    }
}
