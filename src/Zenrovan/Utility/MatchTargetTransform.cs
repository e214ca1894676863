/*
 * Each frame, copies chosen parts of a target's position, rotation and scale onto this object, in
 * whichever of Unity's update loops the updateMethod field selects. Awake records the
 * target-to-self offset once, and Move subtracts it on the matched axes when maintainOffset is
 * set. Every loop checks that the target still exists and that it is the selected method, so only
 * one loop runs the Move, Rotate and Scale sequence. Rotation is matched on raw quaternion
 * components, not on angles.
 */
using UnityEngine;

namespace Zenrovan.Utility
{
    /// <summary>
    /// Matches the position, rotation and scale of a target transform
    /// </summary>
    public class MatchTargetTransform : MonoBehaviour
    {
        [Tooltip("The target to match")]
        [SerializeField]
        private Transform target;
        [Tooltip("The update method to use")]
        [SerializeField]
        private UpdateMethod updateMethod;
        [SerializeField]
        [Tooltip("If we should maintain the default offset from the transform")]
        private bool maintainOffset;
        [Tooltip("The axis for position to match")]
        [SerializeField]
        private AxisToggle positionAxis;
        [Tooltip("The axis for rotation to match")]
        [SerializeField]
        private RotationAxisToggle rotationAxis;
        [Tooltip("The scale axis to match")]
        [SerializeField]
        private AxisToggle scaleAxis;
        /// <summary>
        /// Captured once in Awake as target minus self in world space and never refreshed. Example:
        /// target at (5,0,0) and self at (2,0,0) give (3,0,0).
        /// </summary>
        private Vector3 positionOffset;

        // Use this for initialization
        void Awake()
        {
            // Awake reads the target directly, without the existence check the update loops use,
            // so a target must be assigned before this object wakes.
            positionOffset = target.position - transform.position;
        }

        /// <summary>
        /// Update based on the update method
        /// </summary>
        void Update()
        {
            // The implicit bool test on a Unity object is false both when the target is unassigned
            // and when it has been destroyed, so matching just stops rather than throwing.
            if(target && updateMethod == UpdateMethod.UPDATE)
            {
                Move();
                Rotate();
                Scale();
            }
        }

        /// <summary>
        /// Update at the fixed update
        /// </summary>
        private void FixedUpdate()
        {
            if(target && updateMethod == UpdateMethod.FIXED_UPDATE)
            {
                Move();
                Rotate();
                Scale();
            }
        }

        /// <summary>
        /// Update at the late update
        /// </summary>
        private void LateUpdate()
        {
            if (target && updateMethod == UpdateMethod.LATE_UPDATE)
            {
                Move();
                Rotate();
                Scale();
            }
        } 
        /// <summary>
        /// Moves to the target position
        /// </summary>
        void Move()
        {
            float xPos = positionAxis.x ? target.position.x : transform.position.x;
            float yPos = positionAxis.y ? target.position.y : transform.position.y; ;
            float zPos = positionAxis.z ? target.position.z : transform.position.z;
            var newPosition = new Vector3(xPos, yPos, zPos);
            // Subtracting the saved offset on the matched axes keeps the starting gap: with offset
            // (3,0,0) and the target at (10,0,0), this object is placed at (7,0,0).
            if (maintainOffset)
            {
                newPosition -= Vector3.Scale(positionOffset,
                    new Vector3(positionAxis.x ? 1 : 0, positionAxis.y ? 1 : 0, positionAxis.z ? 1 : 0));
            }
            transform.position = newPosition;
        }

        /// <summary>
        /// Rotates to the target rotation
        /// </summary>
        void Rotate()
        {
            // The toggles pick components of the quaternion, not rotations about world axes; with
            // all four toggles on, the target's rotation is copied exactly.
            float xRot = rotationAxis.x ? target.rotation.x : transform.rotation.x;
            float yRot = rotationAxis.y ? target.rotation.y : transform.rotation.y;
            float zRot = rotationAxis.z ? target.rotation.z : transform.rotation.z;
            float wRot = rotationAxis.w ? target.rotation.w : transform.rotation.w;

            transform.rotation = new Quaternion(xRot, yRot, zRot, wRot);
        }

        /// <summary>
        /// Scales to the target scale
        /// </summary>
        void Scale()
        {
            // Reads and writes localScale, so scale is matched relative to each object's own
            // parent, not as world-space size.
            float xScale = scaleAxis.x ? target.localScale.x : transform.localScale.x;
            float yScale = scaleAxis.y ? target.localScale.y : transform.localScale.y;
            float zScale = scaleAxis.z ? target.localScale.z : transform.localScale.z;

            transform.localScale = new Vector3(xScale, yScale, zScale);
        }
    }
}
