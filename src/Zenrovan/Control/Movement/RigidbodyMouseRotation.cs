/*
 * Turns a Rigidbody with relative torque during each physics step, from two sources: the change in
 * mouse position while Fire1 was held, and three named axes whose buttons are pressed. Both paths
 * go through Rotate, which applies the invert and swap settings before adding torque.
 * lastMousePosition is seeded in OnEnable and refreshed at the end of each FixedUpdate, so the
 * delta always spans one step. clickHolding carries the Fire1 state from one step to the next.
 */
using UnityEngine;

namespace Zenrovan.Control.Movement
{
    /// <summary>
    /// Rotates a rigidbody based on the mouses position delta.
    /// This gives the ability to control where the player is looking with a standard FPS style control
    /// Also gives the ability to use this movement along side standard buttons
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public class RigidbodyMouseRotation : RigidbodyControl
    {
        [Header("Mouse")]
        [SerializeField]
        [Tooltip("If we should rotate when the Fire1 button is held down")]
        bool mouseRotatiionEnabled = true;
        [SerializeField]
        [Tooltip("If we should invert x movement in the opposite direction")]
        bool invertX = true;
        [SerializeField]
        [Tooltip("If we should invert y movement in the opposite direction")]
        bool invertY = true;
        [SerializeField]
        [Tooltip("If we should flip the x and y axis")]
        bool swapXY = true;
        [SerializeField]
        [Tooltip("The sensitivity of the control")]
        float mouseSensitivity = 1;
        [Header("Buttons")]
        [SerializeField]
        [Tooltip("The x axis rotation input")]
        string xRotationAxis = "Horizontal";
        [SerializeField]
        [Tooltip("The y axis rotation input")]
        string yRotationAxis = "Vertical";
        [SerializeField]
        [Tooltip("The z axis rotation input")]
        string zRotationAxis = "Roll";
        [SerializeField]
        [Tooltip("The sensitivity for the buttons")]
        float buttonSensitivity = 1;

        Rigidbody rBody;

        /// <summary>
        /// The last frames mouse position
        /// </summary>
        Vector3 lastMousePosition, deltaMousePosition;
        /// <summary>
        /// If the mouse is pressed
        /// </summary>
        bool clickHolding;

        /// <summary>
        /// Call base awake and setup rigidbody
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            rBody = GetComponent<Rigidbody>();
        }
        /// <summary>
        /// Setup last mouse position
        /// </summary>
        private void OnEnable()
        {
            // Seeding here keeps the first delta after enabling from spanning the whole time the
            // component was off.
            lastMousePosition = Input.mousePosition; // update our mouse position
        }
        /// <summary>
        /// If mouse is enabled and the mouse pressed, rotate the player.
        /// If buttons are pressed, rotate the player.
        /// Also updates mouse position for the next fixed update 
        /// </summary>
        void FixedUpdate()
        {
            // Computed every step even when no rotation happens, so the delta never builds up
            // across steps.
            deltaMousePosition = Input.mousePosition - lastMousePosition; // get our delta mouse position 
            if (mouseRotatiionEnabled)
            {
                // clickHolding holds the Fire1 state from the previous step, so the step on which
                // the press begins does not rotate yet.
                if (clickHolding)
                {
                    Rotate(deltaMousePosition * mouseSensitivity);
                }
            }
            // Any one of the three buttons held opens this block, and all three axis values are
            // then read, so an unpressed axis just contributes its current value.
            if (Input.GetButton(xRotationAxis) || Input.GetButton(yRotationAxis) || Input.GetButton(zRotationAxis)) // if the button is pressed
            {
                // Axis values are negated here and negated again in Rotate when the matching
                // invert flag is set. With the default flags, an x axis value of 1 and sensitivity
                // 1 end up as +1 torque on the y axis after the swap.
                Rotate(new Vector3(-Input.GetAxis(xRotationAxis) * buttonSensitivity, // add our rotation
                -Input.GetAxis(yRotationAxis) * buttonSensitivity, 
                -Input.GetAxis(zRotationAxis) * buttonSensitivity));
            }
            if (Input.GetButton("Fire1"))
            {
                clickHolding = true;
            }
            else
            {
                clickHolding = false;
            }
            // Stored last so the next step's delta starts from this step's position.
            lastMousePosition = Input.mousePosition;
        }
        /// <summary>
        /// Add torque to the rigidbody based on the mouse sensitivity
        /// </summary>
        /// <param name="power">The power to push</param>
        void AddTorque(Vector3 power)
        {
            rBody.AddRelativeTorque(power * mouseSensitivity);
        }
        /// <summary>
        /// Set the rotation of the rigidbody based on the inverts
        /// </summary>
        /// <param name="rotation">The rotation to change and apply</param>
        private void Rotate(Vector3 rotation)
        {
            // Example with all three flags on: (2, 3, z) becomes x = -2 and y = -3, and after the
            // swap the torque is (-3, -2, z).
            float x = !invertX ? rotation.x : -rotation.x;
            float y = !invertY ? rotation.y : -rotation.y;

            rotation = !swapXY ? new Vector3(x, y, rotation.z) : new Vector3(y, x, rotation.z);
            // AddRelativeTorque applies the torque in the body's own local axes.
            rBody.AddRelativeTorque(rotation);
        }
    }
}
