// Stand-in for the Unity engine: Transform and RectTransform (parent/child hierarchy with composed positions and rotations).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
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
        internal Vector3 lossyScale => parent0 == null ? localScale0 : Vector3.Scale(parent0.lossyScale, localScale0);
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localRotation0 * Vector3.Scale(localScale0, p) + localPosition0;
            return parent0 == null ? v : parent0.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(localRotation0) * ((parent0 == null ? p : parent0.InverseTransformPoint(p)) - localPosition0);
            return new Vector3(Div(v.x, localScale0.x), Div(v.y, localScale0.y), Div(v.z, localScale0.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void Rotate(Vector3 eulers) => localRotation = localRotation0 * Quaternion.Euler(eulers);
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 p) { Vector3 d = p - position; if (d != Vector3.zero) rotation = Quaternion.LookRotation(d); }

        public Transform parent { get => parent0; set => SetParent(value); }
        public Transform root { get { Transform t = this; while (t.parent0 != null) t = t.parent0; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        internal void SetParentRaw(Transform p)
        {
            parent0?.children.RemoveAll(x => ReferenceEquals(x, this));
            parent0 = p; p?.children.Add(this);
        }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation; Vector3 sc = lossyScale;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale0 = new Vector3(Div(sc.x, ps.x), Div(sc.y, ps.y), Div(sc.z, ps.z));
            }
            if (p != null && gameObject.asset && !p.gameObject.asset) EngineHost.Activate(gameObject); else EngineHost.Refresh(gameObject);
        }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
                if (part.Length > 0 && (t = t.children.FirstOrDefault(c => c.gameObject.name == part)) == null) return null;
            return t;
        }
        public Transform FindChild(string path) => Find(path);
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parent0) if (t == p) return true; return false; }
        /// <summary>
        /// A root object always reports 0 here, unlike Unity, which gives a root its index among
        /// the roots of its scene.
        /// </summary>
        public int GetSiblingIndex() => parent0 == null ? 0 : parent0.children.IndexOf(this);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public partial class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}
