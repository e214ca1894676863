/*
 * Lets a script answer a global event in code: once initialized with its owner it is registered
 * with the event, and onInvoke runs each time the event is invoked, with or without data.
 */
namespace Zenrovan.Events
{
    using System;
    using UnityEngine;

    /// <summary> Answers a global event through onInvoke </summary>
    [Serializable]
    public class EventHandlerBasic : IZenrovanEvent
    {
        [Tooltip("The event to answer")]
        public GlobalEvent globalEvent;

        /// <summary> Runs each time the event is invoked </summary>
        public event Action onInvoke;

        public UnityEngine.Object Owner { get; private set; }

        /// <summary> Registers with the event </summary>
        public void Initialize(UnityEngine.Object owner)
        {
            Owner = owner;
            GlobalEvent.RegisterHandler(this, globalEvent);
        }

        /// <summary> Deregisters from the event </summary>
        public void Destroy()
        {
            GlobalEvent.DeregisterHandler(this, globalEvent);
        }

        public void InvokeEvent()
        {
            if (onInvoke != null)
            {
                onInvoke();
            }
        }

        public void InvokeEvent(object value)
        {
            InvokeEvent();
        }
    }
}
