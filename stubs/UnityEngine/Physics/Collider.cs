// Stand-in for UnityEngine.Collider and its 3D shapes (Unity's 3D physics): a collider keeps its
// shape and gives its world bounds; the queries and trigger messages work on those bounds.
namespace UnityEngine
{
    public class Collider : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
        [field: SerializeField] public bool isTrigger { get; set; }
        [field: SerializeField] public PhysicMaterial sharedMaterial { get; set; }

        /// <summary>The world-space box around the shape (a bare Collider is a unit box).</summary>
        public virtual Bounds bounds
        {
            get { return BoxBounds(Vector3.zero, Vector3.one); }
        }

        internal Rigidbody attachedBody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        internal bool Live
        {
            get { return enabled && !destroyed && gameObject.activeInHierarchy; }
        }

        protected Bounds BoxBounds(Vector3 center, Vector3 size)
        {
            Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
            Vector3 half = size * 0.5f;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                b.Encapsulate(transform.TransformPoint(center + corner));
            }
            return b;
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            return bounds.ClosestPoint(position);
        }
    }

    public class BoxCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get { return BoxBounds(center, size); }
        }
    }

    /// <summary>Its bounds are those of its mesh placed by the transform (a unit box without a mesh).</summary>
    public class MeshCollider : Collider
    {
        [field: SerializeField] public Mesh sharedMesh { get; set; }

        public override Bounds bounds
        {
            get { return sharedMesh != null ? BoxBounds(sharedMesh.bounds.center, sharedMesh.bounds.size) : base.bounds; }
        }
    }
}
