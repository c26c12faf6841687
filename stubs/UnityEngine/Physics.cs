// Stand-in for Unity's physics (UnityEngine.Physics, Collider, BoxCollider, Rigidbody, Collision,
// ContactPoint, RaycastHit): world-space axis-aligned boxes, bodies moved by their velocity and
// gravity, trigger and collision messages when boxes start to overlap, static colliders pushing
// bodies out, and ray and sphere queries against the same boxes. A collider's bounds are the box
// around its turned box, as in Unity; only in the contact test is a body's box (every body of the
// game is a box with a square footprint turning about the vertical axis) taken as its own box
// unturned, so a tank heading diagonally passes gaps as wide as itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2, DefaultRaycastLayers = ~IgnoreRaycastLayer, AllLayers = ~0;
        const float Skin = 1e-4f;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        static Dictionary<long, Collider[]> s_Pairs = new Dictionary<long, Collider[]>();

        // Enabled colliders on active objects of the scene (and the bodies there, when asked).
        internal static List<Collider> Colliders(List<Rigidbody> bodies = null)
        {
            var list = new List<Collider>();
            foreach (GameObject root in Engine.Roots.ToArray())
                foreach (GameObject g in root.transform.Walk(false))
                    foreach (Component c in g.m_Components)
                        if (c is Collider col && col.m_Enabled && !col.m_Destroyed) list.Add(col);
                        else if (c is Rigidbody rb && bodies != null && !rb.m_Destroyed) bodies.Add(rb);
            return list;
        }

        internal static void Simulate()
        {
            float dt = Time.deltaTime;
            if (dt <= 0) return;
            var bodies = new List<Rigidbody>();
            List<Collider> cols = Colliders(bodies);
            foreach (Rigidbody rb in bodies)
            {
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
            }
            int n = cols.Count;
            var box = new Bounds[n];
            var body = new Rigidbody[n];
            var live = new bool[n];
            for (int i = 0; i < n; i++)
            {
                body[i] = cols[i].attachedRigidbody;
                box[i] = body[i] != null && cols[i] is BoxCollider own ? own.UnturnedBounds() : cols[i].bounds;
                live[i] = true;
            }
            var now = new Dictionary<long, Collider[]>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    Rigidbody ra = body[i], rb = body[j];
                    if (ra == null && rb == null || ra == rb || !live[i] || !live[j] || !box[i].Intersects(box[j])) continue;
                    Collider a = cols[i], b = cols[j];
                    long key = a.m_Id < b.m_Id ? ((long)a.m_Id << 32) | (uint)b.m_Id : ((long)b.m_Id << 32) | (uint)a.m_Id;
                    now[key] = new[] { a, b };
                    bool trigger = a.isTrigger || b.isTrigger;
                    Vector3 normal, point;
                    float depth = Contact(box[i], box[j], out normal, out point);
                    if (!trigger && depth > Skin)
                    {
                        if (rb == null) PushOut(ra, normal, depth, cols, box, body);
                        else if (ra == null) PushOut(rb, -normal, depth, cols, box, body);
                    }
                    if (s_Pairs.ContainsKey(key)) continue;
                    if (trigger)
                    {
                        Send(a, "OnTriggerEnter", b);
                        Send(b, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Send(a, "OnCollisionEnter", new Collision(b, point, normal));
                        Send(b, "OnCollisionEnter", new Collision(a, point, Vector3.zero - normal));
                    }
                    for (int k = 0; k < n; k++) live[k] = cols[k].IsLive();
                }
            foreach (var pair in s_Pairs)
            {
                Collider a = pair.Value[0], b = pair.Value[1];
                if (now.ContainsKey(pair.Key) || !a.IsLive() || !b.IsLive() || !a.isTrigger && !b.isTrigger) continue;
                Send(a, "OnTriggerExit", b);
                Send(b, "OnTriggerExit", a);
            }
            s_Pairs = now;
        }

        // Depth along the axis of least overlap, the normal along it pointing from b towards a,
        // and the centre of the shared box.
        static float Contact(Bounds a, Bounds b, out Vector3 normal, out Vector3 point)
        {
            Vector3 lo = Vector3.Max(a.min, b.min), hi = Vector3.Min(a.max, b.max);
            point = (lo + hi) * 0.5f;
            int k = 0;
            for (int i = 1; i < 3; i++) if (hi[i] - lo[i] < hi[k] - lo[k]) k = i;
            normal = Vector3.zero;
            normal[k] = a.center[k] >= b.center[k] ? 1 : -1;
            return hi[k] - lo[k];
        }

        // Moves a body out of a static collider (leaving it just touching) and stops its motion into it.
        static void PushOut(Rigidbody rb, Vector3 normal, float depth, List<Collider> cols, Bounds[] box, Rigidbody[] body)
        {
            Vector3 move = normal * (depth - Skin);
            rb.transform.position += move;
            float into = Vector3.Dot(rb.velocity, normal);
            if (into < 0) rb.velocity -= normal * into;
            for (int k = 0; k < cols.Count; k++)
                if (body[k] == rb) box[k].center += move;
        }

        // Sends a message to the collider's object and, for a body on a parent, to the body's object.
        static void Send(Collider c, string message, object arg)
        {
            Rigidbody rb = c.attachedRigidbody;
            foreach (GameObject g in rb != null && rb.gameObject != c.gameObject ? new[] { c.gameObject, rb.gameObject } : new[] { c.gameObject })
                foreach (Component comp in g.m_Components.ToArray())
                    if (comp is MonoBehaviour mb && mb.isActiveAndEnabled) Engine.Call(mb, message, arg);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            bool any = false;
            foreach (RaycastHit h in RaycastAll(ray, maxDistance, layerMask))
                if (!any || h.distance < hitInfo.distance)
                {
                    hitInfo = h;
                    any = true;
                }
            return any;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            Vector3 o = ray.origin, d = ray.direction;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                // As in Unity, a collider that holds the ray's origin is not hit.
                if (b.Contains(o) || !b.IntersectRay(ray, out float dist) || dist > maxDistance) continue;
                // The face the ray enters: the axis whose slab it enters last.
                int k = -1;
                float last = float.NegativeInfinity;
                for (int i = 0; i < 3; i++)
                {
                    if (MathF.Abs(d[i]) < 1E-12f) continue;
                    float t = ((d[i] > 0 ? b.min[i] : b.max[i]) - o[i]) / d[i];
                    if (t > last) { last = t; k = i; }
                }
                Vector3 normal = Vector3.zero;
                normal[k] = d[k] > 0 ? -1 : 1;
                hits.Add(new RaycastHit { point = ray.GetPoint(dist), normal = normal, distance = dist, collider = c });
            }
            return hits.ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            var list = new List<Collider>();
            foreach (Collider c in Colliders())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius)
                    list.Add(c);
            return list.ToArray();
        }
    }

    public abstract class Collider : Behaviour
    {
        public bool isTrigger;
        public Bounds bounds { get { return WorldBounds(); } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal abstract Bounds WorldBounds();
        internal bool IsLive() { return m_Enabled && !m_Destroyed && gameObject.m_InScene && gameObject.activeInHierarchy; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // The axis-aligned box around the rotated, scaled box.
        internal override Bounds WorldBounds()
        {
            Transform t = transform;
            Vector3 s = t.lossyScale, e = size * 0.5f;
            Quaternion r = t.rotation;
            Vector3 ax = r * new Vector3(e.x * s.x, 0, 0), ay = r * new Vector3(0, e.y * s.y, 0), az = r * new Vector3(0, 0, e.z * s.z);
            Vector3 ext = new Vector3(MathF.Abs(ax.x) + MathF.Abs(ay.x) + MathF.Abs(az.x),
                                      MathF.Abs(ax.y) + MathF.Abs(ay.y) + MathF.Abs(az.y),
                                      MathF.Abs(ax.z) + MathF.Abs(ay.z) + MathF.Abs(az.z));
            return new Bounds(t.TransformPoint(center), ext * 2f);
        }

        // The box itself, unturned: its centre and its scaled size.
        internal Bounds UnturnedBounds() { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); }
    }

    public class Rigidbody : Component
    {
        Vector3 m_Velocity;
        public bool useGravity = true;
        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    public class Collision
    {
        readonly ContactPoint[] m_Contacts;
        internal Collision(Collider other, Vector3 point, Vector3 normal)
        {
            collider = other;
            m_Contacts = new[] { new ContactPoint { point = point, normal = normal } };
        }
        public Collider collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { Rigidbody rb = collider.attachedRigidbody; return rb != null ? rb.transform : collider.transform; } }
        public ContactPoint[] contacts { get { return m_Contacts; } }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform
        {
            get
            {
                if (collider == null) return null;
                Rigidbody rb = collider.attachedRigidbody;
                return rb != null ? rb.transform : collider.transform;
            }
        }
    }
}
