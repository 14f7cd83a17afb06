// Part of the stand-in for the Unity engine: blank placeholders for the missing art and prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    internal static class Placeholders
    {
        internal const int ListLength = 10;   // elements in a filled array/list: more than any index the scripts use
        const int MaxDepth = 6;

        internal static GameObject Asset(string name) => new GameObject(name, true) { isPlaceholder = true, isRect = true };

        internal static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name, parent.isAsset) { isPlaceholder = true, isRect = true, fieldDepth = parent.fieldDepth };
            go.transform.parentT = parent.transform;
            parent.transform.children.Add(go.transform);
            return go;
        }

        // A blank asset of a type that is not a GameObject or Component (Sprite, TextAsset, ScriptableObject...).
        internal static Object Blank(Type type, string name)
        {
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(0, 0) { name = name };
            Object o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
            o.name = name;
            if (o is ScriptableObject so) FillFields(so, null, 0);
            return o;
        }

        internal static void Fill(Component c) => FillFields(c, c.gameObject, c.gameObject.fieldDepth);

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
            && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsDefined(typeof(HideInInspector));

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static Type ElementType(Type t) =>
            t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType()
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        // Unset serialized fields of engine-object types get blank placeholders named after the field;
        // scene things (GameObject, Transform, components) go in the owner's tree (owner/field/field), assets stay loose.
        static void FillFields(Object owner, GameObject host, int depth)
        {
            foreach (FieldInfo f in Fields(owner.GetType()).Where(IsSerialized))
            {
                Type el = ElementType(f.FieldType);
                if (el != null && typeof(Object).IsAssignableFrom(el))
                {
                    var cur = f.GetValue(owner) as ICollection;
                    if (cur != null && cur.Count > 0) continue;
                    var items = Enumerable.Range(0, ListLength).Select(i => Make(el, f.Name + "[" + i + "]", host, depth)).ToList();
                    if (items.Any(x => x == null)) continue;
                    if (f.FieldType.IsArray)
                    {
                        Array arr = Array.CreateInstance(el, ListLength);
                        for (int i = 0; i < ListLength; i++) arr.SetValue(items[i], i);
                        f.SetValue(owner, arr);
                    }
                    else
                    {
                        var list = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (Object o in items) list.Add(o);
                        f.SetValue(owner, list);
                    }
                }
                else if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(owner) == null)
                {
                    Object o = Make(f.FieldType, f.Name, host, depth);
                    if (o != null) f.SetValue(owner, o);
                }
            }
        }

        static Object Make(Type type, string name, GameObject host, int depth)
        {
            bool sceneThing = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (!sceneThing) return type.IsAbstract ? null : Blank(type, name);
            if (type.IsAbstract || type.IsInterface) return null;
            // A field of a type already made higher up this chain points at that one (no endless nesting).
            if (type.Assembly != typeof(Object).Assembly)
                for (Transform t = host?.transform; t != null; t = t.gameObject.fieldDepth > 0 ? t.parentT : null)
                    if (t.gameObject.Existing(type) is Component up) return up;
            if (depth >= MaxDepth) return null;
            // In the owner's tree each one sits in a holder of its own (as widgets sit in containers in a prefab),
            // so that the scripts' "field.transform.parent" is that holder and not the owner itself.
            GameObject holder = host != null ? Child(host, name) : null;
            if (holder != null) holder.fieldDepth = depth + 1;
            GameObject go = holder != null ? Child(holder, name) : Asset(name);
            go.fieldDepth = depth + 1;
            if (type == typeof(GameObject)) return go;
            if (type == typeof(Transform) || type == typeof(RectTransform)) return go.transform;
            if (type == typeof(Button))
            {
                go.AddComponent<Image>();
                Child(Child(go, "Text"), "Text").AddComponent<Text>();   // the label in a holder of its own: hiding its parent (a badge) leaves the button
            }
            return go.AddComponent(type);
        }

        internal static GameObject Create(string name, Type[] components)
        {
            var go = new GameObject(name, false) { isPlaceholder = true, isRect = true };
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }
    }
}

namespace UnityEngine.StandIn
{
    // The driver's way to make blank placeholder objects (the host's scene objects, missing prefabs).
    public static class Placeholder
    {
        // A placeholder scene object, active, at the root, carrying the given components (their unset fields filled).
        public static GameObject Create(string name, params Type[] components) => Placeholders.Create(name, components);
    }
}
