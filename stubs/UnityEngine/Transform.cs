// Part of the stand-in for the Unity engine: Transform and RectTransform (hierarchy; positions as plain sums).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the hierarchy and local values of Unity's Transform, but world positions are plain
    /// sums of local positions up the parent chain. Unlike Unity, parent rotation and scale are
    /// never applied, and SetParent keeps only world position, not rotation or scale.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public int childCount => children.Count;

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT == null ? value : value - parentT.position;
        }

        public Vector3 TransformPoint(Vector3 p) => position + p;
        public Vector3 InverseTransformPoint(Vector3 p) => p - position;

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            GameObject g = gameObject;
            bool was = g.Live;
            Vector3 world = position;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (p != null)
            {
                foreach (GameObject d in GameObject.Walk(g, true)) d.isAsset = p.gameObject.isAsset;
                if (!g.isAsset && !World.objects.Contains(g)) foreach (GameObject d in GameObject.Walk(g, true)) World.Register(d);
            }
            if (worldPositionStays) position = world;
            if (!was && g.Live) Life.Activated(g);
            else if (was && !g.Live) Life.Deactivated(g);
        }

        public Transform GetChild(int index)
        {
            if (index >= children.Count && gameObject.isPlaceholder)
                while (children.Count <= index) Placeholders.Child(gameObject, "Child" + children.Count);
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        // Finds a child by name or path "a/b"; a placeholder makes what is missing.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
                if (next == null && t.gameObject.isPlaceholder) next = Placeholders.Child(t.gameObject, part).transform;
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        /// <summary>
        /// A root object gives 0 here, where Unity gives its index among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() => parentT == null ? 0 : parentT.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Insert(Mathf.Clamp(index, 0, parentT.children.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
