// A stand-in for the Unity engine, not the engine itself (see README.md): vectors, rotations and
// the small value types, through System.Numerics where it helps.
using System;
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine
{
    /// <summary>
    /// There is no == or != here, while Unity's Vector3 compares two vectors approximately with
    /// them.
    /// </summary>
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

        public Vector3(float x, float y) : this(x, y, 0f) { }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);

        /// <summary>
        /// Any index other than 0 or 1 gives z here; Unity throws for an index outside 0 to 2.
        /// </summary>
        public float this[int index] => index == 0 ? x : index == 1 ? y : z;
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => MathF.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        /// <summary>t is clamped to [0, 1].</summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);

        internal N.Vector3 ToNumerics() => new N.Vector3(x, y, z);
        internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    }

    public struct Quaternion
    {
        private N.Quaternion _value;

        private Quaternion(N.Quaternion value)
        {
            _value = value;
        }

        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

        /// <summary>Degrees; z is applied first, then x, then y.</summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Deg2Rad, x * Deg2Rad, z * Deg2Rad));

        /// <summary>Turns the z axis to forward, keeping y as near world up as it can; a zero vector gives identity.</summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            if (forward.sqrMagnitude < 1e-10f)
            {
                return identity;
            }
            N.Vector3 f = N.Vector3.Normalize(forward.ToNumerics());
            N.Vector3 r = N.Vector3.Cross(N.Vector3.UnitY, f);
            r = r.LengthSquared() < 1e-10f ? N.Vector3.UnitX : N.Vector3.Normalize(r);
            N.Vector3 u = N.Vector3.Cross(f, r);
            return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.X, r.Y, r.Z, 0f, u.X, u.Y, u.Z, 0f, f.X, f.Y, f.Z, 0f, 0f, 0f, 0f, 1f)));
        }

        /// <summary>t is clamped to [0, 1].</summary>
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a._value, b._value, Math.Clamp(t, 0f, 1f)));

        /// <summary>
        /// This is internal here, so scripts cannot call it; Unity's Quaternion.Inverse is public.
        /// </summary>
        internal static Quaternion Inverse(Quaternion rotation) => new Quaternion(N.Quaternion.Inverse(rotation._value));

        /// <summary>Degrees in [0, 360), in the order that Euler takes them.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                N.Quaternion q = _value;
                float sinX = -2f * (q.Y * q.Z - q.W * q.X);
                float x = MathF.Asin(Math.Clamp(sinX, -1f, 1f));
                float y = MathF.Abs(sinX) < 0.9999f
                    ? MathF.Atan2(2f * (q.X * q.Z + q.W * q.Y), 1f - 2f * (q.X * q.X + q.Y * q.Y))
                    : MathF.Atan2(-2f * (q.X * q.Z - q.W * q.Y), 1f - 2f * (q.Y * q.Y + q.Z * q.Z));
                float z = MathF.Abs(sinX) < 0.9999f ? MathF.Atan2(2f * (q.X * q.Y + q.W * q.Z), 1f - 2f * (q.X * q.X + q.Z * q.Z)) : 0f;
                return new Vector3(Degrees(x), Degrees(y), Degrees(z));
            }
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a._value * b._value);
        public static Vector3 operator *(Quaternion rotation, Vector3 point) => Vector3.From(N.Vector3.Transform(point.ToNumerics(), rotation._value));

        private const float Deg2Rad = MathF.PI / 180f;
        private static float Degrees(float radians) => (radians / Deg2Rad % 360f + 360f) % 360f;
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color magenta => new Color(1f, 0f, 1f, 1f);
    }

    /// <summary>One bit a layer.</summary>
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        public float distance;
    }
}
