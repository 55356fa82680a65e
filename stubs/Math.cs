// Stand-in for the Unity engine's maths and physics that src/ calls: vectors, rotations and a
// raycast against colliders taken as spheres of their radius around their object.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public float magnitude => MathF.Sqrt(Dot(this, this));
        /// <summary>
        /// A zero vector gives NaN components here, while Unity's normalized gives the zero vector.
        /// </summary>
        public Vector3 normalized => this * (1 / magnitude);

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            Vector3 from = fromDirection.normalized, to = toDirection.normalized, axis = Vector3.Cross(from, to);
            float w = 1 + Vector3.Dot(from, to);
            if (w < 1e-6f)
            {
                // Opposite directions: half a turn about an axis at right angles to both.
                axis = Vector3.Cross(from, Math.Abs(from.x) < 0.9f ? Vector3.right : Vector3.up);
                w = 0;
            }
            float n = MathF.Sqrt(Vector3.Dot(axis, axis) + w * w);
            return new Quaternion(axis.x / n, axis.y / n, axis.z / n, w / n);
        }

        // Turns forward to the direction, keeping up above: a turn about up, then one about right.
        public static Quaternion LookRotation(Vector3 forward) =>
            Turn(Vector3.up, MathF.Atan2(forward.x, forward.z)) * Turn(Vector3.right, -MathF.Asin(forward.normalized.y));

        static Quaternion Turn(Vector3 axis, float radians)
        {
            float s = MathF.Sin(radians / 2);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(radians / 2));
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color red => new Color { r = 1, a = 1 };
        public static Color blue => new Color { b = 1, a = 1 };
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        public static int Range(int min, int max) => source.Next(min, max);
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
    }

    public static class Physics
    {
        // The nearest collider that the ray enters within the distance; triggers and colliders that
        // hold the ray's start are passed over.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            var hit = new RaycastHit();
            float nearest = maxDistance;
            foreach (var c in Engine.Active<Collider>())
            {
                var offset = ray.origin - c.transform.position;
                float b = Vector3.Dot(offset, ray.direction), inside = Vector3.Dot(offset, offset) - c.radius * c.radius;
                // Unity's Physics.Raycast hits triggers by default and uses each collider's real
                // shape; here triggers are skipped and every collider is a sphere of its radius.
                if (c.isTrigger || inside <= 0 || b * b < inside)
                    continue;
                float t = -b - MathF.Sqrt(b * b - inside);
                if (t < 0 || t > nearest)
                    continue;
                nearest = t;
                hit.collider = c;
                hit.point = ray.origin + ray.direction * t;
                hit.normal = (hit.point - c.transform.position).normalized;
            }
            hitInfo = hit;
            return hit.collider != null;
        }
    }
}
