/*
 * Moves this object each update by the summed output of its ControlInput entries, translated along
 * the pivot's local axes. ElectedUpdate first measures PivotDistance, which IncreaseSensitivity
 * then reads to scale any non-zero input. With zero input, EaseMovement eases the previous
 * update's movement instead. When no pivot is assigned, the pivot falls back to this object's own
 * transform, so the distance is zero and the sensitivity multiplier stays at its base of 1.
 */
using UnityEngine;

namespace Zenrovan.Control.Movement
{
    /// <summary>
    /// Controls the movement of a transform by setting the transform of another object.
    /// Grants the ability to customize movement input, distance from pivot, and mesh ease of use.
    /// The movement input is customizeable enough to support mouse movement, button movement, and other input based movement.
    /// Some default controls are included. These allow you to set what direction the inpux should be translated in.
    /// This means you can move left when forward is pressed.
    /// </summary>
    public class TransformMovement : TransformControl
    {
        /// <summary>
        /// The pivot that we are connected to
        /// </summary>
        public Transform Pivot
        {
            get
            {
                // Unity's overloaded bool check treats an unassigned or destroyed pivot as
                // missing, so callers always get a transform back.
                if (!pivot) return transform;
                else return pivot;
            }
        }
        /// <summary>
        /// The distance from the pivot
        /// </summary>
        public float PivotDistance { get; private set; }

        [Header("Control")]
        [SerializeField]
        [Tooltip("The pivot that we are connected to, uses this transform by default")]
        private Transform pivot;
        [Tooltip("All of the movement controls to implement")]
        [SerializeField]
        private ControlInput[] movementControls;
        [Header("Sensitivity")]
        [SerializeField]
        [Tooltip("If the sensitivity should increse with the distance from the pivot")]
        private bool increaseSensitivityWithDistance;
        [Tooltip("The max increase increase in sensitivity")]
        [SerializeField]
        private float maxSensitivity = 5;
        [SerializeField]
        [Tooltip("The distance for max sensitivity")]
        private float maxSensitivityDistance = 100;
        [Tooltip("If the rotation should carry momentum when the user stops the gesture")]
        [Header("Physics")]
        [SerializeField]
        private bool carryMomentum;
        [SerializeField]
        [Tooltip("The friction to apply to momentum after movement stops")]
        private float drag = 0.05f;
        /// <summary>
        /// The movement of the last update, eased once input stops
        /// </summary>
        private Vector3 lastMovement;

        /// <summary>
        /// Update the position of the transform
        /// </summary>
        public override void ElectedUpdate()
        {
            // Measured before the input is applied so IncreaseSensitivity works with this update's
            // distance from the pivot.
            PivotDistance = Vector3.Distance(transform.position, Pivot.position);
            Vector3 movement = Vector3.zero;
            // Every control adds its share; an empty array leaves the movement at zero.
            for (int i = 0; i < movementControls.Length; i++)
            {
                movement += movementControls[i].GetTranslatedInput(Input);
            }
            if (movement != Vector3.zero)
            {
                movement = IncreaseSensitivity(movement);
            }
            else
            {
                movement = EaseMovement(lastMovement);
            }
            // Translate with a relative transform moves along the pivot's local axes, so forward
            // input follows the pivot's facing rather than the world's.
            transform.Translate(movement, Pivot);
            lastMovement = movement;
        }
        /// <summary>
        /// Ease the movement input
        /// </summary>
        /// <param name="movement">The movement to ease</param>
        /// <returns>The eased movement</returns>
        public Vector3 EaseMovement(Vector3 movement)
        {
            // With drag 0.05 each call divides by 1.05, so a component of 1 becomes about 0.952;
            // without momentum the result is always zero.
            if (carryMomentum)
                movement /= 1 + drag;
            else movement = Vector3.zero;
            return movement;
        }
        /// <summary>
        /// Increse the movement by the distance from the pivot
        /// </summary>
        /// <param name="movement">The movement to change</param>
        /// <returns>The increased movement</returns>
        public Vector3 IncreaseSensitivity(Vector3 movement)
        {
            if (increaseSensitivityWithDistance)
            {
                // Lerp clamps its fraction to 0..1. With maxSensitivity 5 and
                // maxSensitivityDistance 100, a distance of 50 gives a multiplier of 3, and 100 or
                // more gives 5.
                movement *= Mathf.Lerp(1, maxSensitivity, PivotDistance / maxSensitivityDistance);
            }
            return movement;
        }
    }
}
