/*
 * In LateUpdate, places this object at a reflected copy of mirrorTransform's pose. For position,
 * toggled axes of the source are shifted by mirrorPosition. Then positionOffset is added, each
 * axis is multiplied by positionMultiplier, and the result is turned about the world origin by the
 * fixed rotation built from mirrorRotation in Awake. For rotation, toggled Euler angles of the
 * source are negated and rotationOffset is added. Running in LateUpdate means the source has
 * already finished its own Update movement for the frame.
 */
using UnityEngine;

namespace Zenrovan.Utility
{
    /// <summary>
    /// Monitors the controlling class and mirror the class
    /// </summary>
    public class MirrorTransform : MonoBehaviour
    {
        //Public Variables
        [Tooltip("The transform that we are mirroring")]
        [Header("General")]
        [SerializeField]
        public Transform mirrorTransform;
        [SerializeField]
        [Tooltip("The position to mirror from")]
        public Vector3 mirrorPosition;
        [Header("Position")]
        [SerializeField]
        [Tooltip("The offset to apply to the mirrored position")]
        public Vector3 positionOffset;
        [SerializeField]
        [Tooltip("The axis on which to mirror movement")]
        public AxisToggle mirrorMovementAxis;
        [Tooltip("The offset to apply to rotation")]
        [SerializeField]
        [Header("Rotation")]
        public Vector3 rotationOffset;
        [Tooltip("The axis on which to mirror rotation")]
        [SerializeField]
        public AxisToggle mirrorRotationAxis;
        [SerializeField]
        [Tooltip("The direction of the mirror to go in")]
        public Vector3 mirrorRotation = new Vector3(0, 0, 180);
        [Tooltip("Multiplies each axis value of the final position")]
        [SerializeField]
        public Vector3 positionMultiplier = Vector3.one;

        private Quaternion mirrorSetRotation;
        // Use this for initialization
        void Awake()
        {
            mirrorSetRotation = Quaternion.Euler(mirrorRotation);
        }

        /// <summary>
        /// Update at the late update
        /// </summary>
        private void LateUpdate()
        {
           MirrorMovement();
           MirrorRotation();
        }

        /// <summary>
        /// Mirrors the movement
        /// </summary>
        void MirrorMovement()
        {
            // mirrorTransform is read without a check, so it must be assigned. On a toggled axis
            // the source coordinate is shifted: source x 2 with mirrorPosition.x 5 gives 7. Other
            // axes pass through unchanged.
            float xMove = mirrorMovementAxis.x ? mirrorPosition.x + mirrorTransform.position.x : mirrorTransform.position.x;
            float yMove = mirrorMovementAxis.y ? mirrorPosition.y + mirrorTransform.position.y : mirrorTransform.position.y;
            float zMove = mirrorMovementAxis.z ? mirrorPosition.z + mirrorTransform.position.z : mirrorTransform.position.z;
            var newPosition = new Vector3(xMove, yMove, zMove) + positionOffset;
            // Order matters: the offset is added before scaling, and the rotation comes last.
            // Example with the defaults, no toggles and no offset: a source at (1,2,3) puts this
            // object at (-1,-2,3).
            newPosition.Scale(positionMultiplier);
            newPosition = mirrorSetRotation * newPosition;

            transform.position = newPosition;
        }

        /// <summary>
        /// Mirrors the rotation
        /// </summary>
        void MirrorRotation()
        {
            // eulerAngles reads back in the 0 to 360 range, so a negated angle lies between -360
            // and 0, and Unity takes it as the same turn: a source y of 30, toggled, gives -30,
            // which is 330.
            float xRot = mirrorRotationAxis.x ? -mirrorTransform.eulerAngles.x : mirrorTransform.eulerAngles.x;
            float yRot = mirrorRotationAxis.y ? -mirrorTransform.eulerAngles.y : mirrorTransform.eulerAngles.y;
            float zRot = mirrorRotationAxis.z ? -mirrorTransform.eulerAngles.z : mirrorTransform.eulerAngles.z;

            transform.eulerAngles = new Vector3(xRot, yRot, zRot) + rotationOffset;
        }
    }
}
