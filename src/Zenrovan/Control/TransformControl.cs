/*
 * Base for transform controllers. It turns the serialized inputObject into the IInput that
 * subclasses read in ElectedUpdate, resolving it on Awake and again whenever the inspector changes
 * the field.
 */
using UnityEngine;
using Zenrovan.UserInput;

namespace Zenrovan.Control
{
    /// <summary>
    /// Controls an element of a transform
    /// </summary>
    public abstract class TransformControl : UpdatingBehaviour
    {
        /// <summary>
        /// The input handler
        /// </summary>
        public IInput Input { get; set; }
        /// <summary>
        /// If this controller should take input
        /// </summary>
        public bool InputEnabled { get; set; }

        [Header("Input")]
        [SerializeField]
        [Tooltip("Object to generate input values from, must inherit IInput")]
        Object inputObject;

        /// <summary>
        /// Setup intput
        /// </summary>
        protected virtual void Awake()
        {
            // Input starts enabled for every subclass before the input source is resolved.
            InputEnabled = true;
            Input = inputObject.Validate<IInput>();
        }
        /// <summary>
        /// Validate input
        /// </summary>
        void OnValidate()
        {
            Input = inputObject.Validate<IInput>();
        }
    }
}
