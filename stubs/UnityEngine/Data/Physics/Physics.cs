// Stand-in for the engine's Physics, RaycastHit, Collider, BoxCollider and Rigidbody (UnityEngine):
// box colliders in world space; raycasts against enabled colliders on active objects (layer mask
// honoured, one the ray starts inside is not hit); each fixed step, OnTriggerEnter/OnTriggerExit go
// to both objects' scripts when a rigidbody's collider starts or stops overlapping a trigger
// (a collider gone while overlapping gets no exit, as in the engine).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Rigidbody attachedRigidbody => gameObject != null ? gameObject.GetComponentInParent<Rigidbody>() : null;
        internal abstract void LocalBox(out Vector3 center, out Vector3 size);
        internal void WorldBox(out Vector3 center, out Quaternion rotation, out Vector3 half)
        {
            LocalBox(out var c, out var s);
            var ls = transform.lossyScale;
            center = transform.TransformPoint(c);
            rotation = transform.rotation;
            half = new Vector3(Math.Abs(s.x * ls.x), Math.Abs(s.y * ls.y), Math.Abs(s.z * ls.z)) * 0.5f;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;
        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Size; set => m_Size = value; }
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = m_Center; s = m_Size; }
    }

    public class Rigidbody : Component
    {
        [SerializeField] bool m_IsKinematic;
        public bool isKinematic { get => m_IsKinematic; set => m_IsKinematic = value; }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal float m_Distance;
        public Collider collider => m_Collider;
        /// <summary>The hit rigidbody's transform if the collider has one, else the collider's.</summary>
        public Transform transform => m_Collider == null ? null : (m_Collider.attachedRigidbody?.transform ?? m_Collider.transform);
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            foreach (var c in Live())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && RayBox(c, origin, dir, out float d) && d <= maxDistance && (hitInfo.m_Collider == null || d < hitInfo.m_Distance))
                    hitInfo = new RaycastHit { m_Collider = c, m_Distance = d };
            return hitInfo.m_Collider != null;
        }

        static IEnumerable<Collider> Live() =>
            Loop.AllGameObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled);

        /// <summary>Entry distance of a ray (unit direction) into the collider's box; false if missed or starting inside.</summary>
        static bool RayBox(Collider c, Vector3 origin, Vector3 dir, out float distance)
        {
            distance = 0;
            c.WorldBox(out var center, out var rot, out var half);
            var inv = Quaternion.Inverse(rot);
            Vector3 o = inv * (origin - center), d = inv * dir;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < -half[i] || o[i] > half[i]) return false; continue; }
                float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            distance = tmin;
            return tmin >= 0;
        }

        /// <summary>Separating-axis test of two colliders' oriented boxes.</summary>
        static bool Overlaps(Collider a, Collider b)
        {
            a.WorldBox(out var ca, out var ra, out var ha);
            b.WorldBox(out var cb, out var rb, out var hb);
            var A = new[] { ra * Vector3.right, ra * Vector3.up, ra * Vector3.forward };
            var B = new[] { rb * Vector3.right, rb * Vector3.up, rb * Vector3.forward };
            var axes = A.Concat(B).Concat(from i in A from j in B let x = Vector3.Cross(i, j) where x.sqrMagnitude > 1e-8f select x.normalized);
            foreach (var L in axes)
            {
                float pa = Math.Abs(Vector3.Dot(A[0], L)) * ha.x + Math.Abs(Vector3.Dot(A[1], L)) * ha.y + Math.Abs(Vector3.Dot(A[2], L)) * ha.z;
                float pb = Math.Abs(Vector3.Dot(B[0], L)) * hb.x + Math.Abs(Vector3.Dot(B[1], L)) * hb.y + Math.Abs(Vector3.Dot(B[2], L)) * hb.z;
                if (Math.Abs(Vector3.Dot(cb - ca, L)) > pa + pb) return false;
            }
            return true;
        }

        static readonly Dictionary<(int, int), (Collider, Collider)> touching = new Dictionary<(int, int), (Collider, Collider)>();

        internal static void Reset() => touching.Clear();

        /// <summary>The fixed step (called by the loop): trigger enter/exit messages.</summary>
        internal static void Step()
        {
            // Only enter and exit messages are sent; Unity also sends OnTriggerStay each fixed
            // step while a pair keeps overlapping.
            var colliders = Live().ToList();
            var now = new Dictionary<(int, int), (Collider, Collider)>();
            foreach (var c in colliders)
            {
                var rb = c.attachedRigidbody;
                if (rb == null) continue;
                foreach (var t in colliders)
                {
                    // A pair counts only when the collider with the rigidbody meets a trigger, so
                    // a trigger carrying the rigidbody gets nothing from a collider without one,
                    // where Unity sends trigger messages for that pair too.
                    if (!t.isTrigger || c == t || t.attachedRigidbody == rb) continue;
                    int a = c.GetInstanceID(), b = t.GetInstanceID();
                    var key = a < b ? (a, b) : (b, a);
                    if (!now.ContainsKey(key) && Overlaps(c, t)) now[key] = (c, t);
                }
            }
            var ended = new List<(Collider, Collider)>();
            foreach (var kv in touching.ToList())
            {
                if (now.ContainsKey(kv.Key)) continue;
                var (x, y) = kv.Value;
                touching.Remove(kv.Key);
                if (x && y && x.enabled && y.enabled && x.gameObject.activeInHierarchy && y.gameObject.activeInHierarchy) ended.Add(kv.Value);
            }
            var started = now.Where(kv => !touching.ContainsKey(kv.Key)).ToList();
            foreach (var kv in started) touching[kv.Key] = kv.Value;
            foreach (var (x, y) in ended) { Send("OnTriggerExit", x, y); Send("OnTriggerExit", y, x); }
            foreach (var kv in started) { var (x, y) = kv.Value; Send("OnTriggerEnter", x, y); Send("OnTriggerEnter", y, x); }
        }

        /// <summary>Sends message(other) to every script on self's object and, if different, its rigidbody's object.</summary>
        static void Send(string message, Collider self, Collider other)
        {
            if (!self || !other) return;
            var rb = self.attachedRigidbody;
            foreach (var go in rb != null && rb.gameObject != self.gameObject ? new[] { self.gameObject, rb.gameObject } : new[] { self.gameObject })
                foreach (var mb in go.GetComponents<MonoBehaviour>())
                    if (mb) Loop.Send(mb, message, other);
        }
    }
}
