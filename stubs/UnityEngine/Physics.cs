// Stand-in for Unity's physics: box colliders (oriented boxes), rigidbodies (values only, nothing is
// simulated), ray/sphere/line queries with layer masks, and OnTriggerEnter/OnCollisionEnter when two
// colliders start to overlap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public struct Ray
    {
        Vector3 dir;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
        public Vector3 origin { get; set; }
        public Vector3 direction { get => dir; set => dir = value.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider ? collider.attachedRigidbody : null;
        // As in Unity: the rigidbody's transform if there is one, else the collider's.
        public Transform transform => rigidbody ? rigidbody.transform : collider ? collider.transform : null;
    }

    public class Collision
    {
        internal Collision(Collider other) { collider = other; }
        public Collider collider { get; }
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public GameObject gameObject => rigidbody ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
    }

    public sealed class Rigidbody : Component
    {
        public float mass = 1f;
        public bool isKinematic, freezeRotation;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal abstract Box GetBox();
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Box GetBox()
        {
            var t = transform;
            var r = t.rotation;
            var s = Vector3.Scale(size, t.lossyScale) * 0.5f;
            return new Box
            {
                c = t.TransformPoint(center),
                ax = new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward },
                h = new[] { Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z) },
            };
        }
    }

    // An oriented box in world space: centre, unit axes and half extents.
    internal struct Box
    {
        public Vector3 c;
        public Vector3[] ax;
        public float[] h;

        public Vector3 Closest(Vector3 p)
        {
            var d = p - c;
            var r = c;
            for (int i = 0; i < 3; i++) r += ax[i] * Mathf.Clamp(Vector3.Dot(d, ax[i]), -h[i], h[i]);
            return r;
        }

        // Slab test; a ray that starts inside the box does not hit it.
        public bool Ray(Vector3 o, Vector3 d, float max, out float dist, out Vector3 normal)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            normal = Vector3.zero;
            dist = 0;
            var rel = o - c;
            for (int i = 0; i < 3; i++)
            {
                float e = Vector3.Dot(ax[i], rel), f = Vector3.Dot(ax[i], d);
                if (Math.Abs(f) < 1e-9f)
                {
                    if (Math.Abs(e) > h[i]) return false;
                    continue;
                }
                float t1 = (-h[i] - e) / f, t2 = (h[i] - e) / f;
                if (t1 > t2) { var x = t1; t1 = t2; t2 = x; }
                if (t1 > tmin) { tmin = t1; normal = f > 0 ? -ax[i] : ax[i]; }
                if (t2 < tmax) tmax = t2;
            }
            if (tmin > tmax || tmin < 0 || tmin > max) return false;
            dist = tmin;
            return true;
        }

        // Separating axis test between two oriented boxes (touching counts as overlap).
        public bool Overlaps(Box b)
        {
            var axes = new List<Vector3>(15);
            axes.AddRange(ax);
            axes.AddRange(b.ax);
            foreach (var u in ax) foreach (var v in b.ax) axes.Add(Vector3.Cross(u, v));
            var t = b.c - c;
            foreach (var l in axes)
            {
                if (l.sqrMagnitude < 1e-8f) continue;
                float ra = 0, rb = 0;
                for (int i = 0; i < 3; i++)
                {
                    ra += h[i] * Math.Abs(Vector3.Dot(ax[i], l));
                    rb += b.h[i] * Math.Abs(Vector3.Dot(b.ax[i], l));
                }
                if (Math.Abs(Vector3.Dot(t, l)) > ra + rb + 1e-5f * l.magnitude) return false;
            }
            return true;
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2, DefaultRaycastLayers = ~IgnoreRaycastLayer, AllLayers = ~0;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // Enabled colliders on active scene objects whose layer is in the mask.
        static IEnumerable<Collider> Colliders(int mask)
            => Engine.Live<Collider>().Where(c => c.enabled && (mask & (1 << c.gameObject.layer)) != 0);

        static IEnumerable<RaycastHit> Hits(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            var d = direction.normalized;
            if (d == Vector3.zero) yield break;
            foreach (var c in Colliders(layerMask).ToList())
                if (c.GetBox().Ray(origin, d, maxDistance, out var dist, out var n))
                    yield return new RaycastHit { collider = c, distance = dist, point = origin + d * dist, normal = n };
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => Hits(origin, direction, maxDistance, layerMask).Any();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = Hits(origin, direction, maxDistance, layerMask).OrderBy(h => h.distance).FirstOrDefault();
            return hitInfo.collider != null;
        }

        // As in Unity, the hits come in no set order (here, the colliders' order).
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => Hits(origin, direction, maxDistance, layerMask).ToArray();

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
            => Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
            => Colliders(layerMask).Any(c => (c.GetBox().Closest(position) - position).sqrMagnitude <= radius * radius);

        // A sphere swept along the direction: every collider it touches, with the first contact distance.
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var d = direction.normalized;
            if (float.IsInfinity(maxDistance)) maxDistance = 1e5f;
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders(layerMask).ToList())
            {
                var box = c.GetBox();
                float Gap(float t) { var p = origin + d * t; return (box.Closest(p) - p).magnitude - radius; }
                // The distance to a convex box is convex along a line: find its minimum, then the first touch.
                float lo = 0, hi = maxDistance;
                for (int i = 0; i < 60 && hi - lo > 1e-4f; i++)
                {
                    float m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
                    if (Gap(m1) <= Gap(m2)) hi = m2; else lo = m1;
                }
                float best = (lo + hi) / 2;
                if (Gap(best) > 0) continue;
                lo = 0; hi = best;
                if (Gap(0) > 0)
                    for (int i = 0; i < 60 && hi - lo > 1e-4f; i++) { var m = (lo + hi) / 2; if (Gap(m) > 0) lo = m; else hi = m; }
                else hi = 0;
                // A collider that already touches the sphere at the start gets distance 0, as in
                // Unity. Here, though, the point is the box's closest point and the normal runs
                // from that point to the origin; Unity gives a zero point and a normal opposite to
                // the sweep.
                var centre = origin + d * hi;
                var point = box.Closest(centre);
                hits.Add(new RaycastHit { collider = c, distance = hi, point = point, normal = (centre - point).normalized });
            }
            // Hits are sorted by distance here, while Unity's SphereCastAll returns them in no set
            // order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        /// <summary>
        /// The type is ignored: every primitive gets a unit BoxCollider and no MeshFilter here.
        /// Unity's CreatePrimitive gives a sphere a SphereCollider, a capsule a CapsuleCollider,
        /// and a plane or quad a MeshCollider.
        /// </summary>
        internal static void AddPrimitive(GameObject go, PrimitiveType type)
        {
            go.AddComponent<BoxCollider>();
            go.AddComponent<MeshRenderer>();
        }

        // Called by the engine every frame: enter events for pairs that started to overlap.
        internal static void Step()
        {
            var all = Engine.Live<Collider>().Where(c => c.enabled)
                .Select(c => (c, box: c.GetBox(), rb: c.attachedRigidbody)).ToList();
            var now = new HashSet<(Collider, Collider)>();
            var started = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    var (a, ba, ra) = all[i];
                    var (b, bb, rb) = all[j];
                    // isKinematic is never read, so two kinematic bodies still get
                    // OnCollisionEnter here, which Unity would not send. Pairs that stay together
                    // or come apart get no Stay or Exit message here, unlike Unity.
                    if (!ra && !rb || ra && ra == rb || !ba.Overlaps(bb)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)) && !touching.Contains((b, a))) started.Add((a, b));
                }
            touching = now;
            foreach (var (a, b) in started)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                Send(a, b, trigger);
                Send(b, a, trigger);
            }
        }

        static void Send(Collider self, Collider other, bool trigger)
        {
            if (!self || !other) return;
            var targets = new List<GameObject> { self.gameObject };
            var rb = self.attachedRigidbody;
            if (rb && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (var go in targets)
                if (go) go.SendMessage(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? (object)other : new Collision(other), SendMessageOptions.DontRequireReceiver);
        }
    }
}
