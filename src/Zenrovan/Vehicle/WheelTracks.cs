/*
 * Passes wheel spin on to events wired in the inspector on every Spin call: a bool event told
 * whether any spin is present, and a float event given the raw amount.
 */
using UnityEngine;

namespace Zenrovan.Vehicle
{
    public class WheelTracks : WheelEffects
    {
        [Tooltip("Mehtods to invoke with emission state info")]
        [SerializeField]
        public UnityBoolEvent OnEmit;

        [Tooltip("Methods to invoke with the actual emission rate")]
        [SerializeField]
        public UnityFloatEvent OnEmissionRateChanged;


        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Spin (float amount)
        {
            // The test is an exact compare with zero, so any tiny nonzero spin counts as emitting.
            OnEmit.Invoke(amount != 0f); // Invoke with a yay/nay
            OnEmissionRateChanged.Invoke(amount);
        }
    }
}
