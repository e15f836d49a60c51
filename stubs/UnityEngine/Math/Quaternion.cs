// Stand-in for Unity's Quaternion (UnityEngine): rotations in Unity's left-handed frame. Euler angles are
// applied about z first, then x, then y (q = qY * qX * qZ) and eulerAngles comes back in 0..360.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// A unit quaternion rotation composed in Unity's z, x, y order. It defines no == or !=
    /// operators, whereas Unity's == counts two rotations as equal when their dot product comes
    /// within 1e-6 of 1.
    /// </summary>
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public Quaternion normalized
        {
            get
            {
                double mag = Math.Sqrt((double)x * x + (double)y * y + (double)z * z + (double)w * w);
                if (mag < Mathf.Epsilon) return identity;
                return new Quaternion((float)(x / mag), (float)(y / mag), (float)(z / mag), (float)(w / mag));
            }
        }

        public static Quaternion Inverse(Quaternion q)
        {
            double sqr = (double)q.x * q.x + (double)q.y * q.y + (double)q.z * q.z + (double)q.w * q.w;
            if (sqr < Mathf.Epsilon) return identity;
            return new Quaternion((float)(-q.x / sqr), (float)(-q.y / sqr), (float)(-q.z / sqr), (float)(q.w / sqr));
        }

        // Rotation of angle degrees about axis; a zero axis gives identity.
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            double mag = Math.Sqrt((double)axis.x * axis.x + (double)axis.y * axis.y + (double)axis.z * axis.z);
            if (mag < 1e-6) return identity;
            double half = angle * (Math.PI / 180.0) * 0.5;
            double s = Math.Sin(half) / mag;
            return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(half));
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            double hx = x * (Math.PI / 180.0) * 0.5, hy = y * (Math.PI / 180.0) * 0.5, hz = z * (Math.PI / 180.0) * 0.5;
            double sx = Math.Sin(hx), cx = Math.Cos(hx);
            double sy = Math.Sin(hy), cy = Math.Cos(hy);
            double sz = Math.Sin(hz), cz = Math.Cos(hz);
            // qY * qX
            double yxX = cy * sx, yxY = sy * cx, yxZ = -sy * sx, yxW = cy * cx;
            // (qY * qX) * qZ, qZ = (0, 0, sz, cz)
            double qx = yxX * cz + yxY * sz;
            double qy = yxY * cz - yxX * sz;
            double qz = yxW * sz + yxZ * cz;
            double qw = yxW * cz - yxZ * sz;
            return new Quaternion((float)qx, (float)qy, (float)qz, (float)qw);
        }

        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        public Vector3 eulerAngles
        {
            get
            {
                double n = Math.Sqrt((double)x * x + (double)y * y + (double)z * z + (double)w * w);
                if (n < 1e-12) return Vector3.zero;
                double qx = x / n, qy = y / n, qz = z / n, qw = w / n;
                // Rotation matrix entries of R = Ry * Rx * Rz.
                double m12 = 2.0 * (qy * qz - qw * qx);
                double sinX = -m12;
                double ex, ey, ez;
                if (sinX >= 0.99999999)
                {
                    ex = Math.PI / 2.0;
                    ey = Math.Atan2(-(2.0 * (qx * qz - qw * qy)), 1.0 - 2.0 * (qy * qy + qz * qz));
                    ez = 0.0;
                }
                else if (sinX <= -0.99999999)
                {
                    ex = -Math.PI / 2.0;
                    ey = Math.Atan2(-(2.0 * (qx * qz - qw * qy)), 1.0 - 2.0 * (qy * qy + qz * qz));
                    ez = 0.0;
                }
                else
                {
                    ex = Math.Asin(sinX);
                    ey = Math.Atan2(2.0 * (qx * qz + qw * qy), 1.0 - 2.0 * (qx * qx + qy * qy));
                    ez = Math.Atan2(2.0 * (qx * qy + qw * qz), 1.0 - 2.0 * (qx * qx + qz * qz));
                }
                return new Vector3(WrapDegrees(ex), WrapDegrees(ey), WrapDegrees(ez));
            }
        }

        private static float WrapDegrees(double radians)
        {
            double deg = radians * (180.0 / Math.PI);
            deg %= 360.0;
            if (deg < 0.0) deg += 360.0;
            float f = (float)deg;
            return f >= 360f ? 0f : f;
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        /// <summary>
        /// The rotation is summed in double and rounded once per component, whereas Unity computes
        /// it in float, so a result can differ from Unity's in its last bits.
        /// </summary>
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            double x2 = q.x * 2.0, y2 = q.y * 2.0, z2 = q.z * 2.0;
            double xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
            double xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
            double wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
            return new Vector3(
                (float)((1.0 - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z),
                (float)((xy + wz) * v.x + (1.0 - (xx + zz)) * v.y + (yz - wx) * v.z),
                (float)((xz - wy) * v.x + (yz + wx) * v.y + (1.0 - (xx + yy)) * v.z));
        }

        public bool Equals(Quaternion other) { return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w); }
        public override bool Equals(object other) { return other is Quaternion && Equals((Quaternion)other); }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
        }
    }
}
