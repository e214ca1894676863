/*
 * Receives keyed events on its object and invokes the responses set for that key. A response whose
 * key is a global event is also registered with it while the agent is enabled, so invoking the
 * event globally reaches it too.
 */
namespace Zenrovan.Events
{
    using System;
    using UnityEngine;
    using UnityEngine.Events;

    /// <summary> Answers the events sent to its object </summary>
    public class EventAgent : MonoBehaviour
    {
        [Serializable]
        private class Response : IZenrovanEvent
        {
            [Tooltip("The event this response answers")]
            public Key key;
            [Tooltip("Methods to invoke when the event arrives")]
            public UnityEvent onEvent;
            [Tooltip("Methods to invoke with the data the event carries")]
            public UnitySystemObjectEvent onEventData;

            public UnityEngine.Object Owner { get; set; }

            public void InvokeEvent()
            {
                onEvent.Invoke();
            }

            public void InvokeEvent(object value)
            {
                onEvent.Invoke();
                onEventData.Invoke(value);
            }
        }

        [SerializeField, Tooltip("The responses to the events sent to this object")]
        private Response[] responses;

        private void OnEnable()
        {
            for (int i = 0; i < responses.Length; i++)
            {
                responses[i].Owner = this;
                if (responses[i].key is GlobalEvent)
                {
                    GlobalEvent.RegisterHandler(responses[i], (GlobalEvent)responses[i].key);
                }
            }
        }

        private void OnDisable()
        {
            for (int i = 0; i < responses.Length; i++)
            {
                if (responses[i].key is GlobalEvent)
                {
                    GlobalEvent.DeregisterHandler(responses[i], (GlobalEvent)responses[i].key);
                }
            }
        }

        /// <summary> Invokes the responses to the key </summary>
        public void InvokeEvent(Key key)
        {
            for (int i = 0; i < responses.Length; i++)
            {
                if (responses[i].key == key)
                {
                    responses[i].InvokeEvent();
                }
            }
        }

        /// <summary> Invokes the responses to the key with the event's data </summary>
        public void InvokeEvent(Key key, object data)
        {
            for (int i = 0; i < responses.Length; i++)
            {
                if (responses[i].key == key)
                {
                    responses[i].InvokeEvent(data);
                }
            }
        }
    }
}
