// Plain stand-in for Unity's physics, written for this project: rigidbodies move by their velocity each
// fixed step, sphere and capsule colliders, raycasts and overlap queries honouring layer masks,
// OnCollisionEnter / OnTriggerEnter / OnTriggerExit when overlapping colliders involve a rigidbody, and a
// body resting on a collider without a rigidbody (a planet) is held at its surface.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity also has Acceleration and VelocityChange modes; this stub only has Force and Impulse.
    /// </summary>
    public enum ForceMode { Force, Impulse }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool freezeRotation { get; set; }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Impulse: velocity += force / mass; break;
            }
        }
        /// <summary>
        /// The position changes at once here, where Unity applies MovePosition during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        /// <summary>The shape as a world segment swept by a radius (a sphere's segment is one point).</summary>
        internal virtual void Segment(out Vector3 a, out Vector3 b, out float r) { a = b = transform.position; r = 0f; }
        /// <summary>Signed distance from a world point to this collider's surface.</summary>
        internal float Distance(Vector3 p, out Vector3 normal)
        {
            Segment(out Vector3 a, out Vector3 b, out float r);
            Vector3 ab = b - a;
            float t = ab.sqrMagnitude > 0 ? Mathf.Clamp01(Vector3.Dot(p - a, ab) / ab.sqrMagnitude) : 0f;
            Vector3 d = p - (a + ab * t);
            normal = d.magnitude > 0 ? d.normalized : Vector3.up;
            return d.magnitude - r;
        }
        internal static float MaxAbs(float a, float b) { return Math.Max(Math.Abs(a), Math.Abs(b)); }
    }

    public sealed class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
        internal override void Segment(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = transform.lossyScale;
            a = b = transform.TransformPoint(center);
            r = radius * MaxAbs(MaxAbs(s.x, s.y), s.z);
        }
    }

    public sealed class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        public Vector3 center { get; set; }
        internal override void Segment(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = transform.lossyScale;
            Vector3 axis = direction == 0 ? Vector3.right : direction == 1 ? Vector3.up : Vector3.forward;
            float along = direction == 0 ? Math.Abs(s.x) : direction == 1 ? Math.Abs(s.y) : Math.Abs(s.z);
            float across = direction == 0 ? MaxAbs(s.y, s.z) : direction == 1 ? MaxAbs(s.x, s.z) : MaxAbs(s.x, s.y);
            r = radius * across;
            float half = Math.Max(0f, height * along / 2f - r);
            Vector3 c = transform.TransformPoint(center);
            Vector3 worldAxis = transform.TransformDirection(axis).normalized;
            a = c - worldAxis * half;
            b = c + worldAxis * half;
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly bool[,] ignoredLayers = new bool[32, 32];

        /// <summary>The project's layer collision matrix: colliders on these two layers never touch.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { ignoredLayers[layer1, layer2] = ignoredLayers[layer2, layer1] = ignore; }

        internal static void Reset() { touching.Clear(); }

        static IEnumerable<Collider> All()
        {
            foreach (GameObject go in Engine.Objects.ToList())
                if (go.activeInHierarchy)
                    foreach (Collider c in go.GetComponents<Collider>())
                        if (c.enabled) yield return c;
        }

        static bool Passes(Collider c, int layerMask, QueryTriggerInteraction q)
        {
            if (((1 << c.gameObject.layer) & layerMask) == 0) return false;
            return !(c.isTrigger && q == QueryTriggerInteraction.Ignore);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return Raycast(origin, direction, out _, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask, q);
            hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
            return hits.Length > 0;
        }

        /// <summary>Sphere-traces each collider's distance field along the ray; colliders the ray starts in are skipped.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            if (direction.sqrMagnitude == 0) return hits.ToArray();
            Vector3 dir = direction.normalized;
            float limit = Math.Min(maxDistance, 100000f);
            foreach (Collider c in All())
            {
                if (!Passes(c, layerMask, q)) continue;
                float t = 0f;
                if (c.Distance(origin, out _) <= 0f) continue;
                // The trace gives up after 200 steps or 100000 units, so a ray grazing a surface
                // can miss it, where Unity's raycasts test the shapes exactly.
                for (int i = 0; i < 200 && t <= limit; i++)
                {
                    float d = c.Distance(origin + dir * t, out Vector3 n);
                    if (d < 1e-4f)
                    {
                        hits.Add(new RaycastHit { normal = n, distance = t, collider = c });
                        break;
                    }
                    t += d;
                }
            }
            return hits.ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, ~0); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            return All().Where(c => Passes(c, layerMask, q) && c.Distance(position, out _) <= radius).ToArray();
        }

        /// <summary>One fixed step: moves rigidbodies by their velocity, then sends contact messages.</summary>
        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.Objects.ToList())
            {
                if (!go.activeInHierarchy) continue;
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb == null || rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                if (rb.drag > 0) rb.velocity *= Math.Max(0f, 1f - rb.drag * dt);
                // Only position moves: no angular velocity or rotation is simulated, unlike Unity.
                go.transform.position += rb.velocity * dt;
            }
            List<Collider> all = All().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null) continue;
                    if (ra != null && ra == rb) continue;
                    if (ignoredLayers[a.gameObject.layer, b.gameObject.layer]) continue;
                    if (!Overlap(a, b, out Vector3 point, out Vector3 normal)) continue;
                    // Only a solid contact between a rigidbody and a collider without one is
                    // pushed apart; Unity also resolves contacts between two rigidbodies, which
                    // here pass through each other.
                    if (!a.isTrigger && !b.isTrigger && (ra == null || rb == null))
                        Separate(ra ?? rb, ra != null ? normal : -normal, -b.Distance(point, out _));
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    // A kinematic body touching a collider without a rigidbody still gets
                    // OnCollisionEnter here, where Unity sends collision messages only when a
                    // non-kinematic rigidbody is involved.
                    if (a.isTrigger || b.isTrigger)
                    {
                        Tell(a, "OnTriggerEnter", b);
                        Tell(b, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Tell(a, "OnCollisionEnter", new Collision { collider = b });
                        Tell(b, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            // Only trigger exits are sent; Unity also sends OnCollisionExit and the Stay messages,
            // which this stub never does.
            foreach (var pair in touching)
                if (!now.Contains(pair) && pair.Item1 && pair.Item2 && (pair.Item1.isTrigger || pair.Item2.isTrigger))
                {
                    Tell(pair.Item1, "OnTriggerExit", pair.Item2);
                    Tell(pair.Item2, "OnTriggerExit", pair.Item1);
                }
            touching = now;
        }

        /// <summary>A solid contact with a collider that has no rigidbody: the body is pushed out and stops moving into it.</summary>
        static void Separate(Rigidbody body, Vector3 towardOther, float depth)
        {
            if (body.isKinematic) return;
            body.transform.position -= towardOther * depth;
            float into = Vector3.Dot(body.velocity, towardOther);
            if (into > 0) body.velocity -= towardOther * into;
        }

        static void Tell(Collider c, string message, object arg)
        {
            if (!c) return;
            Engine.Send(c.gameObject, message, arg);
            Rigidbody rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) Engine.Send(rb.gameObject, message, arg);
        }

        /// <summary>Two swept segments overlap when their closest points are nearer than the radii together.</summary>
        static bool Overlap(Collider a, Collider b, out Vector3 point, out Vector3 normal)
        {
            a.Segment(out Vector3 p1, out Vector3 q1, out float r1);
            b.Segment(out Vector3 p2, out Vector3 q2, out float r2);
            Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
            float aa = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, r), s = 0f, t = 0f;
            if (aa > 1e-6f || e > 1e-6f)
            {
                if (aa <= 1e-6f) t = Mathf.Clamp01(f / e);
                else
                {
                    float c = Vector3.Dot(d1, r);
                    if (e <= 1e-6f) s = Mathf.Clamp01(-c / aa);
                    else
                    {
                        float bb = Vector3.Dot(d1, d2), denom = aa * e - bb * bb;
                        s = denom != 0 ? Mathf.Clamp01((bb * f - c * e) / denom) : 0f;
                        t = (bb * s + f) / e;
                        if (t < 0) { t = 0; s = Mathf.Clamp01(-c / aa); }
                        else if (t > 1) { t = 1; s = Mathf.Clamp01((bb - c) / aa); }
                    }
                }
            }
            Vector3 c1 = p1 + d1 * s, c2 = p2 + d2 * t;
            Vector3 between = c2 - c1;
            normal = between.magnitude > 0 ? between.normalized : Vector3.up;
            point = c1 + normal * r1;
            return between.magnitude <= r1 + r2;
        }
    }
}
