// Part of the stand-in for the Unity engine: Instantiate's deep copy of an object tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, (Vector3 pos, Quaternion rot)? at)
        {
            if (Object.Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            bool asset = parent != null && parent.gameObject.isAsset;
            foreach (GameObject go in GameObject.Walk(root, true)) go.isAsset = asset;
            if (parent != null)
            {
                root.transform.parentT = parent;
                parent.children.Add(root.transform);
            }
            if (at != null)
            {
                root.transform.position = at.Value.pos;
                root.transform.localRotation = at.Value.rot;
            }
            else if (parent != null && worldPositionStays) root.transform.position = src.transform.position;
            if (!asset) foreach (GameObject go in GameObject.Walk(root, true)) World.Register(go);
            if (root.Live) Life.Activated(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true)
            {
                activeSelfFlag = src.activeSelfFlag, isPlaceholder = src.isPlaceholder, isRect = src.isRect,
                tag = src.tag, fieldDepth = src.fieldDepth,
            };
            var st = (RectTransform)src.transform;
            var dt = (RectTransform)go.transform;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            dt.sizeDelta = st.sizeDelta;
            map[src] = go;
            map[st] = dt;
            foreach (Component c in src.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in st.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.parentT = dt;
                dt.children.Add(cc.transform);
            }
            return go;
        }

        // Engine components copy their whole state; the game's scripts copy their serialized fields (as Unity does).
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in Placeholders.Fields(src.GetType()))
            {
                if (f.DeclaringType.Assembly != engine && !(IsSerializedField(f) && Serializable(f.FieldType))) continue;
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
            }
        }

        static bool IsSerializedField(FieldInfo f) =>
            !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute));

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsValueType && t.Assembly == engine) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) { Type e = t.GetGenericArguments()[0]; return !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && Serializable(e); }
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case string _: return v;
                // Each UnityEvent becomes a new empty one here, so listeners set in the inspector
                // are lost, whereas Unity's Instantiate keeps them.
                case UnityEventBase _: return Activator.CreateInstance(v.GetType());
                case Array a when a.Rank == 1:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    return arr;
            }
            Type t = v.GetType();
            if (t.IsValueType) return v;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) list.Add(CopyValue(x, map, depth));
                return list;
            }
            if (depth < 8 && Serializable(t) && t.Assembly != engine)
            {
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return v;
        }
    }
}
