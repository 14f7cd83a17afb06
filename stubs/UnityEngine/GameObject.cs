// Part of the stand-in for the Unity engine: GameObject, the node of the scene tree.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isAsset;            // a prefab/asset: outside the scene, no life cycle
        internal bool isPlaceholder;      // blank stand-in for missing art: makes children/components on demand
        internal bool isRect;             // carries a RectTransform (UI object)
        internal bool dontDestroyOnLoad;
        internal int fieldDepth;          // how many placeholder-field levels made this object
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Array.Empty<Type>()) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isRect = components.Contains(typeof(RectTransform));
            // Every object gets a RectTransform as its transform, even when isRect stays false and
            // the object is not UI, whereas Unity gives a plain Transform unless RectTransform is
            // among the components asked for.
            this.components.Add(new RectTransform { gameObject = this });
            World.objects.Add(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        // Built without registering in the world (used by the cloner and for assets).
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            components.Add(new RectTransform { gameObject = this });
            if (!asset) World.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool Live => !destroyed && !isAsset && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool was = Live;
            activeSelfFlag = value;
            if (!was && Live) Life.Activated(this);
            else if (was && !Live) Life.Deactivated(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform)) isRect = true;
                return transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && !isAsset) World.behaviours.Add(mb);
            if (isPlaceholder) Placeholders.Fill(c);
            if (Live && c is MonoBehaviour m) Life.Enable(m);
            return c;
        }

        internal Component Existing(Type type)
        {
            if (type == typeof(RectTransform)) return isRect ? transform : null;
            return components.FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            Component c = Existing(type);
            // On a placeholder, a missing component is made and added on request, and a
            // RectTransform request just turns isRect on, so a concrete component type never gives
            // null here, whereas Unity's GetComponent gives null when the component is absent.
            if (c == null && isPlaceholder && !destroyed)
            {
                if (type == typeof(RectTransform)) { isRect = true; return transform; }
                if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) c = AddComponent(type);
            }
            return c;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (GameObject go in Walk(this, includeInactive))
            {
                Component c = go.Existing(typeof(T));
                if (c != null) return (T)(object)c;
            }
            // When no object in the walk carries T, an active placeholder (or any placeholder when
            // includeInactive is set) adds T to itself through GetComponent instead of returning
            // null as Unity does.
            return isPlaceholder && (includeInactive || activeInHierarchy) ? GetComponent<T>() : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            foreach (GameObject go in Walk(this, includeInactive))
            {
                if (typeof(T) == typeof(RectTransform)) { if (go.isRect) list.Add((T)(object)go.transform); }
                else list.AddRange(go.components.OfType<T>());
            }
            // A placeholder with none makes a row of children carrying T, enough for any index the scripts use.
            if (list.Count == 0 && isPlaceholder && (includeInactive || activeInHierarchy) && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract && !typeof(Transform).IsAssignableFrom(typeof(T)))
                for (int i = 0; i < Placeholders.ListLength; i++)
                    list.Add((T)(object)Placeholders.Child(this, typeof(T).Name + "[" + i + "]").AddComponent(typeof(T)));
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.activeInHierarchy ? t.gameObject.Existing(typeof(T)) : null;
                if (c != null) return (T)(object)c;
            }
            return default;
        }

        // The object and its descendants, depth first; the inactive ones (and what is under them) only on request.
        internal static IEnumerable<GameObject> Walk(GameObject root, bool includeInactive)
        {
            if (!includeInactive && !root.activeInHierarchy) yield break;
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
                foreach (GameObject go in Walk(child.gameObject, includeInactive))
                    yield return go;
        }

        // Unity's Find: active objects only; "a/b" means b under an object named a ("/a/b": a is a root).
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in World.objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy || go.name != parts[0]) continue;
                if (rooted && go.transform.parent != null) continue;
                if (parts.Length == 1) return go;
                Transform t = go.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }
}
