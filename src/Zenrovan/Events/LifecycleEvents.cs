/*
 * Raises designer-wired UnityEvents at a chosen lifecycle point. onInitialize fires on Awake,
 * Start or OnEnable, and onDeinitialize fires on OnDisable or OnDestroy, each picked by its own
 * enum field.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Zenrovan.Events
{
    public class LifecycleEvents : MonoBehaviour
    {
        [SerializeField, Tooltip("The initialize method to use")]
        InitializeMethod initializeMethod = InitializeMethod.AWAKE;
        [SerializeField, Tooltip("The initialize method to use")]
        DeinitializeMethod deinitializeMethod = DeinitializeMethod.DESTROY;
        [SerializeField, Tooltip("Methods to invoke when the object awakens")]
        public UnityEvent onInitialize;
        [SerializeField, Tooltip("Methods to invoke when the object starts")]
        public UnityEvent onDeinitialize;

        /// <summary>
        /// Lets other code fire initialization by hand, whatever method is selected.
        /// </summary>
        public void InvokeOnInitialize() => onInitialize.Invoke();

        void Awake()
        {
            if (initializeMethod == InitializeMethod.AWAKE)
                onInitialize.Invoke();
        }

        void Start()
        {
            if (initializeMethod == InitializeMethod.START)
                onInitialize.Invoke();
        }

        void OnEnable()
        {
            // With ENABLE, initialization runs on every re-enable, not just once as with AWAKE or
            // START.
            if (initializeMethod == InitializeMethod.ENABLE)
                onInitialize.Invoke();
        }

        void OnDisable()
        {
            // With DISABLE, deinitialization likewise repeats on every disable.
            if (deinitializeMethod == DeinitializeMethod.DISABLE)
                onDeinitialize.Invoke();
        }

        void OnDestroy()
        {
            if (deinitializeMethod == DeinitializeMethod.DESTROY)
                onDeinitialize.Invoke();
        }
    }
}
