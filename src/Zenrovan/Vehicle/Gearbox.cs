using UnityEngine;
using UnityEngine.Events;

namespace Zenrovan.Vehicle
{
    public class Gearbox : MonoBehaviour
    {
        //-----------------------------------------------------------
        //PROPERTIES
        //----------------------------------------------------------

        /// <summary>
        /// The current gear of the gearbox
        /// </summary>
        public Gear CurrentGear
        {
            get;
            private set;
        }

        //--------------------------------------------------------

        /// <summary>
        /// If the gearbox should change gears automatically
        /// </summary>
        [SerializeField, Tooltip("If the gearbox should change gears automatically")]
        [Header("General")]
        private bool automatic;

        /// <summary>
        /// If we should debug the gearbox
        /// </summary>
        [SerializeField, Tooltip("If we should debug the gearbox")]
        private bool debug;

        /// <summary>
        /// The forward gears in this gearbox ie. 1-6
        /// </summary>
        [Tooltip("The forward gears in this gearbox ie. 1-6")]
        [SerializeField]
        [Header("Gears")]
        private Gear[] forwardGears;

        /// <summary>
        /// The neutral gear.
        /// </summary>
        [SerializeField]
        [Tooltip("The neutral gear.")]
        private Gear neutralGear;

        /// <summary>
        /// The reverse gear.
        /// </summary>
        [SerializeField, Tooltip("The reverse gear.")]
        private Gear reverseGear;

        /// <summary>
        /// Methods to invoke when the gear is changed
        /// </summary>
        [Tooltip("Methods to invoke when the gear is changed"), SerializeField]
        public UnityEvent onGearChanged;
        //---------------------------------------------------------

        int currentForwardGear;

        /// <summary>
        /// The time that it takes to shift gear
        /// </summary>
        [SerializeField, Tooltip("The time that it takes to shift gear")]
        float shiftDelay = 0.1f;

        /// <summary>
        /// Has the gear been changed
        /// </summary>
        bool changingGear;

        //-------------------------------------------------------

        /// <summary>
        /// To monitor our speed with
        /// </summary>
        RigidbodyVehicleExtension speedMonitor;

        //----------------------------------------------------------
        //RUNTIME
        //----------------------------------------------------------

        /// <summary>
        /// Initialisation
        /// </summary>
        private void Start()
        {
            speedMonitor = GetComponent<RigidbodyVehicleExtension>();

            CurrentGear = automatic ? forwardGears[0] : neutralGear;
        }

        /// <summary>
        /// Check to see if we should change gears
        /// </summary>
        /// <param name="torquePoint">The drive wheel speed as a percentage, 0-1</param>
        /// <param name="input">the input value, if it is negative we want to reverse</param>
        public void CheckToChangeGear(float torquePoint, float input)
        {
            if (automatic && !changingGear)
            {
                AutomaticallyChangeGear(torquePoint, input);
            }
        }

        /// <summary>
        /// If we are in neutral, do we want to put it in gear
        /// </summary>
        public void CheckToChangeIntoGear(float point)
        {
            if (automatic && CurrentGear == neutralGear && !changingGear)
            {
                if (point > neutralGear.shiftUpPoint)
                {
                    ChangeUpGear();
                }
            }
        }

        /// <summary>
        /// Get the power that is passed through the gearbox
        /// </summary>
        public float GetAppliedPower(float power, float input, float noPowerMultiplier = 0)
        {
            if (!changingGear)
            {
                if (CurrentGear == reverseGear && input < 0)
                {
                    return -Mathf.Abs(power);
                }
                else if (CurrentGear != neutralGear && input > 0)
                {
                    return Mathf.Abs(power);
                }
            }
            return power * noPowerMultiplier;
        }

        //---------------------------------------------------------------
        //GEAR SHIFT
        //--------------------------------------------------------------

        /// <summary>
        /// Descelerate
        /// </summary>
        public void ChangeDownGear()
        {
            if (InvokeGearChange("ChangeDownGear"))
            {
                return;
            }
            
            if(CurrentGear != neutralGear)
            {
                if(currentForwardGear == 0)
                {
                    SetNeutralGear();
                }
                else
                {
                    currentForwardGear--;
                    PutInGear();
                }
            }

        }

        /// <summary>
        /// Set the reverse gear
        /// </summary>
        public void SetReverseGear()
        {
            if(InvokeGearChange("SetReverseGear"))
            {
                return;
            }
            
            if (CurrentGear != reverseGear)
            {
                currentForwardGear = 0;

                CurrentGear = reverseGear;

                speedMonitor.MaxSpeed = CurrentGear.maxSpeed;

            }
        }

        /// <summary>
        /// Set the neutral gear
        /// </summary>
        public void SetNeutralGear()
        {
            if(InvokeGearChange("SetNeutralGear"))
            {
                return;
            }

            if (CurrentGear != neutralGear)
            {
                currentForwardGear = 0;

                CurrentGear = neutralGear;

                speedMonitor.MaxSpeed = CurrentGear.maxSpeed;
            }
        }

        /// <summary>
        /// Shift up the gear
        /// </summary>
        public void ChangeUpGear()
        {            
            if(currentForwardGear != forwardGears.Length -1)
            {
                if(InvokeGearChange("ChangeUpGear"))
                {
                    return;
                }

                if (CurrentGear == neutralGear)
                {
                    currentForwardGear = 0;
                    PutInGear();
                }
                else if (CurrentGear == reverseGear)
                {
                    currentForwardGear = 0;
                    SetNeutralGear();
                }
                else if (currentForwardGear < forwardGears.Length - 1)
                {
                    currentForwardGear++;

                    PutInGear();
                }

            }

        }

        /// <summary>
        /// Put in forward gear
        /// </summary>
        void PutInGear()
        {
            CurrentGear = forwardGears[currentForwardGear];

            speedMonitor.MaxSpeed = CurrentGear.maxSpeed;
        }

        /// <summary>
        /// AUTOMATICALLY CHANGE THE GEARS
        /// </summary>
        void AutomaticallyChangeGear(float driveRatio, float input)
        {  
            speedMonitor.MaxSpeed = CurrentGear.maxSpeed;

            //check shifting points
            if (CurrentGear == reverseGear)
            {
                if (input > 0 && driveRatio < CurrentGear.shiftDownPoint)
                {
                    PutInGear();
                }
            }
            else if (CurrentGear != reverseGear)
            {

                if (driveRatio > CurrentGear.shiftUpPoint)
                {
                    ChangeUpGear();
                }
                else if (driveRatio < CurrentGear.shiftDownPoint && currentForwardGear != 0)
                {
                    ChangeDownGear();
                }
                else if (driveRatio < CurrentGear.shiftDownPoint && currentForwardGear == 0 && input < 0)
                {
                    SetReverseGear();
                }
            }

        }

        /// <summary>
        /// Invoke a change gear method
        /// </summary>
        bool InvokeGearChange(string changeGearMethod)
        {
            if(debug)
            {
                print(changeGearMethod);
            }

            if (!changingGear)
            {
                //we don't want to stack invokes, so cancel 
                CancelInvoke();

                Invoke(changeGearMethod, shiftDelay);

                onGearChanged.Invoke();

                return changingGear = true;
            }
            else
            {
                if(IsInvoking())
                {
                    return changingGear;
                }
                else
                {
                    return changingGear = false;
                }
            }
        }

        //---------------------------------------------------------
        //NESTED
        //---------------------------------------------------------

        /// <summary>
        /// A class containing the details of an individual gear
        /// </summary>
        [System.Serializable]
        public class Gear
        {
            [Tooltip("The name of the gear for display (ie R, N, 1, 2, 3)")]
            public string name = "N";
            /// <summary>
            /// The max speed suitable for this gear
            /// </summary>
            [Tooltip("The max speed through this gear")]
            public float maxSpeed = 20;

            /// <summary>
            /// The percentage at which we shift up gears (0-1)
            /// </summary>
            [Tooltip("The shift up point in the gear as a percent, from 0-1")]
            [Range(0, 1)]
            public float shiftUpPoint = 0.95f;

            /// <summary>
            /// The percentage at which we shift down gears (0-1)
            /// </summary>
            [Tooltip("The shift down point in the gear as a percent, from 0-1")]
            [Range(0, 1)]
            public float shiftDownPoint = 0.25f;
        }
    }
}
