/*
 * Eases the local rotation toward a target built from the Euler angles captured at Start plus the
 * summed output of the rotation controls, so releasing input brings the object back to its
 * starting angles.
 */
using UnityEngine;
using Zenrovan.UserInput;

namespace Zenrovan.Control.Movement
{
    /// <summary>
    /// Rotates the transform based on the input. Rotates it to the exact rotation, and does not allow derivation from there
    /// </summary>
    public class TransformExactRotation : TransformControl
    {
        [SerializeField]
        [Tooltip("If we should lerp the movement")]
        [Header("Control")]
        private bool lerpMovement;
        [Tooltip("All of the movement controls to implement")]
        [SerializeField]
        private ControlInput[] rotationControls;
        [SerializeField]
        [Tooltip("The multiplier to lerp by")]
        private float lerpMultiplier = 1;

        /// <summary>
        /// The starting rotation
        /// </summary>
        private Vector3 defaultRotation;

        /// <summary>
        /// Setup the rotation
        /// </summary>
        private void Start()
        {
            // Captured once; changes made elsewhere afterwards are pulled back toward this base on
            // each update.
            defaultRotation = transform.localEulerAngles;
        }
        /// <summary>
        /// Rotate the transform
        /// </summary>
        public override void ElectedUpdate()
        {
            Vector3 rotation = Vector3.zero;
            for (int i = 0; i < rotationControls.Length; i++)
            {
                rotation += rotationControls[i].GetTranslatedInput(Input);
            }
            // The target is absolute, not accumulated: holding input keeps a fixed offset from the
            // base rather than spinning.
            rotation = defaultRotation + rotation; 
            // Lerp clamps its fraction at 1. With lerpMultiplier 1 and a 0.02 second frame, each
            // update covers about 2% of the remaining turn, the short way round.
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(rotation), lerpMultiplier * Time.deltaTime);
        }
    }
}
