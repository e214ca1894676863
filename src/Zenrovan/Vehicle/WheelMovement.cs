using UnityEngine;

namespace Zenrovan.Vehicle
{
    /// <summary>
    /// Move a wheel (mesh object) with its associated wheel collider
    /// </summary>
    public class WheelMovement : MonoBehaviour
    {
        /// <summary>
        /// The diameter of the wheel
        /// </summary>
        [SerializeField, Tooltip("The diameter of the wheel")]
        protected float diameter = 1;

        /// <summary>
        /// The axis to spin the wheels around
        /// </summary>
        [Tooltip("The axis to spin the wheels around")]
        [SerializeField]
        protected Vector3 rollAxis = Vector3.right;

        protected const float FULL_ROTATION = 360;

        protected Rigidbody rBody;
        protected RigidbodyExtension speedMonitor;
        protected float angularMovement;

        protected float circumference;

        protected virtual void Awake()
        {
            rBody = GetComponentInParent<Rigidbody>();
            speedMonitor = GetComponentInParent<RigidbodyExtension>();

            circumference = diameter * Mathf.PI;
        }

        protected virtual void Update()
        {
            UpdateSpeed(speedMonitor.Speed, speedMonitor.LocalVelocity);

            //roll the wheel around the right axis, this could be affected by its rotation too
            transform.Rotate(rollAxis, angularMovement * Time.deltaTime);
        }

        public void UpdateSpeed(float speed, Vector3 localVelocity)
        {
            angularMovement = (localVelocity.magnitude) / circumference * FULL_ROTATION;

            angularMovement = localVelocity.z > 0 ? angularMovement : -angularMovement;
        }
    }
}
