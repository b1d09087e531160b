// Stand-in for the Unity engine's math types and camera (not the engine itself), written from the
// game's scripts' calls. The camera projects orthographically along its facing onto a fixed screen.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static readonly Vector3 up = new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public float magnitude => MathF.Sqrt(Dot(this, this));
        /// <summary>
        /// A zero vector gives NaN components here; Unity's normalized returns a zero vector
        /// instead.
        /// </summary>
        public Vector3 normalized => this * (1 / magnitude);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Bounds
    {
        Vector3 min, max;
        public Vector3 center => (min + max) * 0.5f;
        public Bounds(Vector3 center, Vector3 size) { min = center - size * 0.5f; max = center + size * 0.5f; }

        public void Encapsulate(Vector3 point)
        {
            min = new Vector3(Math.Min(min.x, point.x), Math.Min(min.y, point.y), Math.Min(min.z, point.z));
            max = new Vector3(Math.Max(max.x, point.x), Math.Max(max.y, point.y), Math.Max(max.z, point.z));
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color black => new Color(0, 0, 0, 1);
        public static Color blue => new Color(0, 0, 1, 1);
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public class Camera : Component
    {
        public const float width = 800, height = 600, pixelsPerUnit = 40;
        /// <summary>
        /// Gives the first active camera found, whereas Unity's Camera.main looks for the camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
        Vector3 right => Vector3.Cross(Vector3.up, transform.forward).normalized;
        Vector3 up => Vector3.Cross(transform.forward, right);

        // x and y in pixels from the screen's lower left corner, z the distance along the facing.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var d = p - transform.position;
            return new Vector3(width / 2 + Vector3.Dot(d, right) * pixelsPerUnit, height / 2 + Vector3.Dot(d, up) * pixelsPerUnit, Vector3.Dot(d, transform.forward));
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) =>
            transform.position + right * ((s.x - width / 2) / pixelsPerUnit) + up * ((s.y - height / 2) / pixelsPerUnit) + transform.forward * s.z;
    }
}
