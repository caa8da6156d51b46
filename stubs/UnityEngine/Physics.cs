// Stand-in for the Unity engine: colliders, Rigidbody, CharacterController and the physics step (axis-aligned bounds; trigger and collision messages once per contact start).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal virtual Vector3 LocalSize => Vector3.one;
        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal Bounds bounds { get { Vector3 s = Vector3.Scale(transform.lossyScale, LocalSize); return new Bounds(transform.TransformPoint(LocalCenter), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))); } }
    }
    public partial class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
        internal override Vector3 LocalSize => size;
        internal override Vector3 LocalCenter => center;
    }

    public partial class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        public Vector3 center { get; set; }
        internal override Vector3 LocalSize => new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2);
        internal override Vector3 LocalCenter => center;
        // Moves on the ground plane; a move into a solid collider is undone and reported by OnControllerColliderHit.
        public bool SimpleMove(Vector3 speed)
        {
            // The y of speed is dropped as in Unity, but no gravity is added, whereas Unity's
            // SimpleMove applies gravity.
            Vector3 motion = new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
            var before = Physics.Overlapping(this).ToList();
            transform.position += motion;
            Collider o = Physics.Overlapping(this).FirstOrDefault(c => !c.isTrigger && !before.Contains(c));
            if (o != null)
            {
                transform.position -= motion;
                var hit = new ControllerColliderHit { collider = o };
                foreach (Component c in gameObject.components.ToList()) if (c is MonoBehaviour m && m.onEnabled) EngineHost.Call(m, "OnControllerColliderHit", hit);
            }
            // Always true in this stub; Unity returns whether the controller is grounded after the
            // move.
            return true;
        }
    }

    public partial class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public partial class Rigidbody : Component
    {
        internal Vector3 velocity;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public void AddForce(Vector3 f) { if (!isKinematic) velocity += f * Time.fixedDeltaTime; }
    }

    public partial class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public static partial class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> All() => GameObject.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed);
        internal static IEnumerable<Collider> Overlapping(Collider me)
        {
            Bounds b = me.bounds;
            return All().Where(o => o != me && !o.transform.IsChildOf(me.transform.root) && o.bounds.Intersects(b));
        }

        // Moves rigidbodies (velocity and gravity), then sends OnTriggerEnter/OnCollisionEnter for each new overlap
        // where one side is a trigger or has a Rigidbody or is a CharacterController.
        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody r in GameObject.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                if (r.isKinematic || r.destroyed) continue;
                if (r.useGravity) r.velocity += gravity * dt;
                r.transform.position += r.velocity * dt;
            }
            var cols = All().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform)) continue;
                    if (!a.isTrigger && !b.isTrigger && a.attachedRigidbody == null && b.attachedRigidbody == null && !(a is CharacterController) && !(b is CharacterController)) continue;
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    // Only enter messages are sent; Unity also sends OnTriggerStay, OnTriggerExit,
                    // OnCollisionStay and OnCollisionExit.
                    if (a.isTrigger || b.isTrigger) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
                    else { Send(a, "OnCollisionEnter", new Collision { collider = b }); Send(b, "OnCollisionEnter", new Collision { collider = a }); }
                }
            contacts.Clear(); contacts.UnionWith(now);
        }
        static void Send(Collider to, string message, object arg)
        {
            if (to.destroyed || to.gameObject.destroyed) return;
            foreach (Component c in to.gameObject.components.ToList()) if (c is MonoBehaviour m && m.onEnabled) EngineHost.Call(m, message, arg);
        }
    }
}
