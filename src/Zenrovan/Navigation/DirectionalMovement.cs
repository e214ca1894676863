/*
 * A transform-driven mover that each frame speeds up along its forward axis and turns toward the
 * target's desired velocity. A slower interval update checks whether it is within stopping
 * distance and raises the reached event. Unlike its base, it aims by Target.DesiredVelocity and
 * keeps advancing until it reaches the stopping distance.
 */
using UnityEngine;

namespace Zenrovan.Navigation
{
    public class DirectionalMovement : TransformMovement
    {
        protected override void NewUpdate()
        {
            UpdateMovement();
            UpdateRotation();
        }

        protected override void IntervalUpdate()
        {
            UpdateNavigation();
        }

        /// <summary>
        /// Finds the point avoidDistance away from the given position, on the opposite side. From
        /// the origin, with a threat at (3,0,4) and a distance of 2, that point is (-1.2,0,-1.6).
        /// It is passed to Set on the Target value read into a local, which is then moved to.
        /// </summary>
        public void Avoid(Vector3 target, float avoidDistance = 2)
        {
            Target avoidTarget = Target;
            avoidTarget.Set(transform.position + (-(target - transform.position).normalized * avoidDistance));
            Move(avoidTarget);
        }

        protected override void UpdateRotation()
        {
            if (CanRotate)
            {
                // Turning stops once inside stoppingDistance, so the heading holds while the
                // object closes the final gap.
                if (!Target.IsEmpty && RemainingDistance > stoppingDistance)
                {
                    transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(Target.DesiredVelocity(transform)), rotationSpeed * Time.deltaTime);
                }
            }
        }

        protected override void UpdateMovement()
        {
            if (CanMove && !Target.IsEmpty && RemainingDistance >= stoppingDistance)
            {
                // Acceleration is added once per frame with no deltaTime, so with the defaults of
                // 10 and max 2 the speed reaches its cap on the first moving frame.
                Speed = Mathf.Clamp(Speed + acceleration, 0, maxSpeed);
                transform.Translate(transform.forward * Speed * Time.deltaTime, Space.World);
            }
        }

        protected void UpdateNavigation()
        {
            if (CanMove)
            {
                if (!Target.IsEmpty && RemainingDistance < stoppingDistance)
                {
                    ReachedTarget();
                }
            }
        }
    }
}
