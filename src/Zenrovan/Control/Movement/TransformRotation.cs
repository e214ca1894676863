/*
 * Rotates this object each update by passing the input source and itself to every
 * InputAxisRotationControl in turn, and each one turns the transform about its own axis.
 */
using UnityEngine;
using Zenrovan.UserInput;

namespace Zenrovan.Control.Movement
{
    /// <summary>
    /// Rotates the transform based on input, stores an list of all axes to control when rotating
    /// </summary>
    public class TransformRotation : TransformControl
    {
        [Tooltip("The input axis that control this objects movement")]
        [SerializeField]
        [Header("Rotation")]
        InputAxisRotationControl[] buttonControls;

        /// <summary>
        /// Rotation time
        /// </summary>
        public override void ElectedUpdate()
        {
            // Controls apply in array order, and each rotation builds on the one before it.
            for (int i = 0; i < buttonControls.Length; i++) // go through all of our axes
            {
                buttonControls[i].Update(Input, this); // update our axis
            }
        }
    }
}
