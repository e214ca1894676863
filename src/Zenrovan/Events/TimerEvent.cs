/*
 * Runs its UnityEvent after a delay, either from Awake when startOnAwake is set or each time
 * InvokeAfter is called.
 */
namespace Zenrovan.Events
{
    using UnityEngine;
    using UnityEngine.Events;

    public class TimerEvent : MonoBehaviour
    {
        [Tooltip("If we should start the timer in the awake method")]
        [SerializeField]
        private bool startOnAwake;
        [Tooltip("The default delay to use when invoking events")]
        [SerializeField]
        private float delay = 1.0f;
        [Tooltip("Methods to invoke every time the timer completes")]
        [SerializeField]
        private UnityEvent onComplete;

        // Start the timer
        private void Awake()
        {
            if (startOnAwake)
                InvokeAfter(delay);
        }

        // Invokes an event after a max delay time
        public void InvokeAfter(float seconds)
        {
            // MonoBehaviour.Invoke looks up TriggerEvent by name, so renaming it breaks this. Each
            // call schedules another run.
            Invoke("TriggerEvent", seconds);
        }

        // Trigger the event
        private void TriggerEvent()
        {
            onComplete.Invoke();
        }
    }
}
