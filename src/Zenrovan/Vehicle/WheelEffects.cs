using System.Collections.Generic;
using UnityEngine;

namespace Zenrovan.Vehicle
{
    /// <summary>
    /// The base class for wheel effects
    /// </summary>
    public abstract class WheelEffects : MonoBehaviour
    {
        /// <summary>
        /// The wheel collider that we are using to emit particles
        /// </summary>
        [SerializeField, Tooltip("The wheel collider that we are using to emit particles")]
        protected WheelCollider wheelCollider;

        /// <summary>
        /// The threshold for triggering wheel slip
        /// </summary>
        [SerializeField, Tooltip("The threshold for triggering wheel spin")]
        protected float wheelSpinThreshold = 0.3f;

        /// <summary>
        /// The spin to pass throgh the event
        /// </summary>
        [SerializeField, Tooltip("The spin to pass throgh the event")]
        protected float spinMultiplier = 10;

        /// <summary>
        /// The effect that reads the ground hit for each wheel collider
        /// </summary>
        protected static Dictionary<WheelCollider, WheelEffects> wheelHitInformation = new Dictionary<WheelCollider, WheelEffects>();
        protected WheelHit wheelHit;

        /// <summary>
        /// Spin the wheel
        /// </summary>
        protected abstract void Spin(float amount);

        protected virtual void Awake()
        {
            if (!wheelHitInformation.ContainsKey(wheelCollider))
            {
                wheelHitInformation.Add(wheelCollider, this);
            }
        }

        //-----------------------
        //RUNTIME
        //------------------------
        private void FixedUpdate()
        {
            CheckWheelSpin();
        }

        void CheckWheelSpin()
        {
            WheelEffects effect = wheelHitInformation[wheelCollider];

            if (effect == this)
            {
                wheelCollider.GetGroundHit(out wheelHit);
            }

            WheelHit hit = effect.getWheelHit();

            if (Mathf.Abs(hit.forwardSlip) > wheelSpinThreshold)
            {
                Spin(Mathf.Abs(hit.forwardSlip) * spinMultiplier);
            }
            else
            {
                Spin(0);
            }
        }

        WheelHit getWheelHit()
        {
            return wheelHit;
        }
    }
}
