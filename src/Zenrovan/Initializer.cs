/*
 * Forwards an Initialize call to a set of IInitializable receivers at the chosen lifecycle point.
 * Receivers come either from the assigned objects, converted through Validate, or from every
 * other IInitializable in this object's hierarchy, inactive ones included. A receiver that reports
 * itself initialized is skipped unless forcing is on. This component itself always reports that it
 * is not initialized.
 */
namespace Zenrovan
{
    using UnityEngine;

    public class Initializer : MonoBehaviour, IInitializable
    {
        // If we should initialize receivers even if they already are
        [Tooltip("If we should initialize receivers even if they already are")]
        [SerializeField]
        private bool forceReceiverInitialization;
        // If we should find the receiver objects when we initialize this object
        [Tooltip("If we should find the receiver objects when we initialize this object")]
        [SerializeField]
        private bool findReceiversOnInitialize;
        // The method that we use for initialization
        [SerializeField]
        [Tooltip("The method that we use for initialization")]
        private InitializeMethod initializeMethod;
        // All of the comonents that we will send events to
        [SerializeField]
        [Tooltip("All of the comonents that we will send events to")]
        [DisplayIf("findReceiversOnInitialize", false)]
        private Object[] receiverObjects;

        // All receivers from the objects
        IInitializable[] receivers;

        // Custom logic that determines if we have already been initialized
        // If we have this we will not need to use the forcing bool
        public bool Initialized
        {
            get
            {
                // Always false, so any other initializer that reaches this one calls it again,
                // even without forcing.
                return false;
            }
        }

        void Awake()
        {
            // Only the lifecycle method that matches initializeMethod runs Initialize.
            if(initializeMethod == InitializeMethod.AWAKE)
            {
                Initialize();
            }
        }

        void Start()
        {
            if (initializeMethod == InitializeMethod.START)
            {
                Initialize();
            }
        }

        private void OnEnable()
        {
            if (initializeMethod == InitializeMethod.ENABLE)
            {
                Initialize();
            }
        }

        /// <summary>
        /// Validates our list of receivers
        /// </summary>
        void OnValidate()
        {
            // Unity calls this after inspector edits. Initialize also calls it, so the array is
            // rebuilt from receiverObjects on every run.
            receivers = receiverObjects.Validate<IInitializable>();
        }

        /// <summary>
        /// Intitializes our receivers
        /// </summary>
        public void Initialize()
        {
            // Searching the hierarchy replaces the assigned list entirely for this run.
            if (findReceiversOnInitialize)
            {
                receivers = GetComponentsInChildren<IInitializable>(true);
            }
            else
            {
                OnValidate();
            }
            for (int i = 0; i < receivers.Length; i++)
            {
                // Each receiver's Initialized answer decides whether it is called; forcing ignores
                // that answer. This component is never its own receiver.
                if (receivers[i] != (IInitializable)this && (forceReceiverInitialization || !receivers[i].Initialized))
                    receivers[i].Initialize();
            }
        }
    }
}
