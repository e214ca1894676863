// Stand-in for UnityEngine.Rigidbody2D (Unity's 2D physics body): it keeps the values set on it and
// records forces on dynamic bodies as changes of velocity (inertia taken as the mass); there is no
// gravity, no integration and no collision response.
namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    [System.Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        [field: SerializeField] public RigidbodyType2D bodyType { get; set; }
        [field: SerializeField] public bool simulated { get; set; } = true;
        [field: SerializeField] public float mass { get; set; } = 1f;
        [field: SerializeField] public float drag { get; set; }
        [field: SerializeField] public float angularDrag { get; set; } = 0.05f;
        [field: SerializeField] public float gravityScale { get; set; } = 1f;
        [field: SerializeField] public RigidbodyConstraints2D constraints { get; set; }
        public Vector2 velocity { get; set; }
        /// <summary>Degrees per second.</summary>
        public float angularVelocity { get; set; }

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void Sleep()
        {
        }

        private float Change(float amount, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return 0f;
            return mode == ForceMode2D.Impulse ? amount / mass : amount / mass * Time.fixedDeltaTime;
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            Vector2 change = new Vector2(Change(force.x, mode), Change(force.y, mode));
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) change.x = 0f;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) change.y = 0f;
            velocity += change;
        }
    }
}
