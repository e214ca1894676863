namespace Zenrovan.Events
{
    using UnityEngine;
    using System.Collections.Generic;
    using System;
    using System.Collections;
    using System.Threading;

    [CreateAssetMenu(menuName = "Scriptable Object/Event/Event Base")]
    public class GlobalEvent : Key
    {
        /// <summary>
        /// A Subscription between an Event and an Event Agent
        /// </summary>
        protected static Dictionary<GlobalEvent, List<IZenrovanEvent>> eventHandlers = new Dictionary<GlobalEvent, List<IZenrovanEvent>>();

        // A link to all the current calls on this event
        protected List<EventCallLog> calls = new List<EventCallLog>();

        protected List<Coroutine> invokes = new List<Coroutine>();

        protected class EventCallLog
        {
            public bool showing;
            public string log;
            public string name;

            public EventCallLog(string name, string log)
            {
                this.name = name;
                this.log = log;
            }
        }

        // Reset the hanlder in editor
        private void Awake()
        {
            if (eventHandlers.ContainsKey(this))
            {
                eventHandlers[this].Clear();
            }
        }

        /// <summary>
        /// Invokes the global event
        /// </summary>
        public void InvokeGlobal()
        {
            TriggerGlobal();
        }

        public void InvokeGlobalAfter(float seconds)
        {
            // Get the routine and store it so that we can stop it
            Coroutine routine = Singleton<ApplicationManager>.Instance.StartCoroutine(DelayedInvoke(seconds));

            // Store this routine in a list
            lock (invokes) invokes.Add(routine);

            // Remove the routine. The timer fires on a pool thread, maybe before it is assigned and
            // beside other timers, so the list changes under a lock.
            Timer timer = null;
            timer = new Timer((obj) =>
            {
                lock (invokes)
                {
                    timer?.Dispose();
                    if (invokes.Contains(routine))
                    {
                        invokes.Remove(routine);
                    }
                }
            }, null, (int)(seconds * 1000), Timeout.Infinite);
        }

        /// <summary>
        /// Invokes a global event that contains one of the following types as data
        /// </summary>
        public void InvokeGlobal(bool obj)
        {
            TriggerGlobal(obj);
        }

        /// <summary>
        /// Invokes a global event that contains one of the following types as data
        /// </summary>
        public void InvokeGlobal(int obj)
        {
            TriggerGlobal(obj);
        }

        /// <summary>
        /// Invokes a global event that contains one of the following types as data
        /// </summary>
        public void InvokeGlobal(float obj)
        {
            TriggerGlobal(obj);
        }

        /// <summary>
        /// Invokes a global event that contains one of the following types as data
        /// </summary>
        public void InvokeGlobal(string obj)
        {
            TriggerGlobal(obj);
        }

        /// <summary>
        /// Invokes a global event that contains one of the following types as data
        /// </summary>
        public void InvokeGlobal(object obj)
        {
            TriggerGlobal(obj);
        }

        /// <summary>
        /// Invokes a local event on a component that contains one of the following types as data
        /// </summary>
        public void InvokeOn(Component component)
        {
            TriggerOn(component, null);
        }

        /// <summary>
        /// Invokes a local event on a component that contains one of the following types as data
        /// </summary>
        public void InvokeOn(Component component, object obj)
        {
            TriggerOn(component, obj);
        }

        /// <summary>
        /// Register an Event Receiver to the Event System
        /// </summary>
        public static void RegisterHandler(IZenrovanEvent receiver, GlobalEvent key)
        {
            // Create a space
            if (!eventHandlers.ContainsKey(key))
            {
                eventHandlers.Add(key, new List<IZenrovanEvent>());
            }

            // Add the receiver to the list
            eventHandlers[key].Add(receiver);
        }

        /// <summary>
        /// Deregister an Event Receiver to the Event System
        /// </summary>
        public static void DeregisterHandler(IZenrovanEvent receiver, GlobalEvent key)
        {
            if (eventHandlers.ContainsKey(key))
            {
                eventHandlers[key].Remove(receiver);
            }
        }

        /// <summary>
        /// Invoke the global event
        /// </summary>
        protected virtual void TriggerGlobal(object obj = null)
        {
            // Send out the event variables
            if (eventHandlers.ContainsKey(this))
            {
                if (obj == null)
                {
                    for (int i = 0; i < eventHandlers[this].Count; i++)
                        eventHandlers[this][i].InvokeEvent();
                }
                else
                {
                    for (int i = 0; i < eventHandlers[this].Count; i++)
                        eventHandlers[this][i].InvokeEvent(obj);
                }
                
                if (debug)
                {
                    calls.Add(new EventCallLog(DateTime.Now.ToString("H:m:s:fff") + " Invoke", Environment.StackTrace));
                }
            }
            else if (debug)
            {
                Debug.LogError("Global event with key " + name + " has no registered receivers");
            }
        }

        /// <summary>
        /// Invoke the event locally on the component
        /// </summary>
        protected virtual void TriggerOn(Component component, object obj = null)
        {
            EventAgent eventAgent = component.GetComponent<EventAgent>();
            if (eventAgent)
            {
                if (obj == null)
                {
                    eventAgent.InvokeEvent(this);
                }
                else
                {
                    eventAgent.InvokeEvent(this, obj);
                }

                if (debug)
                {
                    calls.Add(new EventCallLog(DateTime.Now.ToString("H:m:s:fff") + " Invoke with data " + obj, Environment.StackTrace));
                }
            }
            else if (debug)
            {
                Debug.LogWarning("Trying to invoke event " + name + " on " + component.name + " but it does not contain an event receiver");
            }
        }

        private IEnumerator DelayedInvoke(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            InvokeGlobal();
        }
    }
}
