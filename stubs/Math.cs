// Stand-in for the Unity engine, which can't be had here: vectors, the turn about z, colours and
// the float maths that the game calls.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public float magnitude => Mathf.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        /// <summary>Equal when less than 0.00001 apart, as in the engine.</summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object other) { return other is Vector3 v && this == v; }
        /// <summary>
        /// Every vector hashes to 0 here, unlike Unity, which hashes the components; vectors still
        /// work as keys but all share one bucket.
        /// </summary>
        public override int GetHashCode() { return 0; }

        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
        }

        public override string ToString() { return $"({x:F2}, {y:F2}, {z:F2})"; }
    }

    /// <summary>A 2D game's rotation: only the turn about z, in degrees, is kept.</summary>
    public struct Quaternion
    {
        internal readonly float angle;

        internal Quaternion(float angle) { this.angle = angle; }

        /// <summary>
        /// Only z is kept and x and y are ignored, unlike Unity, whose Quaternion.Euler turns about
        /// all three axes.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion(z); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public override string ToString() { return $"({r:F2}, {g:F2}, {b:F2}, {a:F2})"; }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Atan(float f) { return (float)Math.Atan(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Tan(float f) { return (float)Math.Tan(f); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Round(float f) { return (float)Math.Round(f); }
    }
}
