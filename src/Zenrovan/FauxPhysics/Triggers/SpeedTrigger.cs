/*
 * Once the base enter accepts a collider, reads the speed of a Rigidbody on the same object. It
 * fires OnSpeedCaught with the collider and that speed when the speed is above minTriggerSpeed.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Zenrovan.FauxPhysics.Triggers
{
    public class SpeedTrigger : Trigger
    {
        [Tooltip("The min speed for the trigger to be set off")]
        [SerializeField]
        [Header("Speed Trigger")]
        private float minTriggerSpeed = 10;

        [Tooltip("Methods to invoke with the score of the speed")]
        [SerializeField]
        public UnityComponentFloatEvent OnSpeedCaught;

        protected override bool OnEnter(Component collider)
        {
            if (base.OnEnter(collider))
            {
                // Only a 3D Rigidbody on the collider's own object is found; a body on a parent
                // object is not.
                Rigidbody rb = collider.GetComponent<Rigidbody>();
                if (rb)
                {
                    float velocity = rb.velocity.magnitude;
                    // Strictly greater: with minimum 10, a speed of exactly 10 fires nothing,
                    // while 10.5 fires.
                    if (velocity > minTriggerSpeed)
                    {
                        OnSpeedCaught.Invoke(collider, velocity);
                    }
                }

                return true;
            }

            return false;
        }
    }
}
