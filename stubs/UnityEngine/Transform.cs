// Stand-in for the Unity engine: Transform and RectTransform (parent/child hierarchy with composed positions and rotations).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public partial class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parent0;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        internal Vector3 localPosition0;
        internal Quaternion localRotation0 = Quaternion.identity;
        internal Vector3 localScale0 = Vector3.one;

        internal void MoveTo(Transform n)
        {
            n.localPosition0 = localPosition0; n.localRotation0 = localRotation0; n.localScale0 = localScale0;
            n.parent0 = parent0; n.children = children;
            if (parent0 != null) parent0.children[parent0.children.IndexOf(this)] = n;
            foreach (Transform c in children) c.parent0 = n;
        }

        public Vector3 localPosition { get => localPosition0; set => localPosition0 = value; }
        public Quaternion localRotation { get => localRotation0; set => localRotation0 = value.normalized; }
        public Vector3 localScale { get => localScale0; set => localScale0 = value; }
        public Vector3 localEulerAngles { get => localRotation0.eulerAngles; set => localRotation0 = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => parent0 == null ? localPosition0 : parent0.TransformPoint(localPosition0);
            set => localPosition0 = parent0 == null ? value : parent0.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parent0 == null ? localRotation0 : parent0.rotation * localRotation0;
            set => localRotation0 = (parent0 == null ? value : Quaternion.Inverse(parent0.rotation) * value).normalized;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parent0 == null ? localScale0 : Vector3.Scale(parent0.lossyScale, localScale0);
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localRotation0 * Vector3.Scale(localScale0, p) + localPosition0;
            return parent0 == null ? v : parent0.TransformPoint(v);
        }
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = parent0 == null ? p : parent0.InverseTransformPoint(p);
            v = Quaternion.Inverse(localRotation0) * (v - localPosition0);
            return new Vector3(Div(v.x, localScale0.x), Div(v.y, localScale0.y), Div(v.z, localScale0.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
        public Vector3 TransformVector(Vector3 d) => rotation * Vector3.Scale(lossyScale, d);

        public void Translate(Vector3 d, Space s = Space.Self) { position += s == Space.Self ? TransformDirection(d) : d; }
        public void Translate(float x, float y, float z, Space s = Space.Self) => Translate(new Vector3(x, y, z), s);
        public void Translate(Vector3 d, Transform relativeTo) { position += relativeTo != null ? relativeTo.TransformDirection(d) : d; }
        public void Rotate(Vector3 eulers, Space s = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (s == Space.Self) localRotation = localRotation0 * q; else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z, Space s = Space.Self) => Rotate(new Vector3(x, y, z), s);
        public void Rotate(Vector3 axis, float angle, Space s = Space.Self)
        {
            if (s == Space.Self) localRotation = localRotation0 * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
        public void LookAt(Vector3 p) => LookAt(p, Vector3.up);
        public void LookAt(Vector3 p, Vector3 worldUp) { Vector3 d = p - position; if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp); }

        public Transform parent { get => parent0; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while (t.parent0 != null) t = t.parent0; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        internal void SetParentRaw(Transform p)
        {
            parent0?.children.Remove(this);
            parent0 = p; p?.children.Add(this);
        }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parent0 && !(p is null)) return;
            Vector3 pos = position; Quaternion rot = rotation; Vector3 sc = lossyScale;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale0 = new Vector3(Div(sc.x, ps.x), Div(sc.y, ps.y), Div(sc.z, ps.z));
            }
            if (p != null && p.gameObject.asset != gameObject.asset) { if (p.gameObject.asset) EngineHost.Refresh(gameObject); else EngineHost.Activate(gameObject); }
            else EngineHost.Refresh(gameObject);
        }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                if (part == "..") { t = t.parent0; if (t == null) return null; continue; }
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string path) => Find(path);
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parent0) if (t == p) return true; return false; }
        public int GetSiblingIndex() => parent0 == null ? 0 : parent0.children.IndexOf(this);
        public void SetSiblingIndex(int i) { if (parent0 == null) return; parent0.children.Remove(this); parent0.children.Insert(Math.Min(Math.Max(i, 0), parent0.children.Count), this); }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void DetachChildren() { foreach (Transform c in children.ToList()) c.SetParent(null); }
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public partial class RectTransform : Transform
    {
        public Vector2 anchoredPosition, sizeDelta, anchorMin, anchorMax, pivot = new Vector2(0.5f, 0.5f), offsetMin, offsetMax;
        public Vector3 anchoredPosition3D { get => new Vector3(anchoredPosition.x, anchoredPosition.y, localPosition.z); set { anchoredPosition = value; localPosition = new Vector3(localPosition.x, localPosition.y, value.z); } }
        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
    }
}
