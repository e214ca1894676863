/*
 * Shared base for forward-facing obstacle probes. Each fixed step it recomputes how far to look
 * from the parent rigidbody's speed, and it can turn itself to face the direction of travel.
 * Subclasses fill hit and DangerLevel from their own cast, using CalculatedRange as the cast
 * length. A steering component then reads those public results together with control.
 */
using UnityEngine;

namespace Zenrovan.Navigation.Avoidance
{
    public abstract class AvoidanceBase : FastBehaviour
    {
        [SerializeField, Tooltip("If we should debug this component"), Header("General")] 
        protected bool debug;
        [Tooltip("The layers to check"), SerializeField] 
        protected LayerMask layerMask;
        [Tooltip("If we should face the velocity of the object"), SerializeField] 
        protected bool faceVelocity;
        [Range(-1, 1), Tooltip("The control that this ray has on the output, use 0f for random"), SerializeField] 
        public float control = 1f;
        [SerializeField, Tooltip("If we should base the distance of the check on the speed of the object"), Header("Range")] 
        protected bool baseRangeOnSpeed = true;
        [SerializeField, Tooltip("The range to search forward for an obstacle")]
        protected float range = 25f;
        [SerializeField, Tooltip("The range at which we need to take dramatic action")]
        protected float dangerRange = 15f;
        [SerializeField, Tooltip("Speed that denotes high speed")]
        protected float highSpeed = 100f;
               
        public RaycastHit hit;

        protected RigidbodyExtension rigidbodyExtension;

        public float DangerLevel { get; set; }

        public float CalculatedRange { get; private set; }


        private void Awake()
        {
            // The search runs from this object upward, so a probe placed as a child of the vehicle
            // finds the vehicle's RigidbodyExtension. FixedUpdate relies on one being found.
            rigidbodyExtension = GetComponentInParent<RigidbodyExtension>();
        }

        private void FixedUpdate()
        {
            var speed = rigidbodyExtension.Speed;
            if (baseRangeOnSpeed)
            {
                // Range grows linearly with speed up to highSpeed. With range 25 and highSpeed
                // 100, a speed of 40 gives 10, any speed of 100 or more gives the full 25, and a
                // stationary object probes with a range of 0.
                CalculatedRange = range * Mathf.Clamp01(speed / highSpeed);
            }
            else
            {
                CalculatedRange = range;
            }

            if (faceVelocity)
            {
                // Looking at the current position plus the normalized velocity points the probe
                // along the direction of motion.
                transform.LookAt(transform.position + rigidbodyExtension.NormalizedVelocity);
            }
        }
    }
}
