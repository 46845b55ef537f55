// Stand-in for the Unity engine: Transform and RectTransform (hierarchy, local values; world values
// from parent position and scale, z-style rotation angles added up).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] Transform parentRef;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        public Transform parent
        {
            get => parentRef;
            set => SetParent(value);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 position
        {
            // The parent's rotation is not applied here, whereas Unity also rotates the local
            // position by the parent's rotation.
            get => parentRef == null ? localPosition : parentRef.position + Scale(parentRef.lossyScale, localPosition);
            set => localPosition = parentRef == null ? value : Unscale(parentRef.lossyScale, value - parentRef.position);
        }

        public Vector3 lossyScale => parentRef == null ? localScale : Scale(parentRef.lossyScale, localScale);

        public Vector3 eulerAngles
        {
            // The angles are only summed and then normalized, whereas Unity combines the rotations
            // as quaternions.
            get => Quaternion.Euler(parentRef == null ? localEulerAngles : parentRef.eulerAngles + localEulerAngles).eulerAngles;
            set => localEulerAngles = Quaternion.Euler(parentRef == null ? value : value - parentRef.eulerAngles).eulerAngles;
        }

        static Vector3 Scale(Vector3 s, Vector3 v) => new Vector3(s.x * v.x, s.y * v.y, s.z * v.z);

        static Vector3 Unscale(Vector3 s, Vector3 v) => new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);

        public void SetParent(Transform p) => SetParent(p, true);

        /// <summary>worldPositionStays keeps position, scale and angles as they were in the world.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale, euler = eulerAngles;
            parentRef?.children.Remove(this);
            parentRef = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                localScale = p == null ? scale : Unscale(p.lossyScale, scale);
                eulerAngles = euler;
            }
            Engine.Refresh(gameObject);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string name) => Find(name);

        public void SetAsLastSibling()
        {
            // A root transform keeps its place here, whereas Unity moves it to the end of the
            // scene's root objects.
            if (parentRef == null) return;
            parentRef.children.Remove(this);
            parentRef.children.Add(this);
        }

        /// <summary>Puts t in this transform's place (hierarchy and values), for AddComponent&lt;RectTransform&gt;.</summary>
        internal Transform Replace(Transform t)
        {
            t.localPosition = localPosition;
            t.localScale = localScale;
            t.localEulerAngles = localEulerAngles;
            t.parentRef = parentRef;
            t.children = children;
            foreach (Transform c in children) c.parentRef = t;
            if (parentRef != null) parentRef.children[parentRef.children.IndexOf(this)] = t;
            t.gameObject = gameObject;
            gameObject.components[0] = t;
            destroyed = true;
            return t;
        }

        /// <summary>Links a copied child under this one without moving it (Instantiate).</summary>
        internal void Adopt(Transform child)
        {
            child.parentRef = this;
            children.Add(child);
        }
    }

    /// <summary>Anchors and pivot stay at the centre, so anchoredPosition is localPosition's x and y.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
