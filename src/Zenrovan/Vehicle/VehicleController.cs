using UnityEngine;

namespace Zenrovan.Vehicle
{
    [RequireComponent(typeof(Gearbox))]
    [RequireComponent(typeof(Motor))]
    public class VehicleController : RigidbodyVehicleExtension, IDriverControllable
    {
        private const float SECONDS_PER_MINUTE = 60f;

        private const float MIN_DIRECTIONAL_SPEED = 0.5f;

        /// <summary>
        /// The point on the engine torque the car is running on, ie 0-1
        /// </summary>
        public float TorquePoint { get; private set; }

        /// <summary>
        /// The current speed of the drive wheels
        /// </summary>
        public float DriveWheelSpeed { get; private set; }


        Gearbox gearbox;
        Motor motor;

        [System.Serializable]
        private class BrakeWheel
        {
            /// <summary>
            /// The wheel collider for the brake
            /// </summary>
            [SerializeField, Tooltip("The wheel collider for the brake")]
            WheelCollider wheelCollider;

            /// <summary>
            /// The amount of power to apply under braking
            /// </summary>
            [SerializeField, Tooltip("The amount of power to apply under braking")]
            float power = 1000;

            public void Apply(float input)
            {
                wheelCollider.brakeTorque = Mathf.Abs(input * power);
            }
        }

        //----------------------------------
        //INSPECTOR
        //-----------------------------------

        /// <summary>
        /// If we should animate based on input
        /// </summary>
        [SerializeField, Tooltip("If we should animate based on input"), Header("Animation")]
        bool animate;

        /// <summary>
        /// The wheels that provide drive
        /// </summary>
        [SerializeField, Tooltip("The wheels that provide drive"), Header("Wheels")]
        WheelCollider[] driveWheels;

        /// <summary>
        /// The wheels that provide the steering
        /// </summary>
        [Tooltip("The wheels that provide the steering")]
        [SerializeField]
        WheelCollider[] steerWheels;

        /// <summary>
        /// The wheels that will be used for braking
        /// </summary>
        [SerializeField, Tooltip("The wheels that will be used for braking")]
        BrakeWheel[] brakingWheels;

        /// <summary>
        /// The wheels that will be used for hand-braking
        /// </summary>
        [Tooltip("The wheels that will be used for hand-braking")]
        [SerializeField]
        BrakeWheel[] handbrakeWheels;
        

        //-------------------------------------
        //ANIMATION
        //-------------------------------------

        Animator animator;

        /// <summary>
        /// The key to access the acceleration animation parameter
        /// </summary>
        int accelerateAnimationHash;

        /// <summary>
        /// The key to animator to set the animation float
        /// </summary>
        [SerializeField, Tooltip("The key to animator to set the animation float")]
        string accelerationKey = "Acceleration";

        //-------------------------------------
        //MOTOR
        //-------------------------------------

        /// <summary>
        /// The input to put through the gearbox when it is changing gear
        /// </summary>
        [SerializeField, Tooltip("The input to put through the gearbox when it is changing gear"), Range(0, 1), Header("Motor")]
        float rollingTorqueMultiplier = 0.1f;

        //----------------------------------
        //RUNTIME
        //----------------------------------
        protected override void Awake()
        {
            base.Awake();

            gearbox = GetComponent<Gearbox>();

            motor = GetComponent<Motor>();

            if (animate)
            {
                animator = GetComponent<Animator>();

                accelerateAnimationHash = Animator.StringToHash(accelerationKey);

                if (!animator)
                {
                    Debug.LogError(name + " has animate checked but no animator component attached");
                }
            }
        }

        //-----------------------------------------------------
        //ACCELERATE BRAKE HANDBRAKE STEER
        //-----------------------------------------------------
        /// <summary>
        /// Automatically brake or accelerate based upon input
        /// </summary>
        /// <param name="input"></param>
        public void AutoInput(float input)
        {
            //inputs are expected to be between 0 and 1
            //check acceleration and output

            if (input >= 0)
            {
                Vector3 velocity = LocalVelocity;

                if (velocity.z > -MIN_DIRECTIONAL_SPEED)
                {
                    Brake(0);

                    Accelerate(input);

                    return;
                }
            }

            if (input < 0)
            {
                Vector3 velocity = LocalVelocity;

                if (velocity.z > MIN_DIRECTIONAL_SPEED)
                {
                    Brake(input);

                    Accelerate(0);

                    return;
                }
            }

            if (input > 0)
            {
                Vector3 velocity = LocalVelocity;

                if (velocity.z < -MIN_DIRECTIONAL_SPEED)
                {
                    Brake(input);

                    Accelerate(0);

                    return;
                }
            }

            if (input <= 0)
            {
                Vector3 velocity = LocalVelocity;

                if (velocity.z < MIN_DIRECTIONAL_SPEED)
                {
                    Brake(0);

                    Accelerate(input);

                    return;
                }
            }

            Debug.LogError("Input not used " + input + " " + LocalVelocity.z);
        }

        /// <summary>
        /// Accelerate the vehicle
        /// </summary>
        /// <param name="input"></param>
        public void Accelerate(float input)
        {
            float appliedPower = 0;

            CalculateTorquePoint();

            gearbox.CheckToChangeGear(TorquePoint, input);

            // calculate power if under max speed
            // if going too slow just let off the gas, this might cause
            // the driver to go 0kph, but is good enough at lower speeds.
            if (DriveWheelSpeed < MaxSpeed)
            {
                appliedPower = motor.CalculatePower(input, TorquePoint);

                appliedPower = gearbox.GetAppliedPower(appliedPower, input, rollingTorqueMultiplier);

                appliedPower /= driveWheels.Length;
            }

            //apply the power
            for (int i = 0; i < driveWheels.Length; i++)
            {
                driveWheels[i].motorTorque = appliedPower;
            }

            //animate
            if (animate && animator != null)
            {
                animator.SetFloat(accelerateAnimationHash, input);
            }
        }

        /// <summary>
        /// Brake the vehicle
        /// </summary>
        public void Brake(float input)
        {
            for (int i = 0; i < brakingWheels.Length; i++)
            {
                brakingWheels[i].Apply(input);
            }
        }

        /// <summary>
        /// Handbrake the vehicle
        /// </summary>
        public void Handbrake(float input)
        {
            for (int i = 0; i < handbrakeWheels.Length; i++)
            {
                handbrakeWheels[i].Apply(input);
            }
        }

        /// <summary>
        /// Steer the vehicle, not implemented because wtf :O
        /// </summary>
        /// <param name="input"></param>
        public void Steer(float input)
        {
            for (int i = 0; i < steerWheels.Length; i++)
            {
                print(steerWheels[i] + " not steering! :p");
            }
        }

        //-------------------------------------
        //TORQUE POINT - THE POINT ON SPEED BASED ON THE DRIVE WHEEL RPM
        //-----------------------------------

        /// <summary>
        /// Calculates the torque point that we are running on, rpm is given by 
        /// the highest rpm of the drive wheels to get an approximate average
        /// </summary>
        void CalculateTorquePoint()
        {
            float circumference;

            WheelCollider wheel = driveWheels[0];

            for (int i = 1; i < driveWheels.Length; i++)
            {
                if (driveWheels[i].rpm > wheel.rpm)
                {
                    wheel = driveWheels[i];
                }
            }

                
            //work out the circumference of the wheel * rpm / seconds per minute = speed
            circumference = 2f * Mathf.PI * wheel.radius;
            DriveWheelSpeed = Mathf.Abs((circumference * wheel.rpm) / SECONDS_PER_MINUTE);

            if (MaxSpeed != 0)
            {
                TorquePoint = Mathf.Clamp01(DriveWheelSpeed / MaxSpeed);
            }
            else
            {
                TorquePoint = 0;
            }
        }
    }
}
