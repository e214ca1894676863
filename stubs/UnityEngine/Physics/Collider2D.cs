// Stand-in for UnityEngine.Collider2D and its shapes (Unity's 2D physics): a collider keeps its
// shape in the XY plane and gives its world bounds; the 2D queries and trigger messages use them.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [field: SerializeField] public bool isTrigger { get; set; }
        [field: SerializeField] public Vector2 offset { get; set; }

        /// <summary>The world box around the shape: flat (no depth) at the transform's z.</summary>
        public Bounds bounds
        {
            get
            {
                Rect r = Area();
                return new Bounds(new Vector3(r.center.x, r.center.y, transform.position.z), r.size);
            }
        }

        internal Rigidbody2D attachedBody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        internal bool Live
        {
            get
            {
                Rigidbody2D body = attachedBody;
                return !destroyed && isActiveAndEnabled && (body == null || body.simulated);
            }
        }

        /// <summary>The world rectangle around the shape (a bare Collider2D is a point at its offset).</summary>
        internal virtual Rect Area()
        {
            return Corners(Vector2.zero);
        }

        /// <summary>How far a world point lies from the shape; 0 inside.</summary>
        internal virtual float Distance(Vector2 point)
        {
            Rect r = Area();
            return Vector2.Distance(point, new Vector2(Mathf.Clamp(point.x, r.xMin, r.xMax), Mathf.Clamp(point.y, r.yMin, r.yMax)));
        }

        /// <summary>Where a ray from origin along the unit direction dir meets the shape; false when it misses.</summary>
        internal virtual bool Cast(Vector2 origin, Vector2 dir, out float distance)
        {
            Rect r = Area();
            Bounds b = new Bounds(r.center, new Vector3(r.width, r.height, 1f));
            if (!b.IntersectRay(new Ray(origin, dir), out distance)) return false;
            if (distance <= 0f) distance = 0f;
            return true;
        }

        internal bool Overlaps(Collider2D other)
        {
            CircleCollider2D circle = other as CircleCollider2D;
            if (circle != null) return Distance(circle.transform.TransformPoint(circle.offset)) < circle.WorldRadius;
            if (this is CircleCollider2D) return other.Overlaps(this);
            return Area().Overlaps(other.Area());
        }

        protected Rect Corners(Vector2 size)
        {
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 4; i++)
            {
                Vector2 p = transform.TransformPoint(offset + new Vector2((i & 1) == 0 ? -size.x : size.x, (i & 2) == 0 ? -size.y : size.y) * 0.5f);
                min = Vector2.Min(min, p);
                max = Vector2.Max(max, p);
            }
            return Rect.MinMaxRect(min.x, min.y, max.x, max.y);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [field: SerializeField] public Vector2 size { get; set; } = Vector2.one;

        internal override Rect Area()
        {
            return Corners(size);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        [field: SerializeField] public float radius { get; set; } = 0.5f;

        internal float WorldRadius
        {
            get { return radius * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y)); }
        }

        internal override Rect Area()
        {
            Vector2 c = transform.TransformPoint(offset);
            float r = WorldRadius;
            return new Rect(c.x - r, c.y - r, 2f * r, 2f * r);
        }

        internal override float Distance(Vector2 point)
        {
            return Mathf.Max(0f, Vector2.Distance(point, transform.TransformPoint(offset)) - WorldRadius);
        }

        internal override bool Cast(Vector2 origin, Vector2 dir, out float distance)
        {
            Vector2 c = transform.TransformPoint(offset);
            Vector2 m = origin - c;
            float r = WorldRadius, b = Vector2.Dot(m, dir), k = m.sqrMagnitude - r * r, disc = b * b - k;
            distance = 0f;
            if (k <= 0f) return true;
            if (b > 0f || disc < 0f) return false;
            distance = -b - Mathf.Sqrt(disc);
            return true;
        }
    }
}
