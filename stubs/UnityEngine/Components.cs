// Stand-in for the engine's rendering, sound, camera and 2D physics components (UnityEngine): renderers only
// keep what is set on them, sound has no device here, and colliders are shapes in their object's world transform.
using System;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;
        public Vector2 size = Vector2.one;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>There is no sound device on these machines.</summary>
        public void Play() { }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>The one orthographic camera, at the origin.</summary>
    public class Camera
    {
        public static Camera main = new Camera();
        public float orthographicSize = 5;
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;

        public bool OverlapPoint(Vector2 point) => Overlap(this, point, 0);

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D circle)
                return Overlap(b, circle.Centre, circle.Radius);
            if (b is CircleCollider2D other)
                return Overlap(a, other.Centre, other.Radius);
            Vector2[] p = ((BoxCollider2D)a).Corners(), q = ((BoxCollider2D)b).Corners();
            return !Separated(p, q) && !Separated(q, p);
        }

        /// <summary>Whether a circle (a point when radius is 0) touches the collider.</summary>
        static bool Overlap(Collider2D c, Vector2 centre, float radius)
        {
            if (c is CircleCollider2D circle)
                return Vector2.Distance(circle.Centre, centre) <= circle.Radius + radius;
            Vector2[] p = ((BoxCollider2D)c).Corners();
            bool inside = true;
            for (int i = 0; i < 4; i++)
            {
                Vector2 a = p[i], b = p[(i + 1) % 4];
                if (Cross(b - a, centre - a) < 0)
                    inside = false;
                Vector2 ab = b - a;
                float len = ab.x * ab.x + ab.y * ab.y;
                float t = len == 0 ? 0 : Math.Clamp(((centre.x - a.x) * ab.x + (centre.y - a.y) * ab.y) / len, 0, 1);
                if (Vector2.Distance(centre, new Vector2(a.x + ab.x * t, a.y + ab.y * t)) <= radius && radius > 0)
                    return true;
            }
            return inside;
        }

        static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

        /// <summary>Whether an edge of p has all of q on its outer side.</summary>
        static bool Separated(Vector2[] p, Vector2[] q)
        {
            for (int i = 0; i < 4; i++)
            {
                Vector2 a = p[i], edge = p[(i + 1) % 4] - a;
                bool all = true;
                foreach (Vector2 v in q)
                    all &= Cross(edge, v - a) < 0;
                if (all)
                    return true;
            }
            return false;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal Vector2 Centre => transform.TransformPoint(offset);

        internal float Radius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        /// <summary>The corners in world space, counter-clockwise.</summary>
        internal Vector2[] Corners()
        {
            float w = size.x / 2, h = size.y / 2;
            var corners = new[] { new Vector2(-w, -h), new Vector2(w, -h), new Vector2(w, h), new Vector2(-w, h) };
            bool flipped = transform.lossyScale.x * transform.lossyScale.y < 0;
            var world = new Vector2[4];
            for (int i = 0; i < 4; i++)
                world[flipped ? 3 - i : i] = transform.TransformPoint(new Vector2(offset.x + corners[i].x, offset.y + corners[i].y));
            return world;
        }
    }
}
