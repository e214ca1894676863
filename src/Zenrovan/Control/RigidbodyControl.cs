/*
 * Base for components that drive a Rigidbody. On Awake it resolves the IInput source from the
 * serialized inputObject, caches the attached Rigidbody, and collects every IContactControl on
 * this object and its children for subclasses to read.
 */
using UnityEngine;
using Zenrovan.UserInput;

namespace Zenrovan.Control
{
    /// <summary>
    /// Abstract class all rigidbody controls inherit
    /// </summary>
    public abstract class RigidbodyControl : MonoBehaviour
    {
        /// <summary>
        /// The input generator
        /// </summary>
        public IInput Input { get; set; }
        /// <summary>
        /// The rigidbody that we are controlling
        /// </summary>
        public Rigidbody Rigidbody { get; private set; }

        [Header("Input")]
        [Tooltip("If we should debug this component")]
        [SerializeField]
        protected bool debug;
        [SerializeField]
        [Tooltip("Object to generate input values from, must inherit IInput")]
        Object inputObject;

        protected IContactControl[] groundedControls;


        /// <summary>
        /// Setup the rigidbody
        /// </summary>
        protected virtual void Awake()
        {
            // OnValidate runs only in the editor when values change, so calling it here also
            // resolves Input in a built player.
            OnValidate();
            Rigidbody = GetComponent<Rigidbody>();
            // GetComponentsInChildren includes this object's own components as well as its
            // children's.
            this.groundedControls = GetComponentsInChildren<IContactControl>();
        }
        /// <summary>
        /// Get a new input generator
        /// </summary>
        private void OnValidate()
        {
            if (inputObject)
            {
                Input = inputObject.GetAs<IInput>();

                // Clearing the field stops an object that does not provide IInput from staying
                // assigned, and Input is left null.
                if (Input == null) // if we couldn't get the input from the object
                {
                    inputObject = null; // do not allow this object, we cannot use it
                }
            }
        }
    }
}
