/*
 * Serializable settings for one input-driven rotation, owned by a TransformRotation that calls
 * Update on it each update.
 */
using UnityEngine;
using Zenrovan.UserInput;

namespace Zenrovan.Control.Movement
{
    /// <summary>
    /// Rotates an object based on input, serializable
    /// </summary>
    [System.Serializable]
    public class InputAxisRotationControl
    {
        [SerializeField]
        [Tooltip("The space to rotate in")]
        public Space rotationSpace;
        [SerializeField]
        [Tooltip("The axis used for the movement")]
        public string axisKey = "Vertical";
        [Tooltip("The axis that we want to control with the button")]
        [SerializeField]
        public Vector3 axis = Vector3.forward;
        [SerializeField]
        [Tooltip("The sensitivity/multiplier of the control")]
        public float multiplier = 1;

        /// <summary>
        /// Rotat the local object
        /// </summary>
        /// <param name="input">The input used for movement</param>
        /// <param name="control">The control to update the transform I.E rotation space</param>
        public void Update(IInput input, TransformRotation control)
        {
            // Example: axis forward, an axis value of 0.5 and a multiplier of 2 give a 1 degree
            // turn about z in this update. The turn is per update and is not scaled by frame time.
            float inputAxis = input.GetAxis(axisKey) * multiplier;
            // rotationSpace selects whether the axis is read in the object's local axes or in
            // world axes.
            control.transform.Rotate(axis * inputAxis, rotationSpace);
        }
    }
}
