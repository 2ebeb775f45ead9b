// Stand-in for the Unity engine's Transform and RectTransform: the hierarchy (parent, children,
// sibling order, Find) and plain position, rotation, scale and rectangle values (no rendering).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPositionValue;
        Quaternion localRotationValue = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentValue; } set { SetParent(value, true); } }

        public Transform root { get { Transform t = this; while (t.parentValue != null) t = t.parentValue; return t; } }

        public int childCount { get { return children.Count; } }

        public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }

        public Vector3 position
        {
            // World position is the parent's position plus the parent's lossy scale times the
            // local position. The parent's rotation is left out here, unlike Unity, which also
            // rotates that offset.
            get { return parentValue == null ? localPositionValue : parentValue.position + Vector3.Scale(parentValue.lossyScale, localPositionValue); }
            set
            {
                if (parentValue == null) { localPositionValue = value; return; }
                Vector3 s = parentValue.lossyScale;
                Vector3 d = value - parentValue.position;
                localPositionValue = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public Vector3 lossyScale { get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); } }

        public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; } }

        public Quaternion rotation
        {
            get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
            set { localRotationValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Vector3 localEulerAngles { get { return localRotationValue.eulerAngles; } set { localRotationValue = Quaternion.Euler(value); } }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            SetParentRaw(p);
            if (worldPositionStays) position = world;
            bool isActive = gameObject.activeInHierarchy;
            if (!wasActive && isActive) gameObject.Activate();
            else if (wasActive && !isActive) gameObject.Deactivate();
        }

        internal void SetParentRaw(Transform p)
        {
            if (parentValue != null) parentValue.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentValue = p;
            if (p != null) p.children.Add(this);
            else if (!gameObject.destroyed) Engine.roots.Add(gameObject);
        }

        /// <summary>Swaps the Transform component for a subclass (a RectTransform), keeping the hierarchy.</summary>
        internal Transform ReplaceWith(Type type)
        {
            if (GetType() == type) return this;
            Transform t = (Transform)Activator.CreateInstance(type, true);
            t.gameObjectValue = gameObjectValue;
            t.parentValue = parentValue;
            t.children.AddRange(children);
            foreach (Transform c in children) c.parentValue = t;
            if (parentValue != null) parentValue.children[parentValue.children.IndexOf(this)] = t;
            t.localPositionValue = localPositionValue;
            t.localRotationValue = localRotationValue;
            t.localScale = localScale;
            gameObjectValue.components[0] = t;
            return t;
        }

        public Transform GetChild(int index) { return children[index]; }

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in current.children)
                    if (c.name == part) { next = c; break; }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parentValue) if (t == p) return true;
            return false;
        }

        public int GetSiblingIndex() { return parentValue == null ? Engine.roots.IndexOf(gameObject) : parentValue.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place in this stub, while Unity reorders it among the
            // scene's root objects.
            if (parentValue == null) return;
            List<Transform> list = parentValue.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        /// <summary>
        /// The vector is added straight to the local position here, whereas Unity's default moves
        /// the object along its own rotated axes in world units.
        /// </summary>
        public void Translate(Vector3 translation) { localPositionValue += translation; }

        public void Translate(float x, float y, float z) { localPositionValue += new Vector3(x, y, z); }

        public void Rotate(Vector3 eulers) { localRotationValue = localRotationValue * Quaternion.Euler(eulers); }

        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        /// <summary>
        /// Only position and scale are undone here, whereas Unity also applies the inverse of the
        /// world rotation.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, d = p - position;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public enum Edge { Left, Right, Top, Bottom }

        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }

        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

        public Vector2 offsetMin { get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); } set { Vector2 max = offsetMax; sizeDelta = max - value; anchoredPosition = value + Vector2.Scale(sizeDelta, pivot); } }

        public Vector2 offsetMax { get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); } set { Vector2 min = offsetMin; sizeDelta = value - min; anchoredPosition = min + Vector2.Scale(sizeDelta, pivot); } }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) sizeDelta = new Vector2(size, sizeDelta.y); else sizeDelta = new Vector2(sizeDelta.x, size);
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            // The inset is ignored and only the size is set in this stub, whereas Unity also
            // places the rectangle that far in from the chosen edge of its parent.
            SetSizeWithCurrentAnchors(edge == Edge.Left || edge == Edge.Right ? Axis.Horizontal : Axis.Vertical, size);
        }

        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            Vector3 p = position;
            corners[0] = p + new Vector3(r.xMin, r.yMin);
            corners[1] = p + new Vector3(r.xMin, r.yMax);
            corners[2] = p + new Vector3(r.xMax, r.yMax);
            corners[3] = p + new Vector3(r.xMax, r.yMin);
        }
    }
}
