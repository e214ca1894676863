/*
 * Drives a character with a NavMeshAgent and an Animator: the agent plans the path, and the
 * character turns itself toward the agent's desired velocity. With root motion on, that velocity
 * feeds the animator's parameters, and the animation's actual displacement is written back as the
 * agent's velocity. Move snaps a position-only target onto the nearest navmesh point before
 * handing it to the agent. Transform targets skip the snap and are sent to the agent again every
 * interval, so it follows them as they move. CanMove is backed by the agent's enabled flag, and
 * remaining distance and speed both come from the agent.
 */
using UnityEngine;

namespace Zenrovan.Navigation
{
    [RequireComponent(typeof(Animator)), RequireComponent(typeof(UnityEngine.AI.NavMeshAgent))]
    public class NavMovement : Movement
    {
        /// <summary>
        /// A target farther than this from any navmesh point is rejected, and Move then does
        /// nothing.
        /// </summary>
        private const float MAX_NAVMESH_SAMPLE_DISTANCE = 25f;

        [Tooltip("If the entity uses root motion to move or shoul rely entirely on the Nav Agent"), SerializeField, Header("Animation")]
        private bool rootMotionMovement = true;
        [SerializeField, Tooltip("The x velocity value in the animator")]
        protected string velocityX = "VelocityX";
        [SerializeField, Tooltip("The z velocity value in the animator")]
        protected string velocityZ = "VelocityZ";

        protected Animator animator;
        protected int velocityXHash;
        protected int velocityZHash;

        private UnityEngine.AI.NavMeshAgent navAgent;

        public override bool CanMove
        {
            get
            {
                return navAgent.enabled;
            }
            set
            {
                navAgent.enabled = value;
            }
        }

        public override float RemainingDistance
        {
            get
            {
                return navAgent.remainingDistance;
            }
        }

        public override float Speed
        {
            get
            {
                return navAgent.speed;
            }
        }

        protected virtual void Awake()
        {
            animator = GetComponent<Animator>();
            navAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();

            velocityXHash = Animator.StringToHash(velocityX);
            velocityZHash = Animator.StringToHash(velocityZ);

            // The agent's own rotation is turned off so that only UpdateRotation turns the
            // character.
            navAgent.updateRotation = false;
        }

        protected override void IntervalUpdate()
        {
            UpdateNavigation();
        }

        protected override void NewUpdate()
        {
            UpdateRotation();
            UpdateAnimator();
        }

        private void OnAnimatorMove()
        {
            if (rootMotionMovement && Time.deltaTime > 0)
            {
                // The animation's displacement divided by frame time is the velocity that root
                // motion produced. For example, 0.05 units in a 0.02 s frame is 2.5 units per
                // second. Giving this to the agent keeps its simulation in step with how far the
                // animation really moved.
                navAgent.velocity = animator.deltaPosition / Time.deltaTime;
            }
        }

        public override void Move(Target target)
        {
            if (!target.Transform)
            {
                // If no navmesh point lies within range, the current target and the agent are left
                // untouched and no event fires.
                if (!UnityEngine.AI.NavMesh.SamplePosition(target.Position, out UnityEngine.AI.NavMeshHit destination, MAX_NAVMESH_SAMPLE_DISTANCE, 1))
                {
                    return;
                }

                // The snapped point replaces the requested one before the base stores it and the
                // agent is sent there.
                target.Set(destination.position);
            }

            base.Move(target);
            navAgent.SetDestination(target.Position);
        }

        public void Avoid(Vector3 target, float avoidDistance = 2)
        {
            Target avoidTarget = Target;
            avoidTarget.Set(transform.position + (-(target - transform.position).normalized * avoidDistance));
            Move(avoidTarget);
        }

        protected virtual void UpdateAnimator()
        {
            if (rootMotionMovement)
            {
                // Turning the desired velocity into the character's local frame gives the sideways
                // part (x) and the forward part (z). Moving straight ahead at 3 gives X 0 and Z 3.
                animator.SetFloat(velocityXHash, transform.InverseTransformVector(navAgent.desiredVelocity).x);
                animator.SetFloat(velocityZHash, transform.InverseTransformVector(navAgent.desiredVelocity).z);
            }
        }

        protected virtual void UpdateRotation()
        {
            // Turning waits for a path and stops inside the agent's own stopping distance. That is
            // separate from the serialized stoppingDistance used for the reached check.
            if (CanRotate && navAgent.hasPath && navAgent.remainingDistance > navAgent.stoppingDistance)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(navAgent.desiredVelocity), rotationSpeed * Time.deltaTime);
            }
        }

        protected virtual void UpdateNavigation()
        {
            if (CanMove)
            {
                if (Target.Transform != null)
                {
                    // Sending the destination again each interval tracks a moving transform. A
                    // fixed position was already sent once in Move.
                    navAgent.SetDestination(Target.Position);
                }

                if (inStoppingDistance())
                {
                    ReachedTarget();
                }
            }
        }

        private bool inStoppingDistance()
        {
            float distanceFromTarget = Vector3.Distance(transform.position, Target.Position);
            // Both the agent's path distance and the straight-line gap must be under
            // stoppingDistance, so neither figure alone counts as arrival.
            return RemainingDistance < stoppingDistance && distanceFromTarget < stoppingDistance;
        }
    }
}
