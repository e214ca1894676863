/*
 * Fires a list of other events each after its own delay, when triggered globally or on a
 * component. Zero-delay entries fire at once. Delayed entries run as coroutines on the application
 * manager, while a System.Threading.Timer with the same delay counts them down. lockCount holds
 * how many delayed entries are still pending, and with lockWhenCalled set, a trigger that arrives
 * while any are pending is ignored. Stop cancels the pending coroutines and timers, plus the base
 * class's delayed invokes, and clears the count.
 */
namespace Zenrovan.Events
{
    using System.Collections.Generic;
    using UnityEngine;
    using System.Threading;
    using System;

    [CreateAssetMenu(menuName = "Scriptable Object/Event/Event Timeline")]
    public class EventTimeline : GlobalEvent
    {
        /// <summary>
        /// Read only in Invoke; when true, calls are dropped while lockCount is above zero.
        /// </summary>
        [Tooltip("If only one call should be allowed to the timeline at once")]
        [SerializeField]
        private bool lockWhenCalled;
        [Tooltip("All of the events to trigger")]
        [SerializeField]
        private EventPlayer[] events;

        /// <summary>
        /// Delayed entries whose timer has not fired yet; changed only under lock(timers), except
        /// Awake.
        /// </summary>
        private int lockCount;
        private List<Timer> timers = new List<Timer>();
        /// <summary>
        /// A routine's presence here tells its timer callback that the count still includes it.
        /// </summary>
        private List<Coroutine> routines = new List<Coroutine>();

        public void Stop()
        {
            // The timers' callbacks change these lists and the count on pool threads, so under the
            // same locks; a callback that still comes finds its routine gone and leaves the count.
            lock (timers)
            {
                // Stop all the timers
                for (int i = 0; i < timers.Count; i++)
                {
                    timers[i].Dispose();
                }

                // Stop all the routines
                for (int i = routines.Count - 1; i >= 0; i--)
                {
                    // These coroutines were started on the ApplicationManager singleton, so they
                    // must be stopped on that same object.
                    Singleton<ApplicationManager>.Instance.StopCoroutine(routines[i]);
                    routines.RemoveAt(i);
                }

                lock (invokes)
                {
                    for (int i = invokes.Count - 1; i >= 0; i--)
                    {
                        Singleton<ApplicationManager>.Instance.StopCoroutine(invokes[i]);
                        invokes.RemoveAt(i);
                    }
                }

                lockCount = 0;
            }
        }

        // Reset the object
        private void Awake()
        {
            // Awake runs when the asset loads; a leftover count would keep a locked timeline
            // refusing every call.
            lockCount = 0;
        }

        // Invoke the global timeline instead
        protected override void TriggerGlobal(object obj = null)
        {
            // A null component makes every EventPlayer take the InvokeGlobal path.
            Invoke(null, obj);
        }

        // Invoke the event timeline
        protected override void TriggerOn(Component component, object obj = null)
        {
            Invoke(component, obj);
        }

        // Invoke the method
        private void Invoke(Component component, object data)
        {
            // Example: with lockWhenCalled and entries at 0 s and 2 s, a call fires the first
            // entry and raises the count to 1. A second call within 2 s does nothing, and the
            // count returns to 0 when the timer fires. If all entries are 0 s, the count never
            // rises.
            if (!lockWhenCalled || lockCount == 0)
            {
                for (int i = 0; i < events.Length; i++)
                {
                    Coroutine routine = events[i].Trigger(component, data);

                    // Zero-delay entries already ran inside Trigger and returned null, so they
                    // take no lock and get no timer.
                    if (events[i].time != 0)
                    {
                        lock (timers)
                        {
                            lockCount++;
                            routines.Add(routine);
                        }
                
                        // Add the unlock time. The timer fires on a pool thread, maybe before it is assigned
                        // and beside other timers, so the lists and the count change under a lock.
                        Timer timer = null;
                        // Due time is in milliseconds, so 1.5 s gives 1500; Timeout.Infinite makes
                        // it fire once. The count is released by this timer's clock, not when the
                        // coroutine finishes.
                        timer = new Timer((obj) =>
                        {
                            lock (timers)
                            {
                                timer?.Dispose();
                                if (timers.Contains(timer))
                                {
                                    timers.Remove(timer);
                                }

                                // Only the first removal of the routine decrements, so a routine
                                // Stop already removed does not lower the count below its reset.
                                if (routines.Contains(routine))
                                {
                                    Unlock();
                                    routines.Remove(routine);
                                }
                            }
                        }, null, (int)(events[i].time * 1000), Timeout.Infinite);

                        // Stop disposes every timer held in this list.
                        lock (timers) timers.Add(timer);
                    }

                }
            }
        }

        private void Unlock()
        {
            // Called only inside lock(timers) from the timer callback.
            lockCount--;
        }

        [Serializable]
        private class EventPlayer
        {
            /// <summary>
            /// Raised after every firing of the inner event, delayed or not.
            /// </summary>
            public event StateChanged OnInvoke;

            public GlobalEvent globalEvent;
            public float time;

            /// <summary>
            /// Returns null for zero-delay entries, which fire synchronously; otherwise returns the
            /// started coroutine, which Stop can cancel.
            /// </summary>
            public Coroutine Trigger(Component component, object data)
            {
                if (time == 0)
                {
                    Invoke(component, data);
                }
                else
                {
                    return Singleton<ApplicationManager>.Instance.StartCoroutine(DelayedInvoke(component, data));
                }
                return null;
            }

            public void SetTime(float time)
            {
                this.time = time;
            }

            private System.Collections.IEnumerator DelayedInvoke(Component component, object data)
            {
                yield return new WaitForSeconds(time);
                Invoke(component, data);
            }

            private void Invoke(Component component, object data)
            {
                // Unity's bool conversion sends a null or destroyed component down the global
                // path.
                if (component)
                {
                    // Null data uses the overloads without a payload.
                    if (data != null)
                    {
                        globalEvent.InvokeOn(component, data);
                    }
                    else
                    {
                        globalEvent.InvokeOn(component);
                    }
                }
                else
                {
                    if (data != null)
                    {
                        globalEvent.InvokeGlobal(data);
                    }
                    else
                    {
                        globalEvent.InvokeGlobal();
                    }
                }

                if (OnInvoke != null)
                {
                    OnInvoke();
                }
            }
        }
    }
}
