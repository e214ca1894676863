using Zenrovan.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Zenrovan.Vehicle
{
    /// <summary>
    /// Displays info about a motor
    /// </summary>
    public class MotorDisplay : UIDisplay
    {
        /// <summary>
        /// If we should auto target the player
        /// </summary>
        [SerializeField, Tooltip("If we should auto target the player")]
        bool autoTargetPlayer;

        /// <summary>
        /// The target motor that we are monitoring
        /// </summary>
        [Tooltip("The target motor that we are monitoring"), SerializeField]
        Motor targetMotor;

        /// <summary>
        /// The Text component that is used to display rpm
        /// </summary>
        [Tooltip("The Text component that is used to display rpm")]
        [SerializeField]
        Text rpmDisplay;

        /// <summary>
        /// The multiplier used to calculate the display (3.6kph, 2.23694mph)
        /// </summary>
        [Tooltip("The multiplier used to calculate the display (3.6kph, 2.23694mph)")]
        [SerializeField]
        float unitMultiplier = 1;

        protected override void Awake()
        {
            base.Awake();

            if(autoTargetPlayer)
            {
                targetMotor = GameObject.FindGameObjectWithTag("Player").GetComponent<Motor>();
            }
        }

        /// <summary>
        /// Updates the display
        /// </summary>
        private void Update()
        {
            if(targetMotor)
            {
                DisplayRPM();
            }
        }

        //------------------------
        //DISPLAY INFO
        //----------------------

        void DisplayRPM()
        {
            //scaled by the unit multiplier + 1000 to get a proper rpm
            rpmDisplay.text = string.Format(format, targetMotor.TorquePoint * unitMultiplier + 1000) + "rpm";
        }
    }
}
