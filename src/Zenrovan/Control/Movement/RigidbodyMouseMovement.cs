/*
 * Pushes a Rigidbody with relative forces from mouse drags and from two button axes in each
 * FixedUpdate. Mouse travel since the previous physics step applies force only while Fire1 was
 * held at the previous step. The axes add their own force while either axis button is down, and
 * both paths flip x and y when the invert flags are set.
 */
using UnityEngine;

namespace Zenrovan.Control.Movement
{
    [RequireComponent(typeof(Rigidbody))]
    public class RigidbodyMouseMovement : RigidbodyControl
    {
        private Rigidbody rBody;
        private Vector3 lastMousePosition;
        private Vector3 deltaMousePosition;
        private bool clickHolding;

        #region Mouse
        [Header("Mouse")]
        [Tooltip("If we should rotate when the Fire1 button is held down")]
        [SerializeField]
        private bool mouseMovementEnabled = true;
        [Tooltip("The sensitivity of the control")]
        [SerializeField]
        private float mouseSensitivity = 1;
        [Tooltip("If we should invert x movement in the opposite direction")]
        [SerializeField]
        private bool invertX = true;
        [Tooltip("If we should invert y movement in the opposite direction")]
        [SerializeField]
        private bool invertY = true;
        #endregion

        #region Buttons
        [Tooltip("The x axis movement input")]
        [SerializeField]
        [Header("Buttons")]
        private string xMovementAxis = "Horizontal";
        [Tooltip("The y axis movement input")]
        [SerializeField]
        private string yMovementAxis = "Vertical";
        [Tooltip("The sensitivity for the buttons")]
        [SerializeField]
        private float buttonSensitivity = 1;
        #endregion

        protected override void Awake()
        {
            base.Awake();

            rBody = GetComponent<Rigidbody>();
        }

        private void OnEnable()
        {
            // Resetting the last position on enable keeps the first step after re-enabling from
            // treating all mouse travel while disabled as one delta.
            lastMousePosition = Input.mousePosition;
        }

        private void FixedUpdate()
        {
            deltaMousePosition = Input.mousePosition - lastMousePosition;

            if (mouseMovementEnabled && clickHolding)
            {
                // clickHolding still holds the previous step's Fire1 state, so the step on which
                // the button is first pressed applies no mouse force.
                Move(deltaMousePosition * mouseSensitivity);
            }

            //base movement on holding of arrows too
            if (Input.GetButton(xMovementAxis) || Input.GetButton(yMovementAxis))
            {
                Move(new Vector3(Input.GetAxis(xMovementAxis) * buttonSensitivity, Input.GetAxis(yMovementAxis) * buttonSensitivity));
            }

            if (Input.GetButton("Fire1"))
            {
                clickHolding = true;
            }
            else
            {
                clickHolding = false;
            }

            lastMousePosition = Input.mousePosition;
        }

        private void AddTorque(Vector3 power)
        {
            rBody.AddRelativeTorque(power * mouseSensitivity);
        }

        private void Move(Vector3 movement)
        {
            float x = invertX == false ? movement.x : -movement.x;
            // With both invert flags at their default, a mouse delta of (4, 2) at sensitivity 1
            // pushes the body with (-4, -2) along its local axes.
            float y = invertY == false ? movement.y : -movement.y;

            // The z component is dropped, so this pushes only along the body's local x and y.
            movement = new Vector3(x, y);

            rBody.AddRelativeForce(movement);
        }
    }

}
