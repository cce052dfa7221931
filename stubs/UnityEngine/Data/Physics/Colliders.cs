// Stand-in for the engine's Collider, BoxCollider, SphereCollider, CapsuleCollider and Rigidbody
// (UnityEngine). Every collider is treated as an oriented box in world space (a box collider
// exactly; a sphere or capsule by its enclosing box), which Physics uses for raycasts and triggers.
using System;

namespace UnityEngine
{
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
    }

    public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }
    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public class PhysicMaterial : Object { }

    public abstract class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;
        [SerializeField] PhysicMaterial m_Material;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public PhysicMaterial material { get => m_Material; set => m_Material = value; }
        public PhysicMaterial sharedMaterial { get => m_Material; set => m_Material = value; }

        /// <summary>The rigidbody on this object or the nearest parent with one.</summary>
        public Rigidbody attachedRigidbody => gameObject != null ? gameObject.GetComponentInParent<Rigidbody>() : null;

        /// <summary>Local centre and size of the box that stands for this collider.</summary>
        internal abstract void LocalBox(out Vector3 center, out Vector3 size);

        /// <summary>The world-space oriented box: centre, rotation and half extents.</summary>
        internal void WorldBox(out Vector3 center, out Quaternion rotation, out Vector3 half)
        {
            LocalBox(out var c, out var s);
            var t = transform;
            var ls = t.lossyScale;
            center = t.TransformPoint(c);
            rotation = t.rotation;
            half = new Vector3(Math.Abs(s.x * ls.x), Math.Abs(s.y * ls.y), Math.Abs(s.z * ls.z)) * 0.5f;
        }

        public Bounds bounds
        {
            get
            {
                WorldBox(out var c, out var r, out var h);
                Vector3 ax = r * Vector3.right * h.x, ay = r * Vector3.up * h.y, az = r * Vector3.forward * h.z;
                var ext = new Vector3(
                    Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                    Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                    Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                return new Bounds(c, ext * 2f);
            }
        }

        public Vector3 ClosestPoint(Vector3 position)
        {
            WorldBox(out var c, out var r, out var h);
            var local = Quaternion.Inverse(r) * (position - c);
            local = new Vector3(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y), Mathf.Clamp(local.z, -h.z, h.z));
            return c + r * local;
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!Physics.RayBox(this, ray.origin, ray.direction, out float dist, out Vector3 normal, out bool inside) || inside || dist > maxDistance) return false;
            hitInfo = new RaycastHit { m_Collider = this, m_Point = ray.origin + ray.direction * dist, m_Normal = normal, m_Distance = dist };
            return true;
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

    public class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public float radius { get => m_Radius; set => m_Radius = value; }

        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = m_Center; s = Vector3.one * (2f * m_Radius); }
    }

    public class CapsuleCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;
        [SerializeField] float m_Height = 2f;
        [SerializeField] int m_Direction = 1;

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public float radius { get => m_Radius; set => m_Radius = value; }
        public float height { get => m_Height; set => m_Height = value; }
        /// <summary>The capsule's axis: 0 x, 1 y, 2 z.</summary>
        public int direction { get => m_Direction; set => m_Direction = value; }

        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = m_Center;
            float d = 2f * m_Radius, len = Math.Max(m_Height, d);
            s = m_Direction == 0 ? new Vector3(len, d, d) : m_Direction == 2 ? new Vector3(d, d, len) : new Vector3(d, len, d);
        }
    }

    public class MeshCollider : Collider
    {
        [SerializeField] Mesh m_Mesh;
        [SerializeField] bool m_Convex;
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
        public bool convex { get => m_Convex; set => m_Convex = value; }
        // Without mesh data, a mesh collider stands as its object's unit box.
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = Vector3.zero; s = Vector3.one; }
    }

    public class Rigidbody : Component
    {
        [SerializeField] float m_Mass = 1f;
        [SerializeField] float m_Drag;
        [SerializeField] float m_AngularDrag = 0.05f;
        [SerializeField] bool m_UseGravity = true;
        [SerializeField] bool m_IsKinematic;
        [SerializeField] RigidbodyInterpolation m_Interpolate;
        [SerializeField] RigidbodyConstraints m_Constraints;
        [SerializeField] CollisionDetectionMode m_CollisionDetection;
        [NonSerialized] Vector3 m_Velocity;
        [NonSerialized] Vector3 m_AngularVelocity;
        [NonSerialized] bool sleeping;

        public float mass { get => m_Mass; set => m_Mass = value; }
        public float drag { get => m_Drag; set => m_Drag = value; }
        public float angularDrag { get => m_AngularDrag; set => m_AngularDrag = value; }
        public bool useGravity { get => m_UseGravity; set => m_UseGravity = value; }
        public bool isKinematic { get => m_IsKinematic; set { m_IsKinematic = value; if (value) { m_Velocity = Vector3.zero; m_AngularVelocity = Vector3.zero; } } }
        public RigidbodyInterpolation interpolation { get => m_Interpolate; set => m_Interpolate = value; }
        public RigidbodyConstraints constraints { get => m_Constraints; set => m_Constraints = value; }
        public bool freezeRotation
        {
            get => (m_Constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation;
            set => m_Constraints = value ? m_Constraints | RigidbodyConstraints.FreezeRotation : m_Constraints & ~RigidbodyConstraints.FreezeRotation;
        }
        public CollisionDetectionMode collisionDetectionMode { get => m_CollisionDetection; set => m_CollisionDetection = value; }
        public bool detectCollisions { get; set; } = true;
        public Vector3 velocity { get => m_Velocity; set => m_Velocity = value; }
        public Vector3 angularVelocity { get => m_AngularVelocity; set => m_AngularVelocity = value; }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public Vector3 centerOfMass { get; set; }
        public Vector3 worldCenterOfMass => transform.TransformPoint(centerOfMass);

        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rot) => transform.rotation = rot;

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (m_IsKinematic) return;
            float dt = Time.deltaTime, m = m_Mass <= 0 ? 1f : m_Mass;
            switch (mode)
            {
                case ForceMode.Force: m_Velocity += force * (dt / m); break;
                case ForceMode.Acceleration: m_Velocity += force * dt; break;
                case ForceMode.Impulse: m_Velocity += force / m; break;
                case ForceMode.VelocityChange: m_Velocity += force; break;
            }
        }
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
        public void AddRelativeForce(Vector3 force) => AddForce(transform.TransformDirection(force));
        public void AddTorque(Vector3 torque) { }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }

        public void Sleep() => sleeping = true;
        public void WakeUp() => sleeping = false;
        public bool IsSleeping() => sleeping;

        /// <summary>The stand-in's step: a moving, non-kinematic body travels by its velocity (no gravity or
        /// collision response is simulated, so nothing falls or pushes).</summary>
        internal void Integrate(float dt)
        {
            if (m_IsKinematic || sleeping || dt <= 0f) return;
            if (m_Drag > 0f) m_Velocity *= Math.Max(0f, 1f - m_Drag * dt);
            var v = m_Velocity;
            if ((m_Constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((m_Constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((m_Constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            if (v.sqrMagnitude > 0f) transform.position += v * dt;
        }
    }
}
