using Zenrovan.FauxPhysics;
using UnityEngine;

namespace Zenrovan.Vehicle
{
    /// <summary>
    /// Class dicatating if we are currently Grounded enough to drive
    /// </summary>
    public class GroundedControl : MonoBehaviour
    {
        //---------------------------
        //Properties
        //---------------------------

        /// <summary>
        /// Drviing on the ground, or somewhere else
        /// </summary>
        public bool ControlGrounded { get; private set; }

        public bool DriveGrounded { get; private set;}

        public bool Grounded { get; private set; }

        //--------------------
        //Inspector
        //---------------------

        /// <summary>
        /// Springs that decide if we have control
        /// </summary>
        [Header("Springs"), Tooltip("The springs that dictate if the object has control or not")]
        [SerializeField]
        RaycastSpring[] controlSprings;

        /// <summary>
        /// Springs that decide if we are driving on Grounded
        /// </summary>
        [SerializeField, Tooltip("The springs that dictate if this object can move")]
        RaycastSpring[] driveSprings;

        /// <summary>
        /// The springs that decide if we are Grounded or not
        /// </summary>
        [SerializeField, Tooltip("The springs that dictate if the object is grounded")]
        RaycastSpring[] groundedSprings;

        /// <summary>
        /// Methods to invoek when we are in control
        /// </summary>
        [Tooltip("The methods to invoke when we are in control")]
        [SerializeField, Header("Listeners")]
        UnityBoolEvent OnControl;

        /// <summary>
        /// Methods to invoek when we can drive
        /// </summary>
        [SerializeField, Tooltip("The methods to invoke when we can drive")]
        UnityBoolEvent OnDrive;

        /// <summary>
        /// Methods to invoke when we are Grounded
        /// </summary>
        [Tooltip("The methods to invoke when we are grounded")]
        [SerializeField]
        UnityBoolEvent OnGrounded;

        //----------------------------
        //Runtime
        //----------------------------

        private void Update()
        {
            SetControlGrounded();

            SetDriveGrounded();

            SetGrounded();

            OnControl.Invoke(ControlGrounded);

            OnDrive.Invoke(DriveGrounded);

            OnGrounded.Invoke(Grounded);
        }

        //-----------------------------
        //DETERMINE IF WE ARE GROUNDED
        //-----------------------------
        /// <summary>
        /// Set the control grounded to true if all control springs are grounded
        /// </summary>
        void SetControlGrounded()
        {
            for (int i = 0; i < controlSprings.Length; i++)
            {
                if(!controlSprings[i].Grounded)
                {
                    ControlGrounded = false;
                    return;
                }
            }

            ControlGrounded = true;
        }

        /// <summary>
        /// Set the drive grounded to true if any drive spring is grounded
        /// </summary>
        void SetDriveGrounded()
        {
            for (int i = 0; i < driveSprings.Length; i++)
            {
                if (driveSprings[i].Grounded)
                {
                    DriveGrounded = true;
                    return;
                }
            }

            DriveGrounded = false;
        }

        /// <summary>
        /// Determines if we are Grounded or not
        /// </summary>
        void SetGrounded()
        {
            for (int i = 0; i < groundedSprings.Length; i++)
            {
                if(groundedSprings[i].Grounded)
                {
                    Grounded = true;
                    return;
                }
            }

            Grounded = false;
        }
    }
}
