/*
 * Eases the transform toward a rest position plus the summed ControlInput offsets on each
 * ElectedUpdate call. With input disabled it eases back to rest. The rest position is captured in
 * Start and can be replaced through DefaultPosition.
 */
using UnityEngine;
using Zenrovan.Variables;

namespace Zenrovan.Control.Movement
{
    public class TransformExactMovement : TransformControl
    {
        [Header("Control")]
        [SerializeField]
        [Tooltip("If we should lerp the movement")]
        private bool lerpMovement;
        [SerializeField]
        [Tooltip("The multiplier to lerp by")]
        private float lerpMultiplier = 1;
        [Tooltip("All of the movement controls to implement")]
        [SerializeField]
        private ControlInput[] movementControls;
        private Vector3 defaultPosition;
        public Vector3 DefaultPosition { set { defaultPosition = value; } }

        private void Start()
        {
            defaultPosition = transform.position;
        }

        public override void ElectedUpdate()
        {
            Vector3 translation = defaultPosition;

            if (InputEnabled)
            {
                for (int i = 0; i < movementControls.Length; i++)
                {
                    translation += movementControls[i].GetTranslatedInput(Input);
                }
            }

            // lerpMultiplier × deltaTime is the fraction of the remaining gap covered per call, so
            // 1 × 0.02 closes 2%; Lerp clamps t, so large values jump straight to the target.
            transform.position = Vector3.Lerp(transform.position, translation, lerpMultiplier * Time.deltaTime);
        }
    }
}
