// Part of the stand-in for the Unity engine: the world's state and the life cycle (Awake, OnEnable, Start, Update, OnDisable, OnDestroy).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the simulated world in static lists and drives Unity's life cycle by reflection.
    /// Life.Frame advances one frame in this order: queued main-thread actions, scene loads, Start,
    /// Update, coroutines, LateUpdate, end-of-frame coroutines, then due destroys. Unlike Unity, no
    /// FixedUpdate is ever sent.
    /// </summary>
    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
        internal static readonly ConcurrentQueue<Action> mainThread = new ConcurrentQueue<Action>();
        internal static int frame;
        internal static bool inEndOfFrame;

        internal static void Register(GameObject go)
        {
            if (objects.Contains(go)) return;
            objects.Add(go);
            behaviours.AddRange(go.components.OfType<MonoBehaviour>().Where(b => !behaviours.Contains(b)));
        }

        internal static void Clear()
        {
            foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear();
            while (mainThread.TryDequeue(out _)) { }
            frame = 0;
        }
    }

    internal static class Life
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // The message method as Unity finds it: declared on the class or a base, any visibility.
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && !x.IsGenericMethod && x.GetParameters().Length == (name.StartsWith("OnApplication") && name != "OnApplicationQuit" ? 1 : 0));
            return methods[(type, name)] = m;
        }

        internal static object Send(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null) return null;
            try
            {
                object[] a = m.GetParameters().Length == 0 ? null : m.GetParameters().Select((p, i) => i < args.Length ? args[i] : null).ToArray();
                return m.Invoke(b, a);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return null;
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
                if (b.destroyed || !b.gameObject.Live) return;
            }
            if (b.enabledFlag && !b.onEnabled)
            {
                b.onEnabled = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Disable(MonoBehaviour b)
        {
            if (!b.onEnabled) return;
            b.onEnabled = false;
            Send(b, "OnDisable");
        }

        // The object became active in the hierarchy: Awake/OnEnable for each behaviour now live.
        internal static void Activated(GameObject root)
        {
            foreach (GameObject go in GameObject.Walk(root, false).ToList())
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                    if (go.Live && !b.destroyed) Enable(b);
        }

        // The object left the active hierarchy: OnDisable, and its coroutines stop.
        internal static void Deactivated(GameObject root)
        {
            foreach (GameObject go in GameObject.Walk(root, true).ToList())
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                {
                    Disable(b);
                    foreach (Coroutine c in World.coroutines.Where(c => c.owner == b).ToList()) Coroutines.Stop(c);
                }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.Dead(obj)) return;
            if (obj is GameObject go)
            {
                foreach (GameObject d in GameObject.Walk(go, true).ToList())
                {
                    foreach (MonoBehaviour b in d.components.OfType<MonoBehaviour>().ToList()) Disable(b);
                }
                foreach (GameObject d in GameObject.Walk(go, true).ToList())
                {
                    foreach (Component c in d.components.ToList()) RemoveComponent(c);
                    d.destroyed = true;
                    World.objects.Remove(d);
                }
                go.transform.parentT?.children.Remove(go.transform);
                go.transform.parentT = null;
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b) Disable(b);
                RemoveComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void RemoveComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                foreach (Coroutine co in World.coroutines.Where(x => x.owner == b).ToList()) Coroutines.Stop(co);
                if (b.awoken) Send(b, "OnDestroy");
                World.behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        // One frame, in Unity's order.
        internal static void Frame(float dt)
        {
            World.frame++;
            Time.Tick(dt);
            while (World.mainThread.TryDequeue(out Action a)) a();
            Scenes.Pump();
            foreach (MonoBehaviour b in World.behaviours.ToList())
                if (!b.destroyed && !b.started && b.enabledFlag && b.gameObject.Live && b.awoken)
                {
                    b.started = true;
                    if (Send(b, "Start") is System.Collections.IEnumerator e && b.gameObject.Live) b.StartCoroutine(e);
                }
            foreach (MonoBehaviour b in World.behaviours.ToList())
                if (!b.destroyed && b.started && b.enabledFlag && b.gameObject.Live) Send(b, "Update");
            Coroutines.Step(false);
            foreach (MonoBehaviour b in World.behaviours.ToList())
                if (!b.destroyed && b.started && b.enabledFlag && b.gameObject.Live) Send(b, "LateUpdate");
            World.inEndOfFrame = true;
            Coroutines.Step(true);
            World.inEndOfFrame = false;
            // Delayed destroys run after end-of-frame coroutines, whereas Unity destroys before
            // rendering, so WaitForEndOfFrame code here still sees those objects alive.
            foreach (var d in World.destroyQueue.Where(d => d.due <= Time.time).ToList())
            {
                World.destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
        }
    }
}
