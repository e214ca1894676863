using UnityEngine;

namespace Zenrovan.Vehicle
{
    /// <summary>
    /// A rolling wheel for a wheelcollider, please make sure to use mesh colliders if you want rolling effects
    /// </summary>
    public class RollingWheel : MonoBehaviour
    {
        /// <summary>
        /// The wheel collider to mimic
        /// </summary>
        [SerializeField]
        [Tooltip("The wheel collider to mimic")]
        [Header("Wheel")]
        WheelCollider wheelCollider;


        //-------------------------
        //Runtime
        //-------------------------

        private void Update()
        {
            Move();

            CheckWheelSpin();
        }

        void CheckWheelSpin()
        {
            wheelCollider.GetGroundHit(out WheelHit hit);
        }

        void Move()
        {
            wheelCollider.GetWorldPose(out Vector3 wheelPosition, out Quaternion wheelRotation);

            transform.position = wheelPosition;

            transform.rotation = wheelRotation;
        }
    }
}
