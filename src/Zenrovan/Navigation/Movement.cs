/*
 * Base mover that owns the target, the move and rotate switches, and the two events. Derived
 * classes drive the actual motion from their update hooks and call ReachedTarget when close
 * enough. Move turns both switches on before storing and announcing the target. Pause only turns
 * the switches off and keeps the target. Stop resets the target to its default value and leaves
 * the switches as they are.
 */
using UnityEngine;

namespace Zenrovan.Navigation
{
    public abstract class Movement : FastBehaviour, IMovement
    {
        [SerializeField, Tooltip("If we should debug the movement")]
        protected bool debug = false;

        [SerializeField, Tooltip("If the object can move"), Header("Movement")]
        private bool canMove = false;
        [SerializeField, Tooltip("If the object can rotate")]
        private bool canRotate = false;
        [SerializeField, Tooltip("The speed that the AI rotates at")]
        protected float rotationSpeed = 10f;
        [SerializeField, Tooltip("The distance to stop from the object")]
        protected float stoppingDistance = 2f;


        public Target Target { get; set; }

        public virtual bool Moving
        {
            get
            {
                // Moving needs both a target and the move switch, so a paused mover that still has
                // a target reports false.
                return !Target.IsEmpty && CanMove;
            }
        }

        public virtual bool CanRotate
        {
            get
            {
                return canRotate;
            }
            set
            {
                canRotate = value;
            }
        }

        public virtual bool CanMove
        {
            get
            {
                return canMove;
            }
            set
            {
                canMove = value;
            }
        }

        public virtual float RemainingDistance
        {
            get
            {
                // This is the straight-line distance. NavMovement overrides it with the agent's
                // path distance.
                return Vector3.Distance(transform.position, Target.Position);
            }
        }

        public float StoppingDistance
        {
            get
            {
                return stoppingDistance;
            }
        }

        public virtual float Speed { get; protected set; }

        public virtual event StateChanged OnNewTarget;

        public virtual event StateChanged OnTargetReached;

        public virtual void Move(Target target)
        {
            // Everything is set before OnNewTarget fires, so handlers already see the new target
            // with both switches on.
            CanMove = true;
            CanRotate = true;
            Target = target;

            if (OnNewTarget != null)
            {
                OnNewTarget();
            }
        }

        public virtual void Pause()
        {
            CanMove = false;
            CanRotate = false;
        }

        public virtual void Stop()
        {
            Target = default(Target);
        }

        /// <summary>
        /// Called by derived update loops rather than by outside callers. With no subscribers it
        /// does nothing.
        /// </summary>
        protected void ReachedTarget()
        {
            if (OnTargetReached != null)
            {
                OnTargetReached();
            }
        }
    }
}
