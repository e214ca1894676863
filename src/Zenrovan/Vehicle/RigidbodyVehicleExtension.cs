using UnityEngine;

namespace Zenrovan.Vehicle
{
    /// <summary>
    /// Contains some useful vehicle calculatios for a rigidbody
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public class RigidbodyVehicleExtension : RigidbodyExtension
    {
        /// <summary>
        /// The speed of our car in relation to the aprorpriate gear
        /// </summary>
        public float SpeedRatio { get; protected set; }

        /// <summary>
        /// The max speed of our vehicle
        /// </summary>
        public float MaxSpeed { get; set; }

        /// <summary>
        /// If any of the wheels are grounded
        /// </summary>
        public bool Grounded { get; private set; }

        /// <summary>
        /// If all the wheels are grounded
        /// </summary>
        public bool GroundedAll { get; private set; }


        private WheelCollider[] wheels;

        protected override void Awake()
        {
            base.Awake();

            wheels = GetComponentsInChildren<WheelCollider>();
        }

        protected override void FixedUpdate()
        {
            base.FixedUpdate();

            if (MaxSpeed != 0 && CanMove == true)
                SpeedRatio = Mathf.Abs(ForwardSpeed) / MaxSpeed;
            else
                SpeedRatio = 0;


            CheckGrounded();

        }

        /// <summary>
        /// Check if the wheels are grounded.
        /// </summary>
        void CheckGrounded()
        {
            int wheelsGrounded = 0;

            //check the wheels
            for (int i = 0; i < wheels.Length; i++)
            {
                if (wheels[i].isGrounded)
                {
                    wheelsGrounded++;
                }
            }

            GroundedAll = wheelsGrounded == wheels.Length;
            Grounded = wheelsGrounded > 0;
        }
    }
}
