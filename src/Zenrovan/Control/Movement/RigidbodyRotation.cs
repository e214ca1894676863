/*
 * Applies relative torque about one configured axis during physics steps. The torque comes either
 * from a named input axis or, when autoRotation is set, from a damped steering term that turns the
 * body toward Target. GroundedCheck gates every step, using the contact state from an
 * IContactControl on the same object together with the selected GroundedMode. The axis vector is
 * cached on Awake from the Axis3 setting and reused for the torque, and GetAngleOffset uses the
 * same setting to pick which signed angle to measure.
 */
using UnityEngine;

namespace Zenrovan.Control.Movement
{
    /// <summary>
    /// Rotates the transform along the specified axis based on the input, as compared to the target transform
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public class RigidbodyRotation : RigidbodyControl
    {
        [Header("General")]
        [Tooltip("The name of the axis that we are monitoring")]
        [SerializeField]
        private string axisKey = "Horizontal";
        [SerializeField]
        [Tooltip("The speed that we rotate at")]
        private float rotationSpeed = 10;
        [Tooltip("When we should enable rotation")]
        [SerializeField]
        private GroundedMode rotateWhenGrounded = GroundedMode.NOT_GROUNDED;
        [Tooltip("The axis that we will rotate around")]
        [SerializeField]
        private Axis3 axis;
        [Header("Auto Rotation")]
        [SerializeField]
        [Tooltip("If we should auto rotate to desired rotation")]
        private bool autoRotation;
        [SerializeField]
        [Tooltip("The damping for auto rotation")]
        private float rotationDamping = 15;

        /// <summary>
        /// Our rigidbody used for rotation
        /// </summary>
        private Rigidbody rbody;
        /// <summary>
        /// The ground controller if any
        /// </summary>
        private IContactControl groundedControl;
        /// <summary>
        /// The axis vector that we are rotating around
        /// </summary>
        private Vector3 rotationAxis;
        /// <summary>
        /// The target to rotate to
        /// </summary>
        public Transform Target { get; set; }

        /// <summary>
        /// If we are grounded
        /// </summary>
        private bool Grounded
        {
            // With no contact control the body counts as grounded, so NOT_GROUNDED mode then never
            // allows rotation.
            get { return this.groundedControl == null || this.groundedControl.Contacting; }
        }

        /// <summary>
        /// Setup the rigidbody and ground control
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            rbody = GetComponent<Rigidbody>();
            // Only this object is searched, unlike the base class list, which also covers
            // children.
            groundedControl = GetComponent<IContactControl>();
            rotationAxis = axis.ToVector3();
        }
        /// <summary>
        /// Handle auto rotation and input
        /// </summary>
        private void FixedUpdate()
        {
            if (GroundedCheck())
            {
                // Input and auto rotation are exclusive: with autoRotation set, the named axis is
                // ignored.
                float torque = !autoRotation ? Input.GetAxis(axisKey) : AutoRotate();

                // Zero torque is skipped, so no physics call is made when there is nothing to
                // apply.
                if (torque != 0)
                    rbody.AddRelativeTorque(torque * rotationSpeed * rotationAxis);
            }
        }
        /// <summary>
        /// Check our grounded state with the mode
        /// </summary>
        /// <returns>If we are grounded</returns>
        private bool GroundedCheck()
        {
            switch (rotateWhenGrounded)
            {
                case GroundedMode.GROUNDED: // if we want to check for grounded
                    return Grounded;
                case GroundedMode.NOT_GROUNDED: // if we want to check for sky
                    return !Grounded;
                default:
                    // Any other mode rotates regardless of contact.
                    return true;
            }
        }
        /// <summary>
        /// Determine the torque to apply as the result of auto rotation
        /// </summary>
        /// <returns>The torque needed</returns>
        private float AutoRotate()
        {
            // Without a target, auto rotation yields zero and FixedUpdate applies nothing.
            if (!Target) return 0; // if we dont have a target to rotatte towards

            float angle = GetAngleOffset(); // figure out how far we are from our target
            // The proportional part saturates: with damping 15, an offset of 30 degrees gives 2,
            // which is clamped to 1.
            float torque = Mathf.Clamp(angle / rotationDamping, -1, 1); // get the amount of torque needed
            if (angle != 0) // if we are away from the target
            {
                // The damper works against the spin about the axis, in degrees per second over the
                // damping: an offset of 30 while turning toward the target at 0.5 radians per
                // second gives 1 - 28.6/15 = -0.91, turning away gives 1 + 1.91 = 2.91.
                torque -= Vector3.Dot(this.rbody.angularVelocity, transform.TransformDirection(this.rotationAxis)) * Mathf.Rad2Deg / this.rotationDamping; // apply a damper
            }
            return torque; // return the result
        }
        /// <summary>
        /// Gets the angle offset of our target
        /// </summary>
        /// <returns>Our offset</returns>
        private float GetAngleOffset()
        {
            switch (axis)
            {
                case Axis3.X: // check for our x axis
                    return transform.rotation.SignedXAngle(Target.rotation);
                case Axis3.Y: // check for our y axis
                    return transform.rotation.SignedYAngle(Target.rotation);
                // Axis3 values other than X and Y, including any all-axes value, measure the z
                // angle.
                default: // else check for our z axis or when its all axis
                    return transform.rotation.SignedZAngle(Target.rotation);
            }
        }
    }
}
