/*
 * Turns the nearest collider in the zone into a closeness value each frame. OnStay keeps the
 * smallest centre distance seen during the physics step. LateUpdate converts it to a value, fires
 * onSense with it and resets the minimum for the next round.
 */
using UnityEngine;

namespace Zenrovan.FauxPhysics.Triggers
{
    public class ProximitySensor : Trigger
    {
        [Tooltip("The range to use for finding the sensor value")]
        [SerializeField]
        private float range = 1f;

        [Tooltip("Methods to invoke with the sensor info")]
        [SerializeField]
        private UnityFloatEvent onSense;

        private float closestDistance = 0;

        private Transform closest;

        public float Value { get; private set; }

        protected override bool OnStay(Component collider)
        {
            if (base.OnStay(collider))
            {
                // Measures between transform positions, not between collider surfaces.
                float distance = Vector3.Distance(collider.transform.position, transform.position);
                if (distance < closestDistance)
                {
                    closest = collider.transform;
                    closestDistance = distance;
                }

                return true;
            }

            return false;
        }

        private void LateUpdate()
        {
            if (closest)
            {
                // Example: range 2 and nearest distance 0.5 give 0.75. A distance beyond range
                // gives a negative value, since nothing clamps it.
                Value = 1 - (closestDistance / range);
            }
            else
            {
                Value = 0;
            }

            onSense.Invoke(Value);

            // Reset to the largest float so that the next stay callback always replaces it.
            closestDistance = float.MaxValue;
            closest = null;
        }
    }
}
