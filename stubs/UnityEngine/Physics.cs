// Stand-in for the Unity engine: colliders, Rigidbody, CharacterController and Physics (axis-aligned bounds, trigger/collision messages).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
    public enum RigidbodyConstraints { None = 0, FreezeRotation = 112, FreezeAll = 126 }

    public partial class PhysicMaterial : Object { }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial material { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal virtual Vector3 LocalSize => Vector3.one;
        internal virtual Vector3 LocalCenter => Vector3.zero;
        public Bounds bounds => new Bounds(transform.TransformPoint(LocalCenter), Abs(Vector3.Scale(transform.lossyScale, LocalSize)));
        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
        public Vector3 ClosestPointOnBounds(Vector3 p) => Vector3.Max(bounds.min, Vector3.Min(bounds.max, p));
        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            if (!bounds.IntersectRay(ray, out float d) || d > maxDistance) return false;
            hit = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d), normal = -ray.direction };
            return true;
        }
    }
    public partial class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
        internal override Vector3 LocalSize => size;
        internal override Vector3 LocalCenter => center;
    }
    public partial class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
        internal override Vector3 LocalSize => Vector3.one * radius * 2;
        internal override Vector3 LocalCenter => center;
    }
    public partial class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        public int direction { get; set; } = 1;
        public Vector3 center { get; set; }
        internal override Vector3 LocalSize { get { var v = Vector3.one * radius * 2; v[direction] = Math.Max(height, radius * 2); return v; } }
        internal override Vector3 LocalCenter => center;
    }
    public partial class MeshCollider : Collider
    {
        public bool convex { get; set; }
        public Mesh sharedMesh { get; set; }
    }

    public partial class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        public Vector3 center { get; set; }
        public float slopeLimit { get; set; } = 45;
        public float stepOffset { get; set; } = 0.3f;
        public bool detectCollisions { get; set; } = true;
        public bool isGrounded { get; private set; } = true;
        public Vector3 velocity { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }
        internal override Vector3 LocalSize => new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2);
        internal override Vector3 LocalCenter => center;
        public bool SimpleMove(Vector3 speed)
        {
            Move(new Vector3(speed.x, 0, speed.z) * Time.deltaTime);
            velocity = new Vector3(speed.x, 0, speed.z);
            return isGrounded = true;
        }
        public CollisionFlags Move(Vector3 motion)
        {
            var before = Physics.Overlapping(this).ToList();
            transform.position += motion;
            velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
            collisionFlags = CollisionFlags.None;
            foreach (Collider o in Physics.Overlapping(this).ToList())
            {
                if (o.isTrigger || before.Contains(o)) continue;
                transform.position -= motion; collisionFlags = CollisionFlags.Sides;
                var hit = new ControllerColliderHit { controller = this, collider = o, point = o.ClosestPointOnBounds(transform.position), moveDirection = motion.normalized, moveLength = motion.magnitude };
                foreach (Component c in gameObject.components.ToList()) if (c is MonoBehaviour m && m.onEnabled) EngineHost.Call(m, "OnControllerColliderHit", hit);
                break;
            }
            return collisionFlags;
        }
    }

    public partial class ControllerColliderHit
    {
        public CharacterController controller { get; internal set; }
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Vector3 moveDirection { get; internal set; }
        public float moveLength { get; internal set; }
    }

    public partial class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool detectCollisions { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            float dt = Time.fixedDeltaTime;
            velocity += mode == ForceMode.Force ? f * dt / mass : mode == ForceMode.Acceleration ? f * dt : mode == ForceMode.Impulse ? f / mass : f;
        }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
        public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) { }
        public void MovePosition(Vector3 p) => transform.position = p;
        public void MoveRotation(Quaternion q) => transform.rotation = q;
        public void Sleep() => velocity = Vector3.zero;
        public void WakeUp() { }
    }

    public partial struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    public partial class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public partial struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public partial struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int GetMask(params string[] names) => -1;
        public static int NameToLayer(string name) => name == "UI" ? 5 : name == "Ignore Raycast" ? 2 : 0;
    }

    public static partial class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = -5, AllLayers = -1, IgnoreRaycastLayer = 4;
        static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> All() => GameObject.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed);
        internal static IEnumerable<Collider> Overlapping(Collider me)
        {
            Bounds b = me.bounds;
            return All().Where(o => o != me && !o.transform.IsChildOf(me.transform.root) && o.bounds.Intersects(b));
        }

        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody r in GameObject.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                if (r.isKinematic || r.destroyed) continue;
                if (r.useGravity) r.velocity += gravity * dt;
                if (r.drag > 0) r.velocity *= Math.Max(0, 1 - r.drag * dt);
                r.transform.position += r.velocity * dt;
            }
            var cols = All().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (a.transform.root == b.transform.root && a.transform.IsChildOf(b.transform) | b.transform.IsChildOf(a.transform)) continue;
                    bool trig = a.isTrigger || b.isTrigger;
                    if (!trig && a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    if (trig && a.attachedRigidbody == null && b.attachedRigidbody == null && !(a is CharacterController) && !(b is CharacterController)) continue;
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    var key = (a, b); now.Add(key);
                    if (contacts.Contains(key)) continue;
                    if (trig) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
                    else { Send(a, "OnCollisionEnter", Hit(a, b)); Send(b, "OnCollisionEnter", Hit(b, a)); }
                }
            foreach (var k in contacts.Where(k => !now.Contains(k)).ToList())
            {
                if (k.Item1.destroyed || k.Item2.destroyed) continue;
                if (k.Item1.isTrigger || k.Item2.isTrigger) { Send(k.Item1, "OnTriggerExit", k.Item2); Send(k.Item2, "OnTriggerExit", k.Item1); }
                else { Send(k.Item1, "OnCollisionExit", Hit(k.Item1, k.Item2)); Send(k.Item2, "OnCollisionExit", Hit(k.Item2, k.Item1)); }
            }
            contacts.Clear(); contacts.UnionWith(now);
        }
        static Collision Hit(Collider me, Collider other)
        {
            Vector3 p = other.ClosestPointOnBounds(me.bounds.center);
            return new Collision { collider = other, relativeVelocity = (other.attachedRigidbody?.velocity ?? Vector3.zero) - (me.attachedRigidbody?.velocity ?? Vector3.zero), contacts = new[] { new ContactPoint { point = p, normal = (me.bounds.center - p).normalized, thisCollider = me, otherCollider = other } } };
        }
        static void Send(Collider to, string message, object arg)
        {
            if (to.destroyed || to.gameObject.destroyed) return;
            foreach (Component c in to.gameObject.components.ToList()) if (c is MonoBehaviour m && m.onEnabled) EngineHost.Call(m, message, arg);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit[] all = RaycastAll(ray, maxDistance, layerMask);
            hit = all.FirstOrDefault();
            return all.Length > 0;
        }
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Raycast(ray, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var r = new List<RaycastHit>();
            foreach (Collider c in All()) if (((1 << c.gameObject.layer) & layerMask) != 0 && c.Raycast(ray, out RaycastHit h, maxDistance)) r.Add(h);
            return r.OrderBy(h => h.distance).ToArray();
        }
        public static Collider[] OverlapSphere(Vector3 p, float radius, int layerMask = AllLayers)
        {
            var b = new Bounds(p, Vector3.one * radius * 2);
            return All().Where(c => ((1 << c.gameObject.layer) & layerMask) != 0 && c.bounds.Intersects(b)).ToArray();
        }
        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) { }
    }
}
