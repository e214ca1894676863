// Stand-in for UnityEngine.Collision, Collision2D, ContactPoint, ContactPoint2D and PhysicMaterial
// (Unity's physics): plain data that the host builds and sends (SendMessage("OnCollisionEnter2D", c)).
namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
    }

    public struct ContactPoint
    {
        public ContactPoint(Vector3 point, Vector3 normal)
        {
            this.point = point;
            this.normal = normal;
        }

        public Vector3 point { get; }
        public Vector3 normal { get; }
    }

    public class Collision
    {
        public Collision(Collider collider, Vector3 relativeVelocity, Vector3 impulse, params ContactPoint[] contacts)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
            this.impulse = impulse;
            this.contacts = contacts;
        }

        /// <summary>The collider that was hit.</summary>
        public Collider collider { get; }
        public Vector3 relativeVelocity { get; }
        public Vector3 impulse { get; }
        public ContactPoint[] contacts { get; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    public struct ContactPoint2D
    {
    }

    public class Collision2D
    {
        /// <summary>collider is the incoming one (the other object), otherCollider the receiver's own, as in Unity.</summary>
        public Collision2D(Collider2D collider, Collider2D otherCollider, Vector2 relativeVelocity, params ContactPoint2D[] contacts)
        {
            this.collider = collider;
            this.otherCollider = otherCollider;
            this.relativeVelocity = relativeVelocity;
            this.contacts = contacts;
        }

        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
        public Vector2 relativeVelocity { get; }
        public ContactPoint2D[] contacts { get; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }
}
