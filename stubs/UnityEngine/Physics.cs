// Stand-in for the Unity engine: physics (colliders, rigidbodies, joints, raycasts, trigger and collision messages).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
    [Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

    public partial struct LayerMask
    {
        int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask m) => m.m_Mask;
        public static implicit operator LayerMask(int v) => new LayerMask { m_Mask = v };
    }

    public partial class Rigidbody : Component
    {
        public float mass = 1f;
        public bool useGravity = true, isKinematic;
        public RigidbodyConstraints constraints;
        public CollisionDetectionMode collisionDetectionMode;
        Vector3 v;
        internal bool m_Grounded;
        public Vector3 velocity { get => v; set => v = value; }
        public Vector3 position { get => transform.position; set => transform.position = value; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            float dt = Time.fixedDeltaTime;
            v += mode == ForceMode.Force ? force * (dt / mass) : mode == ForceMode.Acceleration ? force * dt : mode == ForceMode.Impulse ? force / mass : force;
        }
        // Only the linear part: bodies have no rotation in this stand-in.
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(force, mode);

        internal void Integrate(float dt)
        {
            if (isKinematic) return;
            // A body resting on a static collider (m_Grounded, found in the last step) stops falling.
            if (useGravity && !(m_Grounded && v.y <= 0)) v += Physics.gravity * dt;
            if (m_Grounded && v.y < 0) v.y = 0;
            m_Grounded = false;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            transform.position += v * dt;
        }
    }

    public partial class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal virtual Geo Shape() => null;
        internal bool Live => this != null && enabled && gameObject.activeInHierarchy;
        internal static float C(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public partial class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Geo Shape()
        {
            var s = Abs(transform.lossyScale); var c = transform.TransformPoint(center);
            return new Geo { a = c, b = c, r = radius * Math.Max(s.x, Math.Max(s.y, s.z)) };
        }
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        // World-axis-aligned bounds of the (possibly rotated) box.
        internal override Geo Shape()
        {
            var e = Abs(Vector3.Scale(size, transform.lossyScale)) * 0.5f; var q = transform.rotation;
            // Raycasts and overlaps therefore test the whole axis-aligned box, which for a rotated
            // box reaches beyond the faces that Unity would test.
            return new Geo { box = true, a = transform.TransformPoint(center), b = Abs(q * Vector3.right) * e.x + Abs(q * Vector3.up) * e.y + Abs(q * Vector3.forward) * e.z };
        }
    }

    public partial class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        internal override Geo Shape()
        {
            var s = Abs(transform.lossyScale); float so = 0;
            for (int i = 0; i < 3; i++) if (i != direction) so = Math.Max(so, C(s, i));
            float r = radius * so, h = Math.Max(0, height * C(s, direction) / 2 - r);
            var c = transform.TransformPoint(center);
            var u = transform.rotation * (direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up) * h;
            return new Geo { a = c - u, b = c + u, r = r };
        }
    }

    // Only looked up as a component here; it takes no part in queries or messages.
    public partial class CharacterController : Collider { }

    // A collider in world space: a box (centre a, half extents b) or a capsule (segment a-b, radius r; a sphere when a == b).
    internal sealed class Geo
    {
        public bool box; public Vector3 a, b; public float r;
        public Vector3 Center => box ? a : (a + b) * 0.5f;
        public float Reach => box ? b.magnitude : (b - a).magnitude * 0.5f + r;
        Vector3 Seg(Vector3 p) { var u = b - a; float l = Vector3.Dot(u, u); return l < 1e-12f ? a : a + u * Math.Clamp(Vector3.Dot(p - a, u) / l, 0f, 1f); }

        public Vector3 Closest(Vector3 p)
        {
            if (box) return new Vector3(Math.Clamp(p.x, a.x - b.x, a.x + b.x), Math.Clamp(p.y, a.y - b.y, a.y + b.y), Math.Clamp(p.z, a.z - b.z, a.z + b.z));
            var q = Seg(p); var d = p - q; float m = d.magnitude;
            return m <= r ? p : q + d * (r / m);
        }

        public Vector3 Normal(Vector3 p)
        {
            if (!box) { var d = p - Seg(p); return d.sqrMagnitude > 1e-12f ? d / d.magnitude : Vector3.up; }
            var o = p - a; int k = 0; float best = float.MaxValue;
            for (int i = 0; i < 3; i++) { float g = Collider.C(b, i) - Math.Abs(Collider.C(o, i)); if (g < best) { best = g; k = i; } }
            float s = Collider.C(o, k) < 0 ? -1 : 1;
            return k == 0 ? new Vector3(s, 0, 0) : k == 1 ? new Vector3(0, s, 0) : new Vector3(0, 0, s);
        }

        // Distance along the unit direction d from o (outside) to the surface, or +infinity.
        public float Ray(Vector3 o, Vector3 d)
        {
            float inf = float.PositiveInfinity;
            if (box)
            {
                float lo = 0, hi = inf;
                for (int i = 0; i < 3; i++)
                {
                    float oi = Collider.C(o, i), di = Collider.C(d, i), ai = Collider.C(a, i), bi = Collider.C(b, i);
                    if (Math.Abs(di) < 1e-9f) { if (Math.Abs(oi - ai) > bi) return inf; continue; }
                    float t1 = (ai - bi - oi) / di, t2 = (ai + bi - oi) / di;
                    lo = Math.Max(lo, Math.Min(t1, t2)); hi = Math.Min(hi, Math.Max(t1, t2));
                }
                return lo <= hi ? lo : inf;
            }
            float t = Math.Min(Sphere(o, d, a), Sphere(o, d, b));
            var u = b - a; float len = u.magnitude;
            if (len > 1e-6f)
            {
                u /= len; var m = o - a; var dp = d - u * Vector3.Dot(d, u); var mp = m - u * Vector3.Dot(m, u);
                float A = Vector3.Dot(dp, dp), B = Vector3.Dot(mp, dp), D = B * B - A * (Vector3.Dot(mp, mp) - r * r);
                if (A > 1e-12f && D >= 0)
                {
                    float s = (-B - MathF.Sqrt(D)) / A, h = Vector3.Dot(m + d * s, u);
                    if (s >= 0 && h >= 0 && h <= len) t = Math.Min(t, s);
                }
            }
            return t;
        }

        float Sphere(Vector3 o, Vector3 d, Vector3 c)
        {
            var m = o - c; float B = Vector3.Dot(m, d), D = B * B - (Vector3.Dot(m, m) - r * r);
            float s = D < 0 ? -1 : -B - MathF.Sqrt(D);
            return s >= 0 ? s : float.PositiveInfinity;
        }

        // Alternating projections between the two convex shapes: meets when they overlap.
        public bool Overlaps(Geo g, out Vector3 point)
        {
            Vector3 q = g.Center, p = q; float last = float.MaxValue, dist = last;
            for (int k = 0; k < 32; k++)
            {
                p = Closest(q); q = g.Closest(p); dist = (p - q).magnitude;
                if (dist < 1e-4f || last - dist < 1e-6f) break;
                last = dist;
            }
            point = (p + q) * 0.5f;
            return dist < 1e-3f;
        }
    }

    public partial struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null;
    }

    public partial struct ContactPoint
    {
        public Vector3 point, normal;
        public Collider thisCollider, otherCollider;
    }

    public partial class Collision
    {
        public Collider collider;
        public Rigidbody rigidbody;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider != null ? collider.gameObject : null;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null;
    }

    // Joints are kept as data: no constraint solving.
    public partial class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 anchor, axis = Vector3.right;
    }
    public partial class FixedJoint : Joint { }
    public partial class CharacterJoint : Joint { public Vector3 swingAxis = Vector3.up; }

    public partial class Physics
    {
        public const int AllLayers = -1;
        const int DefaultRaycastLayers = -5; // all but layer 2, "Ignore Raycast"
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static Dictionary<(int, int), (Collider a, Collider b, bool trigger)> pairs = new();

        static List<(Collider c, Geo g)> Colliders(int mask, QueryTriggerInteraction q)
        {
            var l = new List<(Collider c, Geo g)>();
            foreach (var c in Object.FindObjectsOfType<Collider>())
                if (c.Live && (mask & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && q == QueryTriggerInteraction.Ignore) && c.Shape() is Geo g) l.Add((c, g));
            return l;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default; var d = direction.normalized; bool any = false;
            foreach (var (c, g) in Colliders(layerMask, queryTriggerInteraction))
            {
                if ((g.Closest(origin) - origin).sqrMagnitude < 1e-10f) continue; // a ray starting inside a collider does not hit it
                float t = g.Ray(origin, d);
                if (t == float.PositiveInfinity || t > maxDistance || any && t >= hitInfo.distance) continue;
                var p = origin + d * t; any = true;
                hitInfo = new RaycastHit { point = p, normal = g.Normal(p), distance = t, collider = c };
            }
            return any;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(origin, direction, out _, maxDistance, layerMask, queryTriggerInteraction);

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(start, end - start, out _, (end - start).magnitude, layerMask, queryTriggerInteraction);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Colliders(layerMask, queryTriggerInteraction).Where(x => (x.g.Closest(position) - position).sqrMagnitude <= radius * radius).Select(x => x.c).ToArray();

        // One fixed step: move the bodies, then send trigger enter/stay/exit and collision enter for overlapping pairs.
        public static void Simulate(float step)
        {
            // A body does not move into a solid object it touched in the last step.
            foreach (var (ra, rb, n) in contacts) Stop(ra, rb, n);
            // Unity also pushes overlapping bodies apart. Here Stop only takes away the speed at
            // which they approach, so two bodies that already overlap stay overlapped.
            contacts.Clear();
            foreach (var body in Object.FindObjectsOfType<Rigidbody>()) body.Integrate(step);
            var all = Colliders(AllLayers, QueryTriggerInteraction.Collide).OrderBy(x => x.c.GetInstanceID()).ToList();
            var bodies = all.Select(x => x.c.attachedRigidbody).ToArray();
            var now = new Dictionary<(int, int), (Collider a, Collider b, bool trigger)>();
            var send = new List<Action>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (ra == null && rb == null || ra == rb) continue;
                    var (ca, ga) = all[i]; var (cb, gb) = all[j];
                    bool trig = ca.isTrigger || cb.isTrigger;
                    // Collisions need a non-kinematic body on one side; triggers any body.
                    if (!trig && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
                    if ((ga.Center - gb.Center).magnitude > ga.Reach + gb.Reach + 1e-3f || !ga.Overlaps(gb, out var p)) continue;
                    if (!trig && (rb == null ? gb : ra == null ? ga : null)?.Normal(p).y > 0.5f) (ra ?? rb).m_Grounded = true;
                    var key = (ca.GetInstanceID(), cb.GetInstanceID());
                    bool fresh = !pairs.TryGetValue(key, out var old) || !ReferenceEquals(old.a, ca) || !ReferenceEquals(old.b, cb) || old.trigger != trig;
                    if (!trig) contacts.Add((ra, rb, gb.Normal(p)));
                    now[key] = (ca, cb, trig);
                    if (trig) { string m = fresh ? "OnTriggerEnter" : "OnTriggerStay"; send.Add(() => { Tell(ca, m, cb); Tell(cb, m, ca); }); }
                    else if (fresh)
                    {
                        // Only OnCollisionEnter is sent, on the first step of a contact. A pair
                        // that stays in contact or separates gets no OnCollisionStay or
                        // OnCollisionExit, both of which Unity sends.
                        Collision ha = Hit(ca, cb, gb, p, ra, rb), hb = Hit(cb, ca, ga, p, rb, ra);
                        send.Add(() => { Tell(ca, "OnCollisionEnter", ha); Tell(cb, "OnCollisionEnter", hb); });
                    }
                }
            // As in Unity, a collider disabled or destroyed inside a trigger gets no exit message.
            foreach (var (key, (a, b, trig)) in pairs)
                if (trig && !now.ContainsKey(key) && a.Live && b.Live) send.Add(() => { Tell(a, "OnTriggerExit", b); Tell(b, "OnTriggerExit", a); });
            pairs = now;
            foreach (var s in send) s();
        }

        static readonly List<(Rigidbody a, Rigidbody b, Vector3 n)> contacts = new();

        // Takes away the speed at which a and b approach along n (the normal out of b's collider), shared by their masses.
        static void Stop(Rigidbody a, Rigidbody b, Vector3 n)
        {
            // The response is fully inelastic and has no friction, so a body sliding on a static
            // collider keeps its sideways speed, whereas Unity's default physic material applies
            // friction.
            float ia = a != null && !a.isKinematic ? 1 / a.mass : 0, ib = b != null && !b.isKinematic ? 1 / b.mass : 0;
            float vn = Vector3.Dot((a != null ? a.velocity : Vector3.zero) - (b != null ? b.velocity : Vector3.zero), n);
            if (vn >= 0 || ia + ib == 0) return;
            if (ia > 0) a.velocity -= n * (vn * ia / (ia + ib));
            if (ib > 0) b.velocity += n * (vn * ib / (ia + ib));
        }

        /// <summary>
        /// Each Collision carries exactly one contact point: the midpoint that Overlaps found.
        /// Unity may report several contacts for one collision.
        /// </summary>
        static Collision Hit(Collider self, Collider other, Geo otherShape, Vector3 p, Rigidbody mine, Rigidbody theirs) => new Collision
        {
            collider = other, rigidbody = theirs,
            relativeVelocity = (theirs != null ? theirs.velocity : Vector3.zero) - (mine != null ? mine.velocity : Vector3.zero),
            contacts = new[] { new ContactPoint { point = p, normal = otherShape.Normal(p), thisCollider = self, otherCollider = other } }
        };

        // Sent to the collider's object and, when different, to its body's object.
        static void Tell(Collider c, string message, object arg)
        {
            if (c == null) return;
            var body = c.attachedRigidbody; var go = c.gameObject;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            if (body != null && body.gameObject != go) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
