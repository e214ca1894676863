namespace Zenrovan.Events
{
    using UnityEngine;
    using UnityEngine.Events;

    public class MonoEvents : MonoBehaviour, ISpawnable
    {
        [Tooltip("All of the events that we will trigger")]
        [SerializeField]
        private MonoEvent[] events;

        // The various mono enums
        private enum MonoEventType
        {
            Awake,
            Start,
            OnEnable,
            OnSpawn,
            OnDisable,
            OnDestroy
        }

        // Holds all the necesary information about the mono event trigger
        [System.Serializable]
        private class MonoEvent
        {
            public MonoEventType eventType;
            public UnityEvent monoEvent;

            // Other scripts dont need to know about the event type
            public MonoEventType EventType
            {
                set
                {
                    eventType = value;
                }
            }

            // Try invoking the event
            public void TryInvoke(MonoEventType eventType)
            {
                if (this.eventType == eventType)
                    monoEvent.Invoke();
            }
        }

        // Awake mono event
        private void Awake()
        {
            InvokeEvents(MonoEventType.Awake);
        }

        // Start mono event
        private void Start()
        {
            InvokeEvents(MonoEventType.Start);
        }

        // On enable mono event
        private void OnEnable()
        {
            InvokeEvents(MonoEventType.OnEnable);
        }

        // On disable mono event
        private void OnDisable()
        {
            InvokeEvents(MonoEventType.OnDisable);
        }

        // Destroyed mono event
        private void OnDestroy()
        {
            InvokeEvents(MonoEventType.OnDestroy);
        }

        // Called after the object has been spawned
        public void OnSpawn()
        {
            InvokeEvents(MonoEventType.OnSpawn);
        }

        // Invoke all the events that are of equal trigger type
        private void InvokeEvents(MonoEventType eventType)
        {
            for (int i = 0; i < events.Length; i++)
            {
                events[i].TryInvoke(eventType);
            }
        }
    }
}
