/*
 * Moves an object by translating its transform along its forward axis toward the target each
 * frame, while turning to face the target at rotationSpeed. There is no pathfinding or collision
 * response. Speed builds up by acceleration per second to maxSpeed, and an acceleration of zero
 * means instant full speed.
 */
using UnityEngine;

namespace Zenrovan.Navigation
{
    public class TransformMovement : Movement
    {
        protected Rigidbody rBody;

        [SerializeField, Tooltip("The max speed of the entity"), Header("Speed")]
        protected float maxSpeed = 2f;
        [SerializeField, Tooltip("The acceleration of the entity towards the max speed")]
        protected float acceleration = 10f;


        protected override void NewUpdate()
        {
            UpdateMovement();
            UpdateRotation();
        }

        /// <summary>
        /// Left empty, so this class has no reached-target check of its own. DirectionalMovement
        /// supplies one.
        /// </summary>
        protected override void IntervalUpdate() { }

        protected virtual void UpdateRotation()
        {
            if (CanRotate)
            {
                if (!Target.IsEmpty)
                {
                    var rotation = Quaternion.LookRotation(Target.Position - transform.position);
                    transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * rotationSpeed);
                }
            }
        }

        protected virtual void UpdateMovement()
        {
            if (CanMove)
            {
                if (!Target.IsEmpty && RemainingDistance >= stoppingDistance)
                {
                    if (acceleration != 0)
                    {
                        // With acceleration 10 and maxSpeed 2 at 60 fps, about 0.17 is added per
                        // frame, so full speed arrives after 12 frames. Speed is never lowered
                        // here, even after the object stops inside stopping distance.
                        Speed = Mathf.Clamp(Speed + (acceleration * Time.deltaTime), 0f, maxSpeed);
                    }
                    else
                    {
                        Speed = maxSpeed;
                    }

                    // Speed is scaled by frame time, so the distance covered per second stays the
                    // same at any frame rate.
                    transform.Translate(transform.forward * Speed * Time.deltaTime, Space.World);
                }
            }
        }
    }
}
