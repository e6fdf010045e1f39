// Stand-in for Unity's physics (UnityEngine): sphere and box colliders in world space (box rotation ignored), trigger messages and sphere queries; no dynamics.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // The Rigidbody on this object or the nearest parent.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        // World shape, set by Refresh: a sphere (centre, radius) or an axis-aligned box (min, max).
        internal bool sphere;
        internal Vector3 centre, min, max;
        internal float worldRadius;

        internal abstract void Refresh();

        internal Vector3 WorldCentre(Vector3 local)
        {
            return transform.position + Vector3.Scale(local, transform.lossyScale);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override void Refresh()
        {
            Vector3 s = transform.lossyScale;
            sphere = true;
            centre = WorldCentre(center);
            worldRadius = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override void Refresh()
        {
            Vector3 h = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
            sphere = false;
            centre = WorldCentre(center);
            min = centre - h;
            max = centre + h;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        /// <summary>
        /// The velocity is only stored and never moves the body, whereas Unity moves a Rigidbody by
        /// its velocity at each physics step.
        /// </summary>
        public Vector3 velocity { get; set; }
    }

    public static class Physics
    {
        public const int AllLayers = -1;

        // Pairs overlapping at the last Step, in the order they began.
        static List<Pair> touching = new List<Pair>();

        static List<Collider> found = new List<Collider>();
        static int foundFrame = -1;

        // Enabled colliders on objects active in the hierarchy (gathered once a frame), with their world shapes now.
        static List<Collider> LiveColliders()
        {
            if (foundFrame != Time.frameCount)
            {
                foundFrame = Time.frameCount;
                found = new List<Collider>();
                foreach (GameObject root in Engine.Roots)
                    found.AddRange(root.GetComponentsInChildren<Collider>());
            }
            var list = new List<Collider>();
            foreach (Collider c in found)
                if (c != null && c.enabled && c.gameObject.activeInHierarchy) { c.Refresh(); list.Add(c); }
            return list;
        }

        static bool SphereBox(Vector3 c, float r, Vector3 min, Vector3 max)
        {
            if (c.x >= min.x && c.x <= max.x && c.y >= min.y && c.y <= max.y && c.z >= min.z && c.z <= max.z) return true;
            float dx = c.x - Math.Max(min.x, Math.Min(c.x, max.x));
            float dy = c.y - Math.Max(min.y, Math.Min(c.y, max.y));
            float dz = c.z - Math.Max(min.z, Math.Min(c.z, max.z));
            return dx * dx + dy * dy + dz * dz < r * r;
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a.sphere && b.sphere) return (a.centre - b.centre).sqrMagnitude < (a.worldRadius + b.worldRadius) * (a.worldRadius + b.worldRadius);
            if (a.sphere) return SphereBox(a.centre, a.worldRadius, b.min, b.max);
            if (b.sphere) return SphereBox(b.centre, b.worldRadius, a.min, a.max);
            return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;
        }

        // Called by the frame loop first thing each frame: OnTriggerEnter / OnTriggerExit for pairs that start or stop
        // overlapping, where at least one side has a Rigidbody. A pair whose collider was disabled, destroyed or
        // deactivated is forgotten without a message.
        internal static void Step()
        {
            List<Collider> live = LiveColliders();
            var liveSet = new HashSet<Collider>(live, RefComparer.Instance);
            var bodies = new Rigidbody[live.Count];
            for (int i = 0; i < live.Count; i++) bodies[i] = live[i].attachedRigidbody;

            var now = new List<Pair>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    // isTrigger is never read here, so any overlapping pair with a Rigidbody on at
                    // least one side gets OnTriggerEnter and OnTriggerExit. Unity sends trigger
                    // messages only when one of the two colliders is a trigger, and sends
                    // collision messages for solid pairs.
                    if ((ra == null && rb == null) || (ra != null && ReferenceEquals(ra, rb))) continue;
                    if (Overlap(live[i], live[j])) now.Add(new Pair(live[i], live[j]));
                }

            var before = new HashSet<Pair>(touching);
            var after = new HashSet<Pair>(now);
            var events = new List<KeyValuePair<Pair, string>>();
            foreach (Pair p in touching)
                if (!after.Contains(p) && liveSet.Contains(p.a) && liveSet.Contains(p.b)) events.Add(new KeyValuePair<Pair, string>(p, "OnTriggerExit"));
            foreach (Pair p in now)
                if (!before.Contains(p)) events.Add(new KeyValuePair<Pair, string>(p, "OnTriggerEnter"));

            // Keep the order in which pairs began overlapping.
            var kept = new List<Pair>();
            foreach (Pair p in touching) if (after.Contains(p)) kept.Add(p);
            foreach (Pair p in now) if (!before.Contains(p)) kept.Add(p);
            touching = kept;

            foreach (var e in events)
            {
                Send(e.Key.a, e.Key.b, e.Value);
                Send(e.Key.b, e.Key.a, e.Value);
            }
        }

        // To the collider's object and, if elsewhere, its Rigidbody's object.
        static void Send(Collider self, Collider other, string message)
        {
            if (self == null) return;
            Rigidbody rb = self.attachedRigidbody;
            Engine.SendMessageTo(self.gameObject, message, other);
            if (rb != null && rb.gameObject != self.gameObject) Engine.SendMessageTo(rb.gameObject, message, other);
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers)
        {
            int n = 0;
            foreach (Collider c in LiveColliders())
            {
                if (n >= results.Length) break;
                if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
                bool hit = c.sphere
                    ? (c.centre - position).sqrMagnitude < (c.worldRadius + radius) * (c.worldRadius + radius)
                    : SphereBox(position, radius, c.min, c.max);
                if (hit) results[n++] = c;
            }
            return n;
        }

        struct Pair : IEquatable<Pair>
        {
            public readonly Collider a, b;
            public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
            public bool Equals(Pair o)
            {
                return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            }
            public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
            public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
        }

        sealed class RefComparer : IEqualityComparer<Collider>
        {
            public static readonly RefComparer Instance = new RefComparer();
            public bool Equals(Collider x, Collider y) { return ReferenceEquals(x, y); }
            public int GetHashCode(Collider c) { return RuntimeHelpers.GetHashCode(c); }
        }
    }
}
