// Stand-in for Unity's Collider, BoxCollider, SphereCollider and Rigidbody (UnityEngine): the world-space
// shapes that the Physics stand-in queries and tests for trigger overlaps. A Rigidbody only marks its object
// (and the colliders below it) as moving, so that trigger messages are sent; it simulates nothing.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        protected Collider()
        {
            Physics.Register(this);
        }

        public bool enabled { set { m_Enabled = value; } }

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        /// <summary>Whether queries and the trigger pass see this collider now.</summary>
        internal bool IsLive
        {
            get { return !m_Destroyed && m_Enabled && !ReferenceEquals(gameObject, null) && gameObject.activeInHierarchy; }
        }

        /// <summary>The Rigidbody on this object or the nearest parent, as Unity attaches it.</summary>
        internal Rigidbody Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = (Rigidbody)t.gameObject.GetComponent(typeof(Rigidbody));
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        /// <summary>Distance along the unit direction from origin to the first entry into the shape grown by
        /// inflate; false when the origin is already inside it or the shape is not ahead.</summary>
        internal virtual bool Cast(Vector3 origin, Vector3 direction, float inflate, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }

        internal virtual Vector3 ClosestPointOnShape(Vector3 point) { return point; }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center = Vector3.zero;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center { set { m_Center = value; } }

        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        /// <summary>The oriented box in world space: centre, unit axes and half extents along them.</summary>
        internal void GetWorldBox(out Vector3 c, out Vector3[] axes, out float[] extents)
        {
            Transform t = transform;
            Quaternion r = t.rotation;
            Vector3 s = t.lossyScale;
            c = t.TransformPoint(m_Center);
            axes = new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
            extents = new[] { Math.Abs(m_Size.x * s.x) * 0.5f, Math.Abs(m_Size.y * s.y) * 0.5f, Math.Abs(m_Size.z * s.z) * 0.5f };
        }

        internal override bool Cast(Vector3 origin, Vector3 direction, float inflate, out float distance, out Vector3 normal)
        {
            GetWorldBox(out Vector3 c, out Vector3[] axes, out float[] e);
            distance = 0f;
            normal = Vector3.zero;
            Vector3 d = origin - c;
            float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = Vector3.Dot(d, axes[i]);
                float v = Vector3.Dot(direction, axes[i]);
                float h = e[i] + inflate;
                if (Math.Abs(v) < 1e-8f)
                {
                    if (Math.Abs(o) > h) return false;
                    continue;
                }
                float t1 = (-h - o) / v, t2 = (h - o) / v;
                float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
                if (near > tNear)
                {
                    tNear = near;
                    normal = v > 0f ? -axes[i] : axes[i];
                }
                if (far < tFar) tFar = far;
                if (tNear > tFar) return false;
            }
            // tNear < 0: the origin is inside (or the box is behind), which a query ignores.
            if (tNear < 0f || float.IsNegativeInfinity(tNear)) return false;
            distance = tNear;
            return true;
        }

        internal override Vector3 ClosestPointOnShape(Vector3 point)
        {
            GetWorldBox(out Vector3 c, out Vector3[] axes, out float[] e);
            Vector3 d = point - c;
            Vector3 result = c;
            for (int i = 0; i < 3; i++)
            {
                float o = Vector3.Dot(d, axes[i]);
                result += axes[i] * Math.Max(-e[i], Math.Min(e[i], o));
            }
            return result;
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center = Vector3.zero;
        [SerializeField] private float m_Radius = 0.5f;

        public float radius { set { m_Radius = value; } }

        internal Vector3 WorldCenter { get { return transform.TransformPoint(m_Center); } }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return m_Radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override bool Cast(Vector3 origin, Vector3 direction, float inflate, out float distance, out Vector3 normal)
        {
            Vector3 c = WorldCenter;
            float r = WorldRadius + inflate;
            distance = 0f;
            normal = Vector3.zero;
            Vector3 m = origin - c;
            float b = Vector3.Dot(m, direction);
            float cc = Vector3.Dot(m, m) - r * r;
            if (cc < 0f) return false;
            if (b > 0f) return false;
            float disc = b * b - cc;
            if (disc < 0f) return false;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0f) t = 0f;
            distance = t;
            Vector3 n = origin + direction * t - c;
            normal = r > 0f ? n / r : -direction;
            return true;
        }

        internal override Vector3 ClosestPointOnShape(Vector3 point)
        {
            Vector3 c = WorldCenter;
            float r = WorldRadius;
            Vector3 d = point - c;
            float len = d.magnitude;
            return len <= r ? point : c + d * (r / len);
        }
    }

    public class Rigidbody : Component
    {
        [SerializeField] private Vector3 m_Velocity = Vector3.zero;

        public bool isKinematic { set { } }

        /// <summary>Kept as set; nothing integrates it.</summary>
        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

        /// <summary>Inert: there is no dynamics simulation.</summary>
        public void AddForce(Vector3 force) { }
    }
}
