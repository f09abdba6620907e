// Stand-in for the Unity engine: Physics (simulation step, trigger/collision messages, raycasts and overlap queries).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        const float Skin = 1e-5f;      // overlaps smaller than this are touching, not penetrating
        const float Contact = 0.01f;   // solids closer than this keep a collision contact
        /// <summary>
        /// Unity takes friction from the colliders' physic materials; this stub uses this one value
        /// for every body that was pushed upward out of something during the step.
        /// </summary>
        const float Friction = 0.6f;

        internal static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool autoSimulation { get; set; } = true;

        struct Pair
        {
            public Collider a, b;
            public bool trigger;
        }

        static Dictionary<long, Pair> touching = new Dictionary<long, Pair>();
        static readonly HashSet<int> ignoredLayers = new HashSet<int>();

        static Physics()
        {
            Engine.resetting += () => { autoSimulation = true; touching.Clear(); ignoredLayers.Clear(); };
        }

        // The project's layer collision matrix, set by the host: colliders on two ignored layers never touch.
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            int key = Mathf.Min(layer1, layer2) * 32 + Mathf.Max(layer1, layer2);
            if (ignore) ignoredLayers.Add(key);
            else ignoredLayers.Remove(key);
        }

        static bool Ignored(Collider a, Collider b)
        {
            int l1 = a.gameObject.layer, l2 = b.gameObject.layer;
            return ignoredLayers.Contains(Mathf.Min(l1, l2) * 32 + Mathf.Max(l1, l2));
        }

        internal static void EngineStep(float dt) { Simulate(dt); }

        public static void Simulate(float step)
        {
            if (step <= 0) return;
            var bodies = new List<Rigidbody>();
            var bodyOf = new Dictionary<GameObject, Rigidbody>(ReferenceEqualityComparer.Instance);
            foreach (var rb in Rigidbody.all.ToArray())
            {
                if (rb == null || !rb.gameObject.activeInHierarchy) continue;
                bodies.Add(rb);
                if (!bodyOf.ContainsKey(rb.gameObject)) bodyOf.Add(rb.gameObject, rb);
            }

            var start = new Vector3[bodies.Count];
            for (int i = 0; i < bodies.Count; i++)
            {
                start[i] = bodies[i].position;
                Integrate(bodies[i], step);
            }

            var cols = new List<Collider>();
            foreach (var c in Collider.all)
                if (c.Counted) cols.Add(c);
            int n = cols.Count;
            var shapes = new Shape[n];
            var owner = new Rigidbody[n];
            for (int i = 0; i < n; i++)
            {
                shapes[i] = cols[i].WorldShape();
                for (Transform t = cols[i].transform; t != null && owner[i] == null; t = t.parent)
                    bodyOf.TryGetValue(t.gameObject, out owner[i]);
            }

            var grounded = new HashSet<Rigidbody>(ReferenceEqualityComparer.Instance);
            for (int pass = 0; pass < 4; pass++)
            {
                bool pushed = false;
                for (int i = 0; i < n; i++)
                {
                    var rb = owner[i];
                    if (rb == null || rb.isKinematic || cols[i].isTrigger) continue;
                    // Deepest overlaps first, so a body sliding along a row of tiles is not caught on their seams.
                    var hits = new List<KeyValuePair<float, int>>();
                    for (int j = 0; j < n; j++)
                        if (!ReferenceEquals(owner[j], rb) && !cols[j].isTrigger && !Ignored(cols[i], cols[j]) && Near(shapes[i], shapes[j], 0) && Shape.Depth(shapes[i], shapes[j]) > Skin)
                            hits.Add(new KeyValuePair<float, int>(Volume(shapes[i], shapes[j]), j));
                    hits.Sort((x, y) => y.Key.CompareTo(x.Key));
                    foreach (var h in hits)
                    {
                        int j = h.Value;
                        Vector3 push;
                        // Contacts are solved only by moving the body out of the overlap and
                        // removing its velocity into the push; unlike Unity, there is no bounce
                        // and mass plays no part.
                        if (Shape.Depth(shapes[i], shapes[j]) <= Skin || !PushOut(rb, shapes[i], shapes[j], owner[j] is object, out push)) continue;
                        rb.transform.position = rb.transform.position + push;
                        for (int k = 0; k < n; k++)
                            if (ReferenceEquals(owner[k], rb)) shapes[k].Move(push);
                        Vector3 v = rb.linear;
                        if (Vector3.Dot(v, push) < 0) rb.linear = v - push.normalized * Vector3.Dot(v, push.normalized);
                        if (push.y > 0) grounded.Add(rb);
                        pushed = true;
                    }
                }
                if (!pushed) break;
            }

            for (int i = 0; i < bodies.Count; i++)
            {
                var rb = bodies[i];
                if (grounded.Contains(rb)) ApplyFriction(rb, step);
                float moved = (rb.position - start[i]).magnitude;
                // Unity puts a body to sleep when its energy falls below Rigidbody.sleepThreshold
                // and then stops simulating it; here a body counts as sleeping after StepsToSleep
                // slow, nearly still steps, and only its velocity is zeroed, so Integrate still
                // applies gravity to it each step.
                if (rb.linear.sqrMagnitude < 0.05f * 0.05f && moved < 1e-3f)
                {
                    rb.quietSteps++;
                    if (rb.quietSteps >= Rigidbody.StepsToSleep) rb.linear = Vector3.zero;
                }
                else rb.quietSteps = 0;
            }

            Contacts(cols, shapes, owner);
        }

        static void Integrate(Rigidbody rb, float dt)
        {
            Transform t = rb.transform;
            if (rb.isKinematic)
            {
                if (rb.hasMove) t.position = rb.move;
                rb.hasMove = false;
                return;
            }
            Vector3 v = rb.linear;
            if (rb.useGravity) v += gravity * dt;
            v *= Mathf.Clamp01(1f - rb.drag * dt);
            v = rb.Constrain(v);
            rb.linear = v;
            Vector3 w = rb.angularVelocity * Mathf.Clamp01(1f - 0.05f * dt);
            if (rb.Frozen(3)) w.x = 0;
            if (rb.Frozen(4)) w.y = 0;
            if (rb.Frozen(5)) w.z = 0;
            if (w.magnitude > rb.maxAngularVelocity) w = w.normalized * rb.maxAngularVelocity;
            // Angular velocity is stored and damped but never turns the transform in this stub,
            // whereas Unity rotates the body by it each step.
            rb.angularVelocity = w;
            // A frozen axis holds against MovePosition too, so a body kept on the floor stays on it.
            Vector3 p = rb.hasMove ? t.position + rb.Constrain(rb.move - t.position) : t.position;
            rb.hasMove = false;
            t.position = p + v * dt;
        }

        static void ApplyFriction(Rigidbody rb, float dt)
        {
            Vector3 v = rb.linear;
            var flat = new Vector3(v.x, 0, v.z);
            float speed = flat.magnitude;
            if (speed == 0) return;
            float slow = Friction * -gravity.y * dt;
            float next = speed > 1f ? speed - slow : speed * Mathf.Clamp01(1f - slow);
            flat *= Mathf.Max(0, next) / speed;
            rb.linear = new Vector3(flat.x, v.y, flat.z);
        }

        // Smallest push that takes the body's shape a out of b. If that axis is frozen, a body slides along a free
        // axis out of another body, but stays where it is against a static collider.
        static bool PushOut(Rigidbody rb, in Shape a, in Shape b, bool otherIsBody, out Vector3 push)
        {
            push = Vector3.zero;
            float best = float.MaxValue, bestFree = float.MaxValue;
            int axis = -1, freeAxis = -1;
            var depth = new float[3];
            for (int i = 0; i < 3; i++)
            {
                bool positive = Shape.Get(a.center, i) >= Shape.Get(b.center, i);
                float d = positive ? Shape.Get(b.max, i) - Shape.Get(a.min, i) : Shape.Get(a.max, i) - Shape.Get(b.min, i);
                depth[i] = positive ? d : -d;
                if (d <= 0) return false;
                if (d < best) { best = d; axis = i; }
                if (!rb.Frozen(i) && d < bestFree) { bestFree = d; freeAxis = i; }
            }
            if (rb.Frozen(axis))
            {
                if (!otherIsBody || freeAxis < 0) return false;
                axis = freeAxis;
            }
            push = Shape.Axis(axis, depth[axis]);
            return true;
        }

        static float Volume(in Shape a, in Shape b)
        {
            float v = 1;
            for (int i = 0; i < 3; i++)
                v *= Mathf.Max(0, Mathf.Min(Shape.Get(a.max, i), Shape.Get(b.max, i)) - Mathf.Max(Shape.Get(a.min, i), Shape.Get(b.min, i)));
            return v;
        }

        static bool Near(in Shape a, in Shape b, float margin)
        {
            return a.min.x <= b.max.x + margin && b.min.x <= a.max.x + margin
                && a.min.y <= b.max.y + margin && b.min.y <= a.max.y + margin
                && a.min.z <= b.max.z + margin && b.min.z <= a.max.z + margin;
        }

        // Compares this step's touching pairs with the last step's and sends the trigger and collision messages.
        static void Contacts(List<Collider> cols, Shape[] shapes, Rigidbody[] owner)
        {
            int n = cols.Count;
            var now = new Dictionary<long, Pair>();
            for (int i = 0; i < n; i++)
            {
                if (owner[i] is null) continue;
                for (int j = 0; j < n; j++)
                {
                    if (i == j || ReferenceEquals(owner[j], owner[i]) || (owner[j] is object && cols[j].id < cols[i].id)) continue;
                    if (!Near(shapes[i], shapes[j], Contact) || Ignored(cols[i], cols[j])) continue;
                    bool trigger = cols[i].isTrigger || cols[j].isTrigger;
                    float depth = Shape.Depth(shapes[i], shapes[j]);
                    if (trigger ? depth <= Skin : depth <= -Contact) continue;
                    if (!trigger && owner[i].isKinematic && (owner[j] == null || owner[j].isKinematic)) continue;
                    Collider a = cols[i], b = cols[j];
                    if (a.id > b.id) { var x = a; a = b; b = x; }
                    now[((long)a.id << 32) | (uint)b.id] = new Pair { a = a, b = b, trigger = trigger };
                }
            }

            var events = new List<KeyValuePair<string, Pair>>();
            // Only OnCollisionEnter is sent for solid contacts; Unity also sends OnCollisionStay
            // while they touch and OnCollisionExit when they part, which this stub never does.
            foreach (var kv in now)
            {
                Pair old;
                bool had = touching.TryGetValue(kv.Key, out old) && old.trigger == kv.Value.trigger;
                if (kv.Value.trigger) events.Add(new KeyValuePair<string, Pair>(had ? "OnTriggerStay" : "OnTriggerEnter", kv.Value));
                else if (!had) events.Add(new KeyValuePair<string, Pair>("OnCollisionEnter", kv.Value));
            }
            foreach (var kv in touching)
            {
                var p = kv.Value;
                if (p.trigger && !now.ContainsKey(kv.Key) && p.a.Counted && p.b.Counted)
                    events.Add(new KeyValuePair<string, Pair>("OnTriggerExit", p));
            }
            touching = now;

            foreach (var e in events)
            {
                Send(e.Key, e.Value.a, e.Value.b);
                Send(e.Key, e.Value.b, e.Value.a);
            }
        }

        static void Send(string message, Collider to, Collider other)
        {
            if (!to.Counted || other == null) return;
            object arg = other;
            if (message == "OnCollisionEnter") arg = new Collision(other);
            GameObject go = to.gameObject;
            go.EngineSendMessage(message, arg);
            Rigidbody rb = to.attachedRigidbody;
            if (rb != null && rb.gameObject != go && rb.gameObject.activeInHierarchy)
                rb.gameObject.EngineSendMessage(message, arg);
        }

        // Queries (triggers included, as with Unity's default settings).

        static bool InMask(Collider c, int layerMask) { return (layerMask & (1 << c.gameObject.layer)) != 0; }

        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, bool all)
        {
            var hits = new List<RaycastHit>();
            if (direction.sqrMagnitude == 0) return hits;
            Vector3 d = direction.normalized;
            foreach (var c in Collider.all)
            {
                if (!c.Counted || !InMask(c, layerMask)) continue;
                Shape s = c.WorldShape();
                bool inside = radius > 0 ? Shape.Depth(Shape.Ball(origin, radius), s) > Skin : s.Contains(origin);
                if (inside)
                {
                    if (all) hits.Add(new RaycastHit { hitCollider = c, hitDistance = 0, hitPoint = Vector3.zero, hitNormal = -d });
                    continue;
                }
                float t;
                Vector3 normal;
                if (!s.Cast(origin, d, radius, out t, out normal) || t > maxDistance) continue;
                hits.Add(new RaycastHit { hitCollider = c, hitDistance = t, hitPoint = origin + d * t - normal * radius, hitNormal = normal });
            }
            hits.Sort((x, y) => x.hitDistance.CompareTo(y.hitDistance));
            return hits;
        }

        static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -5)
        {
            return Cast(origin, direction, 0, maxDistance, layerMask, false).Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5)
        {
            return First(Cast(origin, direction, 0, maxDistance, layerMask, false), out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5)
        {
            return First(Cast(ray.origin, ray.direction, 0, maxDistance, layerMask, false), out hitInfo);
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5)
        {
            return First(Cast(ray.origin, ray.direction, radius, maxDistance, layerMask, false), out hitInfo);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5)
        {
            return First(Cast(origin, direction, radius, maxDistance, layerMask, false), out hitInfo);
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -5)
        {
            return Cast(origin, direction, radius, maxDistance, layerMask, true).ToArray();
        }

        static Collider[] Overlap(Shape query, int layerMask)
        {
            var found = new List<Collider>();
            foreach (var c in Collider.all)
                if (c.Counted && InMask(c, layerMask) && Shape.Depth(query, c.WorldShape()) > Skin) found.Add(c);
            return found.ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            return Overlap(Shape.Ball(position, radius), layerMask);
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = -1)
        {
            var h = new Vector3(Mathf.Abs(halfExtents.x), Mathf.Abs(halfExtents.y), Mathf.Abs(halfExtents.z));
            return Overlap(Shape.Turned(center, orientation, h), layerMask);
        }
    }
}
