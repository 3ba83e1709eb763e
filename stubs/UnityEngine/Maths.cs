// Stand-in of the Unity engine: the maths types (Vector2, Vector3, Quaternion, Matrix4x4, Rect,
// Bounds, Mathf). Axes as in the engine: left-handed, x right, y up, z forward; angles in degrees.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0f, 0f); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y); }
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        public static Vector2 operator *(Vector2 a, float d)
        {
            return new Vector2(a.x * d, a.y * d);
        }

        public static Vector2 operator /(Vector2 a, float d)
        {
            return new Vector2(a.x / d, a.y / d);
        }

        // Approximate, as the engine's: equal when closer than 1e-5.
        public static bool operator ==(Vector2 a, Vector2 b)
        {
            Vector2 d = a - b;
            return d.x * d.x + d.y * d.y < 1e-10f;
        }

        public static bool operator !=(Vector2 a, Vector2 b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Vector2 v && x == v.x && y == v.y;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0f, 0f, 0f); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(sqrMagnitude); }
        }

        /// <summary>
        /// sqrMagnitude, Dot, Cross and Scale are internal here, while Unity exposes all four as
        /// public members of Vector3.
        /// </summary>
        internal float sqrMagnitude
        {
            get { return x * x + y * y + z * z; }
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp(t, 0f, 1f);
            return a + (b - a) * t;
        }

        // Spherical: the direction turns along the great arc, the length changes linearly. The ends
        // are exact, so an animation that waits for == its target gets there.
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            if (t <= 0f || t >= 1f)
            {
                return t <= 0f ? a : b;
            }
            float la = a.magnitude;
            float lb = b.magnitude;
            if (la < 1e-6f || lb < 1e-6f)
            {
                return Lerp(a, b, t);
            }
            Vector3 ua = a * (1f / la);
            Vector3 ub = b * (1f / lb);
            double angle = Math.Acos(Math.Clamp(Dot(ua, ub), -1f, 1f));
            Vector3 direction;
            if (angle < 1e-4)
            {
                direction = Lerp(ua, ub, t);
            }
            else if (angle > Math.PI - 1e-4)
            {
                // Opposite directions: turn about the part of world up square to a (x if a is vertical).
                Vector3 axis = Math.Abs(ua.y) < 0.99f ? new Vector3(0f, 1f, 0f) : new Vector3(1f, 0f, 0f);
                axis = Cross(Cross(ua, axis), ua);
                direction = Quaternion.AngleAxis(180f * t, axis) * ua;
            }
            else
            {
                double s = Math.Sin(angle);
                direction = ua * (float)(Math.Sin((1 - t) * angle) / s) + ub * (float)(Math.Sin(t * angle) / s);
            }
            return direction * (1f / direction.magnitude) * (la + (lb - la) * t);
        }

        internal static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        internal static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        // Approximate, as the engine's: animations reach their target only within rounding.
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            return (a - b).sqrMagnitude < 1e-10f;
        }

        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Vector3 v && x == v.x && y == v.y && z == v.z;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, z);
        }
    }

    /// <summary>
    /// Unity defines == for quaternions, true when their dot product is close to 1; this stub
    /// defines no == operator, so rotations can only be compared field by field or through the
    /// inherited Equals.
    /// </summary>
    public struct Quaternion
    {
        /// <summary>
        /// The components and this constructor are internal in this stub, while Unity makes the x,
        /// y, z and w fields and the four-float constructor public.
        /// </summary>
        internal float x;
        internal float y;
        internal float z;
        internal float w;

        internal Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0f, 0f, 0f, 1f); }
        }

        // Rotates about z, then about x, then about y, as the engine does.
        public static Quaternion Euler(Vector3 euler)
        {
            return AngleAxis(euler.y, new Vector3(0f, 1f, 0f))
                * AngleAxis(euler.x, new Vector3(1f, 0f, 0f))
                * AngleAxis(euler.z, new Vector3(0f, 0f, 1f));
        }

        /// <summary>
        /// AngleAxis and Inverse are internal in this stub but public in Unity.
        /// </summary>
        internal static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            double half = angle * Math.PI / 360.0;
            Vector3 a = axis * (float)(Math.Sin(half) / axis.magnitude);
            return new Quaternion(a.x, a.y, a.z, (float)Math.Cos(half));
        }

        internal static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        // Along the shorter arc; t is clamped to [0, 1].
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp(t, 0f, 1f);
            double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            double wa = 1 - t;
            double wb = t;
            if (dot < 0.9995)
            {
                double angle = Math.Acos(dot);
                wa = Math.Sin((1 - t) * angle) / Math.Sin(angle);
                wb = Math.Sin(t * angle) / Math.Sin(angle);
            }
            Quaternion q = new Quaternion((float)(wa * a.x + wb * b.x), (float)(wa * a.y + wb * b.y),
                (float)(wa * a.z + wb * b.z), (float)(wa * a.w + wb * b.w));
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        // The rotation b followed by a.
        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2f;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }

    // Only what GUI.matrix needs: translation, rotation and scale (the last row is 0 0 0 1).
    public struct Matrix4x4
    {
        internal Vector3 row0;
        internal Vector3 row1;
        internal Vector3 row2;
        internal Vector3 translation;

        /// <summary>
        /// identity and MultiplyPoint3x4 are internal here, unlike Unity, where both are public
        /// members of Matrix4x4.
        /// </summary>
        internal static Matrix4x4 identity
        {
            get { return TRS(Vector3.zero, Quaternion.identity, new Vector3(1f, 1f, 1f)); }
        }

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 ex = q * new Vector3(s.x, 0f, 0f);
            Vector3 ey = q * new Vector3(0f, s.y, 0f);
            Vector3 ez = q * new Vector3(0f, 0f, s.z);
            return new Matrix4x4
            {
                row0 = new Vector3(ex.x, ey.x, ez.x),
                row1 = new Vector3(ex.y, ey.y, ez.y),
                row2 = new Vector3(ex.z, ey.z, ez.z),
                translation = pos
            };
        }

        internal Vector3 MultiplyPoint3x4(Vector3 p)
        {
            return new Vector3(Vector3.Dot(row0, p), Vector3.Dot(row1, p), Vector3.Dot(row2, p)) + translation;
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Contains is internal here but public in Unity. The half-open test, which leaves out the
        /// right and bottom edges, matches Unity's.
        /// </summary>
        internal bool Contains(Vector2 point)
        {
            return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
        }
    }

    // An axis-aligned box (Mesh.bounds).
    public struct Bounds
    {
        /// <summary>
        /// Only center and size are kept. Unity's Bounds also gives extents, min and max, which
        /// this stub lacks.
        /// </summary>
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }
    }

    public static class Mathf
    {
        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Max(float a, float b)
        {
            return Math.Max(a, b);
        }

        public static float Min(float a, float b)
        {
            return Math.Min(a, b);
        }

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }
    }
}
