// Stand-in for Unity's Physics queries and RaycastHit (UnityEngine): Raycast, Linecast, SphereCast and
// CheckSphere against the Box and Sphere colliders of active objects, on Unity's rules, and the once-a-frame
// trigger pass (OnTriggerEnter/OnTriggerExit) that EngineLoop runs through its PhysicsStep hook.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal float m_Distance;
        internal Collider m_Collider;

        public Vector3 point { get { return m_Point; } }

        public Vector3 normal { get { return m_Normal; } }

        /// <summary>The Transform of the Rigidbody the hit collider is attached to, else of the collider.</summary>
        public Transform transform
        {
            get
            {
                if (m_Collider == null) return null;
                Rigidbody body = m_Collider.Body;
                return body != null ? body.transform : m_Collider.transform;
            }
        }
    }

    public static class Physics
    {
        // Every layer except "Ignore Raycast" (layer 2), as Unity's DefaultRaycastLayers.
        private const int DefaultRaycastLayers = ~(1 << 2);

        private const float TouchTolerance = 1e-5f;

        private static readonly List<Collider> s_Colliders = new List<Collider>();
        /// <summary>
        /// Unity runs the trigger pass at the fixed timestep, so a frame may have several passes or
        /// none; here it runs once each time EngineLoop invokes PhysicsStep.
        /// </summary>
        private static readonly Action s_Step = UpdateTriggers;
        private static List<Pair> s_Pairs = new List<Pair>();

        internal static void Register(Collider collider)
        {
            s_Colliders.Add(collider);
            Action hook = EngineLoop.PhysicsStep;
            if (hook == null || Array.IndexOf(hook.GetInvocationList(), s_Step) < 0) EngineLoop.PhysicsStep += s_Step;
        }

        private static List<Collider> LiveColliders()
        {
            s_Colliders.RemoveAll(c => c.m_Destroyed);
            var live = new List<Collider>();
            foreach (Collider c in s_Colliders)
            {
                if (c.IsLive) live.Add(c);
            }
            return live;
        }

        // ---- queries ----

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, 0f, maxDistance, layerMask, out _);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, 0f, maxDistance, layerMask, out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray.origin, ray.direction, 0f, maxDistance, layerMask, out hitInfo);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            Vector3 d = end - start;
            return Cast(start, d, 0f, d.magnitude, layerMask, out hitInfo);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, radius, maxDistance, layerMask, out hitInfo);
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
        {
            foreach (Collider c in LiveColliders())
            {
                if (!InMask(c, layerMask)) continue;
                if ((c.ClosestPointOnShape(position) - position).sqrMagnitude <= radius * radius) return true;
            }
            return false;
        }

        private static bool InMask(Collider c, int layerMask) { return ((1 << c.gameObject.layer) & layerMask) != 0; }

        /// <summary>The nearest hit of a ray (radius 0) or a swept sphere. Colliders the query starts inside are
        /// ignored, as are disabled colliders and inactive objects; triggers are hit.</summary>
        private static bool Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            float length = direction.magnitude;
            if (length < 1e-12f || maxDistance < 0f) return false;
            Vector3 dir = direction / length;
            bool found = false;
            foreach (Collider c in LiveColliders())
            {
                if (!InMask(c, layerMask)) continue;
                if (radius > 0f && (c.ClosestPointOnShape(origin) - origin).sqrMagnitude < radius * radius) continue;
                if (!c.Cast(origin, dir, radius, out float distance, out Vector3 normal)) continue;
                if (distance > maxDistance || (found && distance >= hitInfo.m_Distance)) continue;
                found = true;
                Vector3 at = origin + dir * distance;
                hitInfo.m_Distance = distance;
                hitInfo.m_Normal = normal;
                hitInfo.m_Point = radius > 0f ? c.ClosestPointOnShape(at) : at;
                hitInfo.m_Collider = c;
            }
            return found;
        }

        // ---- triggers ----

        private readonly struct Pair : IEquatable<Pair>
        {
            public readonly Collider A, B;

            public Pair(Collider a, Collider b) { A = a; B = b; }

            public bool Equals(Pair other) { return ReferenceEquals(A, other.A) && ReferenceEquals(B, other.B); }

            public override bool Equals(object obj) { return obj is Pair p && Equals(p); }

            public override int GetHashCode() { return A.GetInstanceID() * 397 ^ B.GetInstanceID(); }
        }

        /// <summary>Once a frame: the overlapping pairs where one side is a trigger and one side has a Rigidbody,
        /// compared with the last frame's. A pair that ends because a collider was disabled, deactivated or
        /// destroyed is dropped without OnTriggerExit, as in Unity.</summary>
        private static void UpdateTriggers()
        {
            List<Collider> live = LiveColliders();
            var bodies = new Rigidbody[live.Count];
            for (int i = 0; i < live.Count; i++) bodies[i] = live[i].Body;

            var now = new List<Pair>();
            var nowSet = new HashSet<Pair>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (bodies[i] == null && bodies[j] == null) continue;
                    if (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j])) continue;
                    if (!Overlap(a, b)) continue;
                    var p = new Pair(a, b);
                    now.Add(p);
                    nowSet.Add(p);
                }
            }

            var before = new HashSet<Pair>(s_Pairs);
            var exits = new List<Pair>();
            foreach (Pair p in s_Pairs)
            {
                if (!nowSet.Contains(p) && p.A.IsLive && p.B.IsLive) exits.Add(p);
            }
            var enters = new List<Pair>();
            foreach (Pair p in now)
            {
                if (!before.Contains(p)) enters.Add(p);
            }
            s_Pairs = now;

            foreach (Pair p in exits) Dispatch(p, "OnTriggerExit");
            // Only enter and exit are sent; Unity also sends OnTriggerStay to every pair still
            // overlapping on each physics step.
            foreach (Pair p in enters) Dispatch(p, "OnTriggerEnter");
        }

        private static void Dispatch(Pair p, string message)
        {
            Send(p.A, message, p.B);
            Send(p.B, message, p.A);
        }

        /// <summary>To the collider's object and, when it differs, to the object of its Rigidbody.</summary>
        private static void Send(Collider self, string message, Collider other)
        {
            if (self.m_Destroyed) return;
            GameObject go = self.gameObject;
            Rigidbody body = self.Body;
            go.SendMessage(message, other);
            if (body != null && !ReferenceEquals(body.gameObject, go) && !body.m_Destroyed) body.gameObject.SendMessage(message, other);
        }

        private static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider sa && b is SphereCollider sb)
            {
                return (sa.WorldCenter - sb.WorldCenter).magnitude < sa.WorldRadius + sb.WorldRadius - TouchTolerance;
            }
            if (a is SphereCollider s1 && b is BoxCollider b1) return SphereBox(s1, b1);
            if (a is BoxCollider b2 && b is SphereCollider s2) return SphereBox(s2, b2);
            if (a is BoxCollider ba && b is BoxCollider bb) return BoxBox(ba, bb);
            // Any other pair of shapes never overlaps here; Unity also tests capsule and mesh
            // colliders.
            return false;
        }

        private static bool SphereBox(SphereCollider s, BoxCollider b)
        {
            Vector3 c = s.WorldCenter;
            return (b.ClosestPointOnShape(c) - c).magnitude < s.WorldRadius - TouchTolerance;
        }

        /// <summary>Separating-axis test of two oriented boxes (the 3 + 3 face axes and the 9 edge cross axes).</summary>
        private static bool BoxBox(BoxCollider boxA, BoxCollider boxB)
        {
            boxA.GetWorldBox(out Vector3 ca, out Vector3[] A, out float[] ea);
            boxB.GetWorldBox(out Vector3 cb, out Vector3[] B, out float[] eb);
            const float eps = 1e-6f;
            var R = new float[3, 3];
            var AbsR = new float[3, 3];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    R[i, j] = Vector3.Dot(A[i], B[j]);
                    AbsR[i, j] = Math.Abs(R[i, j]) + eps;
                }
            }
            Vector3 d = cb - ca;
            var t = new[] { Vector3.Dot(d, A[0]), Vector3.Dot(d, A[1]), Vector3.Dot(d, A[2]) };
            float ra, rb;

            for (int i = 0; i < 3; i++)
            {
                ra = ea[i];
                rb = eb[0] * AbsR[i, 0] + eb[1] * AbsR[i, 1] + eb[2] * AbsR[i, 2];
                if (Separated(t[i], ra, rb, 1f)) return false;
            }
            for (int j = 0; j < 3; j++)
            {
                ra = ea[0] * AbsR[0, j] + ea[1] * AbsR[1, j] + ea[2] * AbsR[2, j];
                rb = eb[j];
                if (Separated(t[0] * R[0, j] + t[1] * R[1, j] + t[2] * R[2, j], ra, rb, 1f)) return false;
            }
            for (int i = 0; i < 3; i++)
            {
                int i1 = (i + 1) % 3, i2 = (i + 2) % 3;
                for (int j = 0; j < 3; j++)
                {
                    int j1 = (j + 1) % 3, j2 = (j + 2) % 3;
                    // The cross axis is not unit length; parallel edges give no axis (the face axes cover them).
                    float scale = Vector3.Cross(A[i], B[j]).magnitude;
                    if (scale < 1e-5f) continue;
                    ra = ea[i1] * AbsR[i2, j] + ea[i2] * AbsR[i1, j];
                    rb = eb[j1] * AbsR[i, j2] + eb[j2] * AbsR[i, j1];
                    if (Separated(t[i2] * R[i1, j] - t[i1] * R[i2, j], ra, rb, scale)) return false;
                }
            }
            return true;
        }

        // Boxes that only touch do not overlap (scale: the length of a non-unit test axis).
        private static bool Separated(float distance, float ra, float rb, float scale)
        {
            return Math.Abs(distance) >= ra + rb - TouchTolerance * scale;
        }
    }
}
