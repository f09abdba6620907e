// Stand-in for the Unity engine: Rigidbody and the Box / Sphere / Capsule colliders.
using System.Collections.Generic;

namespace UnityEngine
{
    // World shape of a collider: a sphere, or an axis-aligned box (boxes and capsules, rotations in 90 degree steps).
    internal struct Shape
    {
        public bool sphere;
        public Vector3 center;
        public float radius;
        public Vector3 min, max;

        public static Shape Box(Vector3 center, Vector3 half)
        {
            return new Shape { center = center, min = center - half, max = center + half };
        }

        public static Shape Ball(Vector3 center, float radius)
        {
            var h = new Vector3(radius, radius, radius);
            return new Shape { sphere = true, center = center, radius = radius, min = center - h, max = center + h };
        }

        // Box with half size h turned by q, as its world axis-aligned box.
        public static Shape Turned(Vector3 center, Quaternion q, Vector3 h)
        {
            // Unity collides a rotated box by its true orientation; here any rotation turns it
            // into the axis-aligned box around it, so a unit cube turned 45 degrees about y gets
            // half size 0.5*0.707+0.5*0.707 ≈ 0.707 on x and z and collides as a larger box.
            if (q.x == 0 && q.y == 0 && q.z == 0) return Box(center, h);
            Vector3 ex = q * new Vector3(h.x, 0, 0), ey = q * new Vector3(0, h.y, 0), ez = q * new Vector3(0, 0, h.z);
            return Box(center, new Vector3(
                Mathf.Abs(ex.x) + Mathf.Abs(ey.x) + Mathf.Abs(ez.x),
                Mathf.Abs(ex.y) + Mathf.Abs(ey.y) + Mathf.Abs(ez.y),
                Mathf.Abs(ex.z) + Mathf.Abs(ey.z) + Mathf.Abs(ez.z)));
        }

        public void Move(Vector3 d) { center += d; min += d; max += d; }

        internal static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

        internal static Vector3 Axis(int i, float f) { return i == 0 ? new Vector3(f, 0, 0) : i == 1 ? new Vector3(0, f, 0) : new Vector3(0, 0, f); }

        static Vector3 Clamp(Vector3 p, Vector3 lo, Vector3 hi)
        {
            return new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z));
        }

        // > 0: penetration depth; < 0: separation (along the nearest axis for boxes).
        public static float Depth(in Shape a, in Shape b)
        {
            if (a.sphere && b.sphere) return a.radius + b.radius - (a.center - b.center).magnitude;
            if (a.sphere) return SphereBox(a, b);
            if (b.sphere) return SphereBox(b, a);
            return BoxDepth(a, b);
        }

        static float BoxDepth(in Shape a, in Shape b)
        {
            float d = float.MaxValue;
            for (int i = 0; i < 3; i++)
                d = Mathf.Min(d, Mathf.Min(Get(a.max, i) - Get(b.min, i), Get(b.max, i) - Get(a.min, i)));
            return d;
        }

        static float SphereBox(in Shape s, in Shape b)
        {
            Vector3 p = Clamp(s.center, b.min, b.max);
            float dist = (s.center - p).magnitude;
            if (dist > 0) return s.radius - dist;
            float inside = float.MaxValue;
            for (int i = 0; i < 3; i++)
                inside = Mathf.Min(inside, Mathf.Min(Get(s.center, i) - Get(b.min, i), Get(b.max, i) - Get(s.center, i)));
            return s.radius + inside;
        }

        public bool Contains(Vector3 p)
        {
            if (sphere) return (p - center).sqrMagnitude < radius * radius;
            return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
        }

        // Sweeps a sphere of radius r (0: a ray) from o along the unit direction d; boxes are grown by r.
        public bool Cast(Vector3 o, Vector3 d, float r, out float t, out Vector3 normal)
        {
            t = 0;
            normal = Vector3.zero;
            if (sphere)
            {
                float R = radius + r;
                Vector3 m = o - center;
                float b = Vector3.Dot(m, d), c = m.sqrMagnitude - R * R;
                if (c > 0 && b > 0) return false;
                float disc = b * b - c;
                if (disc < 0) return false;
                t = Mathf.Max(0, -b - Mathf.Sqrt(disc));
                normal = (o + d * t - center).normalized;
                return true;
            }
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                float oi = Get(o, i), di = Get(d, i), lo = Get(min, i) - r, hi = Get(max, i) + r;
                if (Mathf.Abs(di) < 1e-9f)
                {
                    if (oi < lo || oi > hi) return false;
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                float s = -1;
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; s = 1; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmax < 0) return false;
            if (tmin < 0)
            {
                // Starts within reach of the box (a corner or a touching face): a hit only when heading into it.
                Vector3 p = Clamp(o, min, max);
                if (Vector3.Dot(d, p - o) <= 1e-6f) return false;
                normal = (o - p).normalized;
                return true;
            }
            t = tmin;
            normal = Axis(axis, sign);
            return true;
        }
    }

    public class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();
        static int nextId;

        internal int id;
        bool colliderEnabled = true;
        bool trigger;

        public bool enabled { get { return colliderEnabled; } set { colliderEnabled = value; } }

        public bool isTrigger { get { return trigger; } set { trigger = value; } }

        public Bounds bounds
        {
            get
            {
                var s = WorldShape();
                return new Bounds(s.center, s.max - s.min);
            }
        }

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal bool Counted { get { return colliderEnabled && this != null && gameObject.activeInHierarchy; } }

        internal virtual Shape WorldShape() { return Shape.Box(transform.position, Vector3.zero); }

        internal override void EngineAwake()
        {
            id = ++nextId;
            Register();
        }

        internal override void EngineCopyFrom(Component source) { id = ++nextId; }

        internal override void EngineEnable() { Register(); }

        internal override void EngineDestroy() { Unlist(all, this); }

        void Register()
        {
            if (id == 0) id = ++nextId;
            if (all.FindIndex(c => ReferenceEquals(c, this)) < 0) all.Add(this);
        }

        internal static void Unlist<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(c => ReferenceEquals(c, item));
            if (i >= 0) list.RemoveAt(i);
        }

        internal static Vector3 WorldScale(Transform t)
        {
            Vector3 s = Vector3.one;
            for (; t != null; t = t.parent)
            {
                Vector3 l = t.localScale;
                s = new Vector3(s.x * l.x, s.y * l.y, s.z * l.z);
            }
            return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
        }

        // World AABB of a local box (center, half size) under this transform.
        internal Shape LocalBox(Vector3 localCenter, Vector3 half)
        {
            Transform t = transform;
            Vector3 s = WorldScale(t);
            Quaternion q = t.rotation;
            var h = new Vector3(Mathf.Abs(half.x) * s.x, Mathf.Abs(half.y) * s.y, Mathf.Abs(half.z) * s.z);
            var lc = new Vector3(localCenter.x * s.x, localCenter.y * s.y, localCenter.z * s.z);
            return Shape.Turned(t.position + q * lc, q, h);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Shape WorldShape() { return LocalBox(center, size * 0.5f); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Shape WorldShape()
        {
            Transform t = transform;
            Vector3 s = WorldScale(t);
            Vector3 c = t.position + t.rotation * new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
            return Shape.Ball(c, Mathf.Abs(radius) * Mathf.Max(s.x, Mathf.Max(s.y, s.z)));
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        // Treated as its box: the radius on the two cross axes, half the height along its direction.
        internal override Shape WorldShape()
        {
            Vector3 s = WorldScale(transform);
            int dir = Mathf.Clamp(direction, 0, 2);
            float cross = 0;
            for (int i = 0; i < 3; i++)
                if (i != dir) cross = Mathf.Max(cross, Shape.Get(s, i));
            float r = Mathf.Abs(radius) * cross, along = Mathf.Max(Mathf.Abs(height) * 0.5f * Shape.Get(s, dir), r);
            // LocalBox applies the scale; pass the half size already scaled, divided back per axis.
            var half = new Vector3(r, r, r) + Shape.Axis(dir, along - r);
            half = new Vector3(Div(half.x, s.x), Div(half.y, s.y), Div(half.z, s.z));
            return LocalBox(center, half);
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
    }

    public class Rigidbody : Component
    {
        internal static readonly List<Rigidbody> all = new List<Rigidbody>();
        internal const int StepsToSleep = 10;

        internal Vector3 linear;
        Vector3 angular;
        internal bool hasMove;
        internal Vector3 move;
        internal int quietSteps;

        public Vector3 velocity
        {
            get { return linear; }
            set { linear = value; if (value.sqrMagnitude > 0) quietSteps = 0; }
        }

        public Vector3 angularVelocity { get { return angular; } set { angular = value; } }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public float drag { get; set; }
        public float mass { get; set; } = 1f;
        public float maxAngularVelocity { get; set; } = 7f;
        public RigidbodyConstraints constraints { get; set; }
        /// <summary>
        /// Stored only: Simulate moves bodies first and then resolves overlaps, with no continuous
        /// sweep, so a fast body can pass through a thin collider whatever mode is set, unlike
        /// Unity's continuous modes.
        /// </summary>
        public CollisionDetectionMode collisionDetectionMode { get; set; }

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set
            {
                if (value) constraints |= RigidbodyConstraints.FreezeRotation;
                else constraints &= ~RigidbodyConstraints.FreezeRotation;
            }
        }

        /// <summary>
        /// Unity's Rigidbody.position moves the body and updates the transform after the next
        /// simulation step; this stub writes the transform at once.
        /// </summary>
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        public void MovePosition(Vector3 position)
        {
            move = position;
            hasMove = true;
            quietSteps = 0;
        }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            linear += Change(force, mode);
            quietSteps = 0;
        }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (isKinematic) return;
            angular += Change(torque, mode);
            quietSteps = 0;
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode) { AddTorque(transform.rotation * torque, mode); }

        public bool IsSleeping() { return quietSteps >= StepsToSleep; }

        Vector3 Change(Vector3 v, ForceMode mode)
        {
            float m = mass > 0 ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Impulse: return v / m;
                case ForceMode.VelocityChange: return v;
                case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
                default: return v * (Time.fixedDeltaTime / m);
            }
        }

        internal bool Frozen(int axis) { return ((int)constraints & (2 << axis)) != 0; }

        internal Vector3 Constrain(Vector3 v)
        {
            return new Vector3(Frozen(0) ? 0 : v.x, Frozen(1) ? 0 : v.y, Frozen(2) ? 0 : v.z);
        }

        internal override void EngineAwake()
        {
            hasMove = false;
            quietSteps = 0;
            if (all.FindIndex(b => ReferenceEquals(b, this)) < 0) all.Add(this);
        }

        internal override void EngineDestroy() { Collider.Unlist(all, this); }

        internal override void EngineCopyFrom(Component source)
        {
            hasMove = false;
            quietSteps = 0;
        }
    }
}
