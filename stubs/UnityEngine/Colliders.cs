// Stand-in for Unity's UnityEngine.Collider2D, BoxCollider2D, CircleCollider2D and PolygonCollider2D (engine not rebuilt here): shapes in world space (position, offset and lossyScale; rotation ignored).
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal Vector2 Scale2D { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal Vector2 WorldCenter { get { Vector3 p = transform.position; Vector3 s = transform.lossyScale; Vector2 o = offset + LocalShapeCenter; return new Vector2(p.x + o.x * s.x, p.y + o.y * s.y); } }
        internal virtual Vector2 LocalShapeCenter => Vector2.zero;

        // Half size of the world box (box-shaped colliders); circle colliders override the shape tests.
        internal virtual Vector2 HalfSize => Vector2.zero;
        internal virtual bool IsCircle => false;
        internal virtual float WorldRadius => 0f;

        public Bounds bounds
        {
            get
            {
                Vector2 c = WorldCenter, h = HalfSize;
                return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(h.x * 2f, h.y * 2f, 0f));
            }
        }

        public bool OverlapPoint(Vector2 point) => ContainsPoint(point);

        public bool IsTouching(Collider2D collider)
            => collider != null && collider != this && Physics2D.Overlaps(this, collider);

        public bool IsTouchingLayers(int layerMask = Physics2D.AllLayers)
        {
            foreach (Collider2D other in Physics2D.ActiveColliders())
                if (other != this && (layerMask & (1 << other.gameObject.layer)) != 0 && Physics2D.Overlaps(this, other)) return true;
            return false;
        }

        internal bool ContainsPoint(Vector2 p)
        {
            Vector2 c = WorldCenter;
            if (IsCircle) return (p - c).sqrMagnitude <= WorldRadius * WorldRadius;
            Vector2 h = HalfSize;
            return Math.Abs(p.x - c.x) <= h.x && Math.Abs(p.y - c.y) <= h.y;
        }

        internal bool OverlapsCircle(Vector2 center, float radius)
        {
            Vector2 c = WorldCenter;
            if (IsCircle) { float r = WorldRadius + radius; return (center - c).sqrMagnitude <= r * r; }
            Vector2 h = HalfSize;
            Vector2 closest = new Vector2(Mathf.Clamp(center.x, c.x - h.x, c.x + h.x), Mathf.Clamp(center.y, c.y - h.y, c.y + h.y));
            return (center - closest).sqrMagnitude <= radius * radius;
        }

        internal bool OverlapsBox(Vector2 min, Vector2 max)
        {
            Vector2 c = WorldCenter;
            if (IsCircle)
            {
                Vector2 closest = new Vector2(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y));
                return (c - closest).sqrMagnitude <= WorldRadius * WorldRadius;
            }
            Vector2 h = HalfSize;
            return c.x - h.x <= max.x && c.x + h.x >= min.x && c.y - h.y <= max.y && c.y + h.y >= min.y;
        }

        // Distance along the unit direction to the shape's surface, or -1 when missed; 0 with the start inside.
        internal float Raycast(Vector2 origin, Vector2 dir, float maxDistance, out Vector2 normal)
        {
            normal = -dir;
            if (ContainsPoint(origin)) return Physics2D.queriesStartInColliders ? 0f : -1f;
            Vector2 c = WorldCenter;
            if (IsCircle)
            {
                Vector2 m = origin - c;
                float b = Vector2.Dot(m, dir), cc = m.sqrMagnitude - WorldRadius * WorldRadius;
                float disc = b * b - cc;
                if (disc < 0f) return -1f;
                float t = -b - (float)Math.Sqrt(disc);
                if (t < 0f || t > maxDistance) return -1f;
                normal = (origin + dir * t - c).normalized;
                return t;
            }
            Vector2 h = HalfSize;
            float tMin = 0f, tMax = maxDistance;
            Vector2 n = Vector2.zero;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = origin[axis], d = dir[axis], lo = c[axis] - h[axis], hi = c[axis] + h[axis];
                if (Math.Abs(d) < 1E-12f) { if (o < lo || o > hi) return -1f; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                float sign = -1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1f; }
                if (t1 > tMin) { tMin = t1; n = Vector2.zero; n[axis] = sign; }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return -1f;
            }
            normal = n;
            return tMin;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public float edgeRadius;
        internal override Vector2 HalfSize { get { Vector2 s = Scale2D; return new Vector2(size.x * s.x * 0.5f + edgeRadius, size.y * s.y * 0.5f + edgeRadius); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool IsCircle => true;
        internal override float WorldRadius { get { Vector2 s = Scale2D; return radius * Math.Max(s.x, s.y); } }
        internal override Vector2 HalfSize => new Vector2(WorldRadius, WorldRadius);
    }

    // Tested by the box around its points.
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        private void PointBox(out Vector2 min, out Vector2 max)
        {
            min = max = Vector2.zero;
            if (points == null || points.Length == 0) return;
            min = max = points[0];
            foreach (Vector2 p in points) { min = Vector2.Min(min, p); max = Vector2.Max(max, p); }
        }

        internal override Vector2 LocalShapeCenter { get { PointBox(out Vector2 min, out Vector2 max); return (min + max) * 0.5f; } }
        internal override Vector2 HalfSize { get { PointBox(out Vector2 min, out Vector2 max); return Vector2.Scale((max - min) * 0.5f, Scale2D); } }
    }
}
