/*
 * Spins the object about a local axis to follow the mouse around its on-screen position while the
 * rotate button is held. GetAngle turns the screen vector from the object to the mouse into a 0 to
 * 360 angle measured against a local reference axis. OnEnable records that angle as the baseline,
 * and ElectedUpdate rotates by the difference from it, then snaps the z Euler angle to degreeStep.
 */
using UnityEngine;

namespace Zenrovan.Control.Movement
{
    /// <summary>
    /// Rotates the transform by following the mouse as rotation happens
    /// </summary>
    public class TransformMouseRotation : TransformControl
    {
        float mouseOffset;
        [SerializeField]
        [Tooltip("The minumum rotation that we will make")]
        private float degreeStep;
        [Header("Rotation")]
        [SerializeField]
        [Tooltip("The key that needs to be pressed to rotate")]
        private string rotateKey = "Fire1";
        [Tooltip("The local axis that we will rotate around")]
        [SerializeField]
        private Vector3 rotationAxis = Vector3.forward;
        [Tooltip("The local axis that we are measuring angle from")]
        [SerializeField]
        private Vector3 angleMesurementAxis = Vector3.up;

        /// <summary>
        /// Normalize vectors
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            // Normalized once here so the later TransformDirection results keep unit length.
            rotationAxis.Normalize();
            angleMesurementAxis.Normalize();
        }
        /// <summary>
        /// Setup angle offset
        /// </summary>
        private void OnEnable()
        {
            mouseOffset = GetAngle();
        }
        /// <summary>
        /// If we are pressing down on the click, rotate the transform
        /// </summary>
        public override void ElectedUpdate()
        {
            if (Input.GetButton(rotateKey))
            {
                // Measured against the baseline taken on enable, not against the previous update.
                float change = GetAngle() - mouseOffset;
                transform.Rotate(rotationAxis, change);
                // A degreeStep of 0 turns snapping off and avoids dividing by zero. With a step of
                // 15, a z angle of 37 rounds to 30.
                float z = degreeStep == 0 ? transform.eulerAngles.z : Mathf.Round(transform.eulerAngles.z / degreeStep) * degreeStep;
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, z);
            }
        }
        /// <summary>
        /// Get the angle the mouse is from the offset axis
        /// </summary>
        /// <returns>The angle</returns>
        float GetAngle()
        {
            // The object's position is projected to screen space with the camera from
            // CameraManager.Current, so it can be compared with the mouse position.
            var objectPos = CameraManager.Current.WorldToScreenPoint(transform.position);

            var mousePivotVector = Input.mousePosition - objectPos; // figure out how far we are from the pivot
            // Dropping the depth keeps the angle in the screen plane.
            mousePivotVector.z = 0;

            // Vector3.Angle is unsigned, ranging from 0 to 180, so the direction comes from the
            // cross product below.
            float angle = Vector3.Angle(transform.TransformDirection(angleMesurementAxis), mousePivotVector); // figure out the angle we need to set
            angle = degreeStep == 0 ? angle : Mathf.Round(angle / degreeStep) * degreeStep; // snap to the degree step
            bool clockwise = Vector3.Cross(transform.TransformDirection(angleMesurementAxis), mousePivotVector).z > 0; // figure the sign

            // Example: 90 degrees with a non-positive cross z becomes 270, which gives a full 0 to
            // 360 range.
            if (!clockwise) angle = 360 - angle; // fix our angle rotation 
            return angle; // return the angle
        }
    }
}
