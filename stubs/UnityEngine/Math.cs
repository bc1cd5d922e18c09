// Stand-in for the Unity engine's value types: Vector2, Vector3, Quaternion, Color, and Mathf.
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
            get { return new Vector2(0, 0); }
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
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

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        /// <summary>
        /// Unlike Unity, t is not clamped to 0..1 here: t = 2 gives a + 2(b - a).
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * t;
        }

    }

    public static class Mathf
    {
        public static int Max(int a, int b) { return Math.Max(a, b); }
    }

    // holds the Euler angles it was made from, so that angles past 360 survive a round trip
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;
        private Vector3 euler;

        public static Quaternion Euler(Vector3 e)
        {
            double rx = e.x * Math.PI / 360, ry = e.y * Math.PI / 360, rz = e.z * Math.PI / 360;
            double cx = Math.Cos(rx), sx = Math.Sin(rx), cy = Math.Cos(ry), sy = Math.Sin(ry), cz = Math.Cos(rz), sz = Math.Sin(rz);
            Quaternion q;
            q.w = (float)(cy * cx * cz + sy * sx * sz);
            q.x = (float)(cy * sx * cz + sy * cx * sz);
            q.y = (float)(sy * cx * cz - cy * sx * sz);
            q.z = (float)(cy * cx * sz - sy * sx * cz);
            q.euler = e;
            return q;
        }

        /// <summary>
        /// Returns the angles exactly as given, so a z of -90 stays -90, where Unity would report
        /// 270.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return euler; }
        }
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

        public static Color white { get { return new Color(1, 1, 1, 1); } }

        public static Color operator +(Color x, Color y) { return new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a); }
        public static Color operator -(Color x, Color y) { return new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a); }

        /// <summary>
        /// Unclamped here too, unlike Unity's Color.Lerp.
        /// </summary>
        public static Color Lerp(Color x, Color y, float t)
        {
            return x + new Color((y.r - x.r) * t, (y.g - x.g) * t, (y.b - x.b) * t, (y.a - x.a) * t);
        }
    }
}
