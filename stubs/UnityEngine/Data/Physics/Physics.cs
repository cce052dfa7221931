// Stand-in for the engine's Physics and RaycastHit (UnityEngine): raycasts against enabled colliders
// on active objects (each an oriented box; layer mask honoured; a collider the ray starts inside is
// not hit, as in the engine), and trigger enter/exit: each fixed step, every enabled collider of an
// active Rigidbody is tested against every enabled trigger collider, and OnTriggerEnter(Collider) /
// OnTriggerExit(Collider) go to the scripts of both objects (disabled ones too, as in the engine)
// when an overlap starts or stops. A collider that is disabled, deactivated or destroyed while
// overlapping gets no OnTriggerExit, as in the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal float m_Distance;

        public Collider collider => m_Collider;
        /// <summary>The hit rigidbody's transform if the collider has one, else the collider's, as in the engine.</summary>
        public Transform transform
        {
            get
            {
                if (m_Collider == null) return null;
                var rb = m_Collider.attachedRigidbody;
                return rb != null ? rb.transform : m_Collider.transform;
            }
        }
        public Rigidbody rigidbody => m_Collider != null ? m_Collider.attachedRigidbody : null;
        public Vector3 point { get => m_Point; set => m_Point = value; }
        public Vector3 normal { get => m_Normal; set => m_Normal = value; }
        public float distance { get => m_Distance; set => m_Distance = value; }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool autoSimulation { get; set; } = true;

        // ---------------- raycasts

        public static bool Raycast(Vector3 origin, Vector3 direction)
            => Raycast(origin, direction, out _, float.PositiveInfinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
            => Raycast(origin, direction, out _, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
            => Raycast(origin, direction, out _, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q)
            => Raycast(origin, direction, out _, maxDistance, layerMask, q);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
            => Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
            => Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
            => Raycast(origin, direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Ray ray) => Raycast(ray.origin, ray.direction);
        public static bool Raycast(Ray ray, float maxDistance) => Raycast(ray.origin, ray.direction, maxDistance);
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, maxDistance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            var hits = Cast(origin, direction, maxDistance, layerMask, queryTriggerInteraction);
            if (hits.Count == 0) { hitInfo = default; return false; }
            hitInfo = hits[0];
            return true;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction)
            => Cast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal).ToArray();
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
            => Cast(origin, direction, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal).ToArray();
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
            => Cast(origin, direction, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal).ToArray();
        public static RaycastHit[] RaycastAll(Ray ray) => RaycastAll(ray.origin, ray.direction);
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => RaycastAll(ray.origin, ray.direction, maxDistance);
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => RaycastAll(ray.origin, ray.direction, maxDistance, layerMask);

        static IEnumerable<Collider> LiveColliders()
        {
            foreach (var go in Loop.AllGameObjects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.GetComponents<Collider>())
                    if (c.enabled) yield return c;
            }
        }

        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            var hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f) return hits;
            var dir = direction.normalized;
            bool triggers = q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            foreach (var c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.isTrigger && !triggers) continue;
                if (!RayBox(c, origin, dir, out float dist, out Vector3 normal, out bool inside) || inside) continue;
                if (dist > maxDistance) continue;
                hits.Add(new RaycastHit { m_Collider = c, m_Point = origin + dir * dist, m_Normal = normal, m_Distance = dist });
            }
            hits.Sort((a, b) => a.m_Distance.CompareTo(b.m_Distance));
            return hits;
        }

        /// <summary>Ray (unit direction) against the collider's world box: entry distance and face normal.</summary>
        internal static bool RayBox(Collider c, Vector3 origin, Vector3 dir, out float distance, out Vector3 normal, out bool inside)
        {
            distance = 0; normal = Vector3.zero; inside = false;
            c.WorldBox(out var center, out var rot, out var half);
            var inv = Quaternion.Inverse(rot);
            Vector3 o = inv * (origin - center), d = inv * dir;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1; float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < -half[i] || o[i] > half[i]) return false;
                    continue;
                }
                float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
                float s = -1f;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; s = 1f; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmax < 0) return false;
            if (tmin < 0 || axis < 0) { inside = true; return true; }
            distance = tmin;
            var n = Vector3.zero; n[axis] = sign;
            normal = rot * n;
            return true;
        }

        // ---------------- overlap

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) => OverlapBox(center, halfExtents, Quaternion.identity, AllLayers);
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers)
            => LiveColliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && BoxesOverlap(c, center, orientation, halfExtents)).ToArray();
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
            => LiveColliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();

        static bool BoxesOverlap(Collider a, Vector3 cb, Quaternion rb, Vector3 hb)
        {
            a.WorldBox(out var ca, out var ra, out var ha);
            return Obb(ca, ra, ha, cb, rb, hb);
        }

        /// <summary>Separating-axis test of two oriented boxes.</summary>
        static bool Obb(Vector3 ca, Quaternion ra, Vector3 ha, Vector3 cb, Quaternion rb, Vector3 hb)
        {
            var A = new[] { ra * Vector3.right, ra * Vector3.up, ra * Vector3.forward };
            var B = new[] { rb * Vector3.right, rb * Vector3.up, rb * Vector3.forward };
            var t = cb - ca;
            var axes = new List<Vector3>(15);
            axes.AddRange(A); axes.AddRange(B);
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    var x = Vector3.Cross(A[i], B[j]);
                    if (x.sqrMagnitude > 1e-8f) axes.Add(x.normalized);
                }
            foreach (var L in axes)
            {
                float projA = Math.Abs(Vector3.Dot(A[0], L)) * ha.x + Math.Abs(Vector3.Dot(A[1], L)) * ha.y + Math.Abs(Vector3.Dot(A[2], L)) * ha.z;
                float projB = Math.Abs(Vector3.Dot(B[0], L)) * hb.x + Math.Abs(Vector3.Dot(B[1], L)) * hb.y + Math.Abs(Vector3.Dot(B[2], L)) * hb.z;
                if (Math.Abs(Vector3.Dot(t, L)) > projA + projB) return false;
            }
            return true;
        }

        internal static bool Overlaps(Collider a, Collider b)
        {
            a.WorldBox(out var ca, out var ra, out var ha);
            b.WorldBox(out var cb, out var rb, out var hb);
            return Obb(ca, ra, ha, cb, rb, hb);
        }

        // ---------------- the fixed step

        // Overlapping (rigidbody collider, trigger collider) pairs, keyed by the two instance ids.
        static readonly Dictionary<(int, int), (Collider body, Collider trigger)> touching = new Dictionary<(int, int), (Collider, Collider)>();

        /// <summary>Forgets the overlaps (for a fresh start in the same process).</summary>
        internal static void Reset() => touching.Clear();

        /// <summary>One physics step, called by the loop after the FixedUpdate calls: moves non-kinematic
        /// bodies by their velocity, then sends trigger enter/exit messages.</summary>
        internal static void Step()
        {
            if (!autoSimulation) return;
            Simulate(Time.deltaTime);
        }

        public static void Simulate(float step)
        {
            var live = Loop.AllGameObjects.Where(g => g.activeInHierarchy).ToList();
            foreach (var go in live)
                foreach (var rb in go.GetComponents<Rigidbody>())
                    rb.Integrate(step);

            var colliders = live.SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();
            var triggers = colliders.Where(c => c.isTrigger).ToList();
            var bodies = colliders.Select(c => (c, rb: c.attachedRigidbody)).Where(x => x.rb != null).ToList();

            var now = new Dictionary<(int, int), (Collider, Collider)>();
            foreach (var (c, rb) in bodies)
                foreach (var t in triggers)
                {
                    if (ReferenceEquals(c, t)) continue;
                    var trb = t.attachedRigidbody;
                    if (trb != null && ReferenceEquals(trb, rb)) continue;
                    int a = c.GetInstanceID(), b = t.GetInstanceID();
                    var key = a < b ? (a, b) : (b, a);
                    if (now.ContainsKey(key)) continue;
                    if (Overlaps(c, t)) now[key] = (c, t);
                }

            // Pairs whose collider went away (disabled, inactive, destroyed) end silently.
            var ended = new List<(Collider, Collider)>();
            foreach (var kv in touching.ToList())
            {
                if (now.ContainsKey(kv.Key)) continue;
                var (x, y) = kv.Value;
                bool gone = !x || !y || !x.enabled || !y.enabled || !x.gameObject.activeInHierarchy || !y.gameObject.activeInHierarchy;
                touching.Remove(kv.Key);
                if (!gone) ended.Add(kv.Value);
            }
            var started = new List<(Collider, Collider)>();
            foreach (var kv in now)
                if (!touching.ContainsKey(kv.Key)) { touching[kv.Key] = kv.Value; started.Add(kv.Value); }

            foreach (var (x, y) in ended) Notify("OnTriggerExit", x, y);
            foreach (var (x, y) in started) Notify("OnTriggerEnter", x, y);
        }

        static void Notify(string message, Collider x, Collider y)
        {
            Send(message, x, y);
            Send(message, y, x);
        }

        /// <summary>Sends message(other) to every script on self's object and, if different, its rigidbody's object.</summary>
        static void Send(string message, Collider self, Collider other)
        {
            if (!self || !other) return;
            var targets = new List<GameObject> { self.gameObject };
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (var go in targets)
                foreach (var mb in go.GetComponents<MonoBehaviour>())
                    if (mb) Loop.Send(mb, message, other);
        }
    }
}
