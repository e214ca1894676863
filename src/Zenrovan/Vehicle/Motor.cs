using Zenrovan.UserInput;
using UnityEngine;
using UnityEngine.Events;

namespace Zenrovan.Vehicle
{
    /// <summary>
    /// The heart and soul of our car, calculates the power
    /// </summary>
    public class Motor : MonoBehaviour
    {
        //------------------
        //PROPERTIES
        //------------------
        /// <summary>
        /// If the car is running
        /// </summary>
        public bool Running { get; set; }

        /// <summary>
        /// The point on the engine torque the car is running on, ie 0-1
        /// </summary>
        public float TorquePoint { get; set; }

        /// <summary>
        /// The power running through the engine
        /// </summary>
        public float Power { get; private set; }

        /// <summary>
        /// The amount of boost we have left 
        /// </summary>
        public float BoostLevel { get; set; }

        /// <summary>
        /// The max amount of boost that we can carry
        /// </summary>
        public float MaxBoost
        {
            get
            {
                return maxBoost;
            }
        }

        /// <summary>
        /// The input to use for the inputs
        /// </summary>
        public IInput Input { get; set; }

        //------------------------------
        //INSPECTOR
        //------------------------------

        /// <summary>
        /// Object to generate input values from, must inherit IInput
        /// </summary>
        [SerializeField, Tooltip("Object to generate input values from, must inherit IInput")]
        [Header("Input")]
        UnityEngine.Object inputObject;


        /// <summary>
        /// The acceleration torque curve.
        /// </summary>
        [SerializeField, Tooltip("The acceleration torque curve.")]
        [Header("Power")]
        AnimationCurve torqueCurve;

        /// <summary>
        /// Homer Simpson's alias
        /// </summary>
        [SerializeField, Tooltip("Homer Simpson's alias")]
        float maxPower = 100;

        /// <summary>
        /// The backfire listeners to invoke when torque point suddenly changes, or sitting on the limiter
        /// </summary>
        [Tooltip("The backfire listeners to invoke when torque point suddenly changes, or sitting on the limiter"), SerializeField]
        UnityEvent backfireListeners;

        /// <summary>
        /// The range that the torque point must jump to trigger a backfire
        /// </summary>
        [SerializeField, Tooltip("The range that the torque point must jump to trigger a backfire")]
        [Header("Effects")]
        float backfireJumpRange = 0.2f;

        /// <summary>
        /// The chance that the motor will trigger the backfire event
        /// </summary>
        [SerializeField, Tooltip("The chance that the motor will trigger the backfire event")]
        [Range(0, 1)]
        float backfireChance = 0.1f;

        /// <summary>
        /// The minimum delay between backfires
        /// </summary>
        [SerializeField, Tooltip("The minimum delay between backfires")]
        float backfireDelay = 0.2f;

        /// <summary>
        /// The max boost level that we can have
        /// </summary>
        [SerializeField, Tooltip("The max boost level that we can have")]
        [Header("Boost")]
        float maxBoost = 5;

        /// <summary>
        /// The multiplier to add to the power
        /// </summary>
        [SerializeField, Tooltip("The multiplier to add to the power")]
        float boostPower = 1.5f;

        /// <summary>
        /// The input name to check
        /// </summary>
        [SerializeField]
        [Tooltip("The input name to check")]
        string boostInputName = "Boost";

        /// <summary>
        /// If the boost should refill on awake
        /// </summary>
        [Tooltip("If the boost should refill on awake"), SerializeField]
        bool refillOnAwake;

        //----------------
        //Members
        //----------------

        float boostPowerMultiplier = 1;
        float curveLength;

        /// <summary>
        /// The torque point last time we calculated
        /// </summary>
        float lastTorquePoint;


        float lastBackfireTime;

        //-----------------------
        //RUNTIME
        //-----------------------

        /// <summary>
        /// Start the motor and retrieve the input
        /// </summary>
        private void Awake()
        {
            Running = true;

            Input = inputObject.Validate<IInput>();

            if(refillOnAwake)
            {
                RefreshBoost();
            }
        }

        /// <summary>
        /// Force validate the input object
        /// </summary>
        private void OnValidate()
        {
            Input = inputObject.Validate<IInput>();
        }

        /// <summary>
        /// Use the boost while the boost input is held
        /// </summary>
        private void Update()
        {
            //check to see if we have any boost left
            if (BoostLevel > 0)
            {
                //calculate power
                bool boost = Input.GetButton(boostInputName);

                //check to use boost
                if (boost)
                {
                    //use up the boost level
                    BoostLevel -= Time.deltaTime;

                    BoostPower(boostPower);
                }
                else
                {
                    BoostPower(1);
                }
            }
            //put power back to normal
            else
            {
                //reset the boost power
                BoostPower(1);
            }
        }

        /// <summary>
        /// Boost the power
        /// </summary>
        /// <param name="percentage"></param>
        public void BoostPower(float percentage)
        {
            boostPowerMultiplier = percentage;
        }

        /// <summary>
        /// Shut down the motor
        /// </summary>
        public void ShutDown()
        {
            Running = false;

            Power = 0;
        }

        /// <summary>
        /// Calculate that energy
        /// </summary>
        /// <param name="input"></param>
        /// <param name="speedRatio"></param>
        /// <returns></returns>
        public float CalculatePower(float input, float speedRatio)
        {
            TorquePoint = speedRatio;

            //shut it down, jack
            if(false == Running)
            {
                return 0;
            }
            
            //put some poooop on it
            if(lastTorquePoint - TorquePoint > backfireJumpRange || TorquePoint >= 0.999f || (TorquePoint > 0.5f && input == 0))
            {
                if(Time.time - lastBackfireTime > backfireDelay && Random.Range(0f,1f) < backfireChance)
                {
                    lastBackfireTime = Time.time;

                    backfireListeners.Invoke();
                }
            }

            //store for next frame
            lastTorquePoint = TorquePoint;

            float power = torqueCurve.Evaluate(TorquePoint) * maxPower * input * boostPowerMultiplier;

            Power = power;

            return power;
        }

        /// <summary>
        /// Add boost to the boost level
        /// </summary>
        /// <param name="amount"></param>
        public void AddBoost(float amount)
        {
            BoostLevel = Mathf.Clamp(BoostLevel + amount, 0, maxBoost);
        }

        /// <summary>
        /// Set the boost level to the max boost
        /// </summary>
        public void RefreshBoost()
        {
            BoostLevel = maxBoost;
        }
    }
}
