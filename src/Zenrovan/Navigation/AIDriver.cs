/*
 * Abstract base for computer-controlled movers that stand in for player input, supplying steering
 * values toward or away from points. Subclasses compute steering with the protected helpers and
 * publish it through SteeringInput, which can be smoothed to mimic gradual stick pressure; the
 * input interface's axis and button queries are virtual for subclasses to override.
 */
namespace Zenrovan.Navigation
{
    using UnityEngine;

    [RequireComponent(typeof(RigidbodyExtension))]
    public abstract class AIDriver : MonoBehaviour, Zenrovan.UserInput.IInput, IWaypointAgent
    {
        [Header("Steering")]
        [SerializeField]
        [Tooltip("The target that we are moving towards")]
        protected Transform target;

        [Tooltip(" How sensitively the AI uses steering input to turn to the desired direction")]
        [SerializeField]
        protected float steerSensitivity = 0.05f;

        [Tooltip("If we should lerp input to simulate pressure")]
        [SerializeField]
        protected bool simulateInputPressure;

        [Header("Speed")]
        [Tooltip("If we should implement speed checking methods")]
        [SerializeField]
        protected bool checkSpeed;
        [SerializeField]
        [Tooltip("The desired speed of the object")]
        protected float desiredSpeed = 10f;

        [SerializeField]
        [Tooltip("The key that waypoints know this driver by")]
        protected Entity key;

        public Entity Key
        {
            get { return key; }
        }

        /// <summary> A waypoint hands the driver its next target </summary>
        public Transform Target
        {
            set { target = value; }
        }

        public float DesiredSpeed
        {
            set { desiredSpeed = value; }
        }

        public Vector3 mousePosition
        {
            get { throw new System.NotImplementedException(); }
        }

        public float DesiredDirection { get; protected set; }

        protected RigidbodyExtension rBodyExtension;
        private float steering;
        public float SteeringInput
        {
            get { return steering; }
            protected set
            {
                // Each set moves only Time.deltaTime * 10 of the way toward the new value; at 60
                // frames per second that is about a sixth, so a jump from 0 to 1 gives roughly
                // 0.17.
                if (simulateInputPressure)
                {
                    steering = Mathf.Lerp(steering, value, Time.deltaTime * 10f);
                }
                else
                {
                    steering = value;
                }
            }
        }

        protected virtual void Awake()
        {
            rBodyExtension = GetComponent<RigidbodyExtension>();
        }

        public virtual float GetAxis(string axis)
        {
            throw new System.NotImplementedException();
        }

        public virtual float GetAxisRaw(string axis)
        {
            throw new System.NotImplementedException();
        }

        public virtual bool GetButton(string buttonName)
        {
            throw new System.NotImplementedException();
        }

        public virtual bool GetButtonDown(string buttonName)
        {
            throw new System.NotImplementedException();
        }

        public virtual bool GetButtonUp(string buttonName)
        {
            throw new System.NotImplementedException();
        }

        public void FindTargetWithTag(string tag)
        {
            // An object with the tag must exist, otherwise .transform is read on null.
            target = GameObject.FindGameObjectWithTag(tag).transform;
        }

        protected float GetSteeringTowardsTarget()
        {
            Vector3 localTarget = transform.InverseTransformPoint(target.position);
            // Angle in degrees in this object's local space: 0 when the target is straight ahead,
            // 90 when it is directly to the right.
            float targetAngle = Mathf.Atan2(localTarget.x, localTarget.z) * Mathf.Rad2Deg;

            // With sensitivity 0.05 a 10 degree angle gives 0.5 and anything past 20 degrees
            // clamps to 1; the speed sign flips steering while reversing.
            float steer = Mathf.Clamp(targetAngle * steerSensitivity, -1f, 1f) * Mathf.Sign(rBodyExtension.Speed);

            return steer;
        }

        protected float GetSteeringTowardsTargetRaw()
        {
            // Right of the forward axis gives 1, otherwise -1, including when the target is dead
            // ahead.
            return transform.InverseTransformPoint(target.position).x > 0 ? 1 : -1;
        }

        protected float GetEvasionSteeringFromPositionRaw(Vector3 position)
        {
            return transform.InverseTransformPoint(position).x > 0 ? -1f : 1f;
        }

        protected float CreateRandomEvasionDirection()
        {
            // The integer overload excludes 2, so this picks 0 or 1 and maps it to -1 or 1.
            return (Random.Range(0, 2) * 2) - 1;
        }
    }
}
