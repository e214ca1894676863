/*
 * Applies force to a Rigidbody found on this object or a parent. In each FixedUpdate it sums every
 * ControlInput into one vector and applies it at forcePosition. The rotateWhenGrounded mode gates
 * this on an optional IContactControl on the same object, and space chooses whether the summed
 * vector is treated as world or local.
 */
using UnityEngine;

namespace Zenrovan.Control.Movement
{
    public class RigidbodyMovement : RigidbodyControl
    {
        private Rigidbody rBody;
        [Tooltip("If we should translate in world or local space")]
        [SerializeField]
        private Space space;
        [Tooltip("Position to apply the force")]
        [SerializeField]
        private Transform forcePosition;
        [Tooltip("When we should enable rotation")]
        [SerializeField]
        private GroundedMode rotateWhenGrounded;
        [Tooltip("The input that will take affect on the rigidbody")]
        [SerializeField]
        private ControlInput[] controlInput;
        private IContactControl groundedControl;
        private bool Grounded
        {
            // With no IContactControl component the object always counts as grounded, so GROUNDED
            // mode always moves and NOT_GROUNDED never does.
            get { return groundedControl == null || groundedControl.Contacting; }
        }

        protected override void Awake()
        {
            base.Awake();

            rBody = GetComponentInParent<Rigidbody>();
            groundedControl = GetComponent<IContactControl>();

            if (!rBody)
            {
                Debug.LogError("No rigidbody attached to " + name);
            }
        }

        private void FixedUpdate()
        {
            if (GroundedCheck())
            {
                Vector3 translatedInput = Vector3.zero;

                for (int i = 0; i < controlInput.Length; i++)
                {
                    translatedInput += controlInput[i].GetTranslatedInput(Input);
                }

                Move(translatedInput);
            }
        }

        private bool GroundedCheck()
        {
            switch (rotateWhenGrounded)
            {
                case GroundedMode.GROUNDED:
                    {
                        return Grounded;
                    }
                case GroundedMode.NOT_GROUNDED:
                    {
                        return !Grounded;
                    }
            }

            // Any other mode applies force regardless of contact.
            return true;
        }

        private void Move(Vector3 power)
        {
            if (space == Space.World)
            {
                rBody.AddForceAtPosition(power, forcePosition.position);
            }
            //force rotation relative to this object
            else
            {
                // Converts from this transform's local space, which can differ from the
                // Rigidbody's when the body sits on a parent; a force applied away from the centre
                // of mass also adds torque.
                power = transform.TransformVector(power);

                rBody.AddForceAtPosition(power, forcePosition.position);
            }
        }
    }

}
