/*
 * Wraps the Rigidbody on the same object, refreshing its speed and its local and normalized
 * velocity on every physics step, and offers helpers to set the center of mass, overwrite single
 * local velocity axes and push forward. Subclasses that override the virtual Awake, FixedUpdate
 * and OnDrawGizmos should call the base versions so the flags, the center of mass and the readings
 * stay set. The Rigidbody is fetched lazily through RigidBody and cached in rBody, which other
 * members then read directly.
 */
namespace Zenrovan
{
    using UnityEngine;

    /// <summary>
    /// Used to extend rigidbody functionality without having to change
    /// original code, inherit this script to get extension methods
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public class RigidbodyExtension : MonoBehaviour {

        [Tooltip("The center of mass"), SerializeField, Header("Center of Mass")]
        protected Vector3 centerOfMassOffset;
        [SerializeField, Tooltip("If we want to see debug info")]
        protected bool debug;
        /// <summary>
        /// Filled only by the RigidBody getter, so code that reads it directly must run after that
        /// getter has been used at least once.
        /// </summary>
        protected Rigidbody rBody;

        /// <summary>
        /// Get the current rigidbody on this gameobject
        /// </summary>
        public Rigidbody RigidBody
        {
            get
            {
                if(!rBody)
                {
                    rBody = GetComponent<Rigidbody>();
                }
                return rBody;
            }
        }

        /// <summary>
        /// Set if we can move
        /// </summary>
        public bool CanMove { get; set; }
        /// <summary>
        /// Set if we can rotate
        /// </summary>
        public bool CanRotate { get; set; }
        /// <summary>
        /// Get the current speed
        /// </summary>
        public float Speed { get; private set; }
        /// <summary>
        /// How fast we are moving forward
        /// </summary>
        public float ForwardSpeed
        {
            get { return LocalVelocity.z; }
        }
        /// <summary>
        /// The local velocity of the rigidbody
        /// </summary>
        public Vector3 LocalVelocity { get; private set; }
        /// <summary>
        /// Get the local angular velocity of the rigidbody
        /// </summary>
        public Vector3 LocalAngularVelocity { get; private set; }
        /// <summary>
        /// The normalized velocity of the rigidbody
        /// </summary>
        public Vector3 NormalizedVelocity { get; private set; }

        /// <summary>
        /// Set all the values and reset center of mass
        /// </summary>
        protected virtual void Awake()
        {
            // Movement and rotation start out allowed; this class only stores the flags and never
            // checks them itself.
            CanMove = true;
            CanRotate = true;
            SetCOM();
        }

        /// <summary>
        /// Update values on physics calls
        /// </summary>
        protected virtual void FixedUpdate()
        {
            Speed = RigidBody.velocity.magnitude;
            LocalVelocity = transform.InverseTransformVector(RigidBody.velocity);
            // rBody is read directly here and on the next line because the RigidBody calls just
            // above have already cached it.
            LocalAngularVelocity = transform.InverseTransformVector(rBody.angularVelocity);
            NormalizedVelocity = rBody.velocity.normalized;

            // At rest the normalized velocity is zero, so the object's forward axis stands in to
            // keep a usable direction.
            if(NormalizedVelocity == Vector3.zero)
            {
                NormalizedVelocity = transform.forward;
            }
        }

        /// <summary>
        /// Show debug stats for the center of mass
        /// </summary>
        protected virtual void OnDrawGizmos()
        {
            if(debug)
            {
                var size = 0.2f;
                Gizmos.color = Color.yellow;
                // centerOfMass is local to the body, so it is turned into a world offset and added
                // to the body's world position.
                Gizmos.DrawSphere(RigidBody.position + transform.TransformVector(RigidBody.centerOfMass), size);
            }
        }

        /// <summary>
        /// Restore the COM to zero
        /// </summary>
        public void RestoreDefaultCOM()
        {
            RigidBody.centerOfMass = Vector3.zero;
        }

        /// <summary>
        /// Set the Center of mass on this rigidbody
        /// </summary>
        public void SetCOM()
        {
            // Resetting first makes the call repeatable: with an offset of (0, 0.5, 0), calling
            // SetCOM twice still leaves the center at (0, 0.5, 0) rather than (0, 1, 0).
            RestoreDefaultCOM();
            RigidBody.centerOfMass += centerOfMassOffset;
        }

        /// <summary>
        /// Set the center of mass to predetermined or reset it
        /// </summary>
        /// <param name="usePreset">If we should use predetermined or reset to zero</param>
        public void SetCOM(bool usePreset)
        {
            if (!usePreset)
            {
                RestoreDefaultCOM();
            }
            else
            {
                SetCOM();
            }
        }

        /// <summary>
        /// Remove the rigidbody from this GameObject
        /// </summary>
        public void RemoveRigidbody()
        {
            Destroy(RigidBody);
        }

        /// <summary>
        /// Set the local Z axis velocity for couning rotations
        /// </summary>
        /// <param name="velocity">The velocity to set</param>
        public void SetLocalZVelocity(float velocity)
        {
            // Builds a vector from the body's current local x and y velocity and the given z, then
            // converts it from local to world space with TransformVector, which also applies the
            // object's scale.
            Vector3 local = transform.InverseTransformVector(RigidBody.velocity);
            RigidBody.velocity = transform.TransformVector(new Vector3(local.x, local.y, velocity));
        }

        public void SetLocalYVelocity(float velocity)
        {
            Vector3 local = transform.InverseTransformVector(RigidBody.velocity);
            RigidBody.velocity = transform.TransformVector(new Vector3(local.x, velocity, local.z));
        }

        /// <summary>
        /// Set the local Y angular axis velocity for curing left and right
        /// </summary>
        /// <param name="velocity">The velocity to set</param>
        public void SetLocalYAngularVelocity(float velocity)
        {
            Vector3 local = transform.InverseTransformVector(RigidBody.angularVelocity);
            RigidBody.angularVelocity = transform.TransformVector(new Vector3(local.x, velocity, local.z));
        }

        /// <summary>
        /// Set the local X axis angular velocity for counting forward and backward rotations
        /// </summary>
        /// <param name="velocity">The velocity to set</param>
        public void SetLocalXAngularVelocity(float velocity)
        {
            Vector3 local = transform.InverseTransformVector(RigidBody.angularVelocity);
            RigidBody.angularVelocity = transform.TransformVector(new Vector3(velocity, local.y, local.z));
        }

        /// <summary>
        /// Add forward local force
        /// </summary>
        public void AddForwardForce(float force)
        {
            // AddRelativeForce pushes along the body's own forward axis, using the default force
            // mode.
            RigidBody.AddRelativeForce(Vector3.forward * force);
        }
    }
}
