/*
 * Base trigger zone. Unity's 3D or 2D enter, stay and exit callbacks, whichever matches is2D, are
 * routed into virtual OnEnter, OnStay and OnExit. These apply the base filters and raise the
 * entered and exited events. With monitorColliders set, it also keeps a list of colliders inside
 * the zone. IsIntersecting re-checks that list against the zone's bounds and prunes it, and
 * subclasses read it too. Subclasses call the base method first and use its bool to learn whether
 * the collider was accepted.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zenrovan.FauxPhysics.Triggers
{
    public class Trigger : TriggerBase
    {
        [Tooltip("If we should monitor all colliders that enter the trigger")]
        [SerializeField]
        public bool monitorColliders;

        /// <summary>
        /// Read only by IsIntersecting: when false, monitored colliders that are themselves
        /// triggers are dropped instead of counted.
        /// </summary>
        [DisplayIf("monitorColliders", true)]
        [Tooltip("If we should check intersection against trigger objects")]
        [SerializeField]
        public bool intersectTriggers = true;

        [SerializeField]
        [Tooltip("Methods to invoke when the trigger is entered")]
        public UnityComponentEvent OnTriggerEntered;

        [SerializeField]
        [Tooltip("Methods to invoke when the trigger is exited")]
        public UnityComponentEvent OnTriggerExited;

        /// <summary>
        /// The zone's own collider, fetched at Awake; IsInside casts it to Collider or Collider2D
        /// according to is2D and compares bounds.
        /// </summary>
        private Component trigger;

        /// <summary>
        /// Accepted colliders not yet exited. Each appears at most once because both adders check
        /// Contains. Destroyed entries may remain until IsIntersecting removes them.
        /// </summary>
        protected List<Component> monitoredColliders = new List<Component>();

        private void Awake()
        {
            trigger = GetTrigger();
        }

        protected void OnTriggerEnter(Collider collider)
        {
            if (!is2D)
            {
                OnEnter(collider);
            }
        }

        protected void OnTriggerExit(Collider collider)
        {
            if (!is2D)
            {
                OnExit(collider);
            }
        }

        protected void OnTriggerStay(Collider collider)
        {
            if (!is2D)
            {
                OnStay(collider);
            }
        }

        protected void OnTriggerEnter2D(Collider2D collider)
        {
            if (is2D)
            {
                OnEnter(collider);
            }
        }

        protected void OnTriggerExit2D(Collider2D collider)
        {
            if (is2D)
            {
                OnExit(collider);
            }
        }

        protected void OnTriggerStay2D(Collider2D collider)
        {
            if (is2D)
            {
                OnStay(collider);
            }
        }

        /// <summary>
        /// Send the given key if any of the monitored colliders are within the tigger
        /// </summary>
        /// <param name="eventData">The event to send</param>
        public void SendEventIfInsideCollider(Key eventData)
        {
            // Sends nothing while destroying, disabled or inactive.
            if (isDestroying || !enabled || !gameObject.activeSelf)
            {
                return;
            }

            if (IsIntersecting())
            {
                // The agent is looked up on this trigger's parents, not on the colliders inside
                // it.
                var eventAgent = GetComponentInParent<Zenrovan.Events.EventAgent>();
                if (eventAgent)
                {
                    eventAgent.InvokeEvent(eventData);
                }
            }
        }

        public bool IsIntersecting()
        {
            return IsIntersecting(null);
        }

        /// <summary>
        /// Returns true as soon as one monitored collider overlaps. Ignored colliders are skipped
        /// but kept. Destroyed, inactive and excluded trigger colliders are removed from the list.
        /// </summary>
        public bool IsIntersecting(List<GameObject> ignoreList)
        {
            if (!enabled)
            {
                return false;
            }

            for (int i = 0; i < monitoredColliders.Count; i++)
            {
                Component c = monitoredColliders[i];
                // !c is Unity's test for a destroyed object as well as null.
                if (!c || (ignoreList != null && ignoreList.Contains(c.gameObject)))
                {
                    continue;
                }

                bool isTrigger = c is Collider2D ? ((Collider2D)c).isTrigger : ((Collider)c).isTrigger;
                if (intersectTriggers || !isTrigger)
                {
                    if (c.gameObject.activeInHierarchy)
                    {
                        if (IsInside(c))
                        {
                            return true;
                        }

                        continue;
                    }
                }

                // Removing shifts later items down, so i steps back to revisit the same index.
                // Example: with [A,B] and A inactive, A is removed and B is checked at index 0.
                monitoredColliders.RemoveAt(i);
                i--;
            }

            return false;
        }

        /// <summary>
        /// Hides the inherited method of the same name and fires this class's entered event with
        /// null as the component, so listeners must accept null.
        /// </summary>
        public new void InvokeEnter()
        {
            OnTriggerEntered.Invoke(null);
        }

        public new void InvokeExit()
        {
            OnTriggerExited.Invoke(null);
        }

        protected virtual bool OnEnter(Component collider)
        {
            if (debug)
            {
                print("Trigger entered on " + name + " by " + collider.name + " and filtering = " + CheckFilters(collider.gameObject));
            }

            if (!CheckFilters(collider.gameObject))
            {
                return false;
            }

            // Tracking happens only when monitoring is on, but the entered event fires on every
            // accepted enter, even for a collider already listed.
            if (monitorColliders && !monitoredColliders.Contains(collider))
            {
                monitoredColliders.Add(collider);
            }

            OnTriggerEntered.Invoke(collider);
            return true;
        }

        protected virtual bool OnExit(Component collider)
        {
            if (debug)
            {
                print("Trigger exited on " + name + " by " + collider.name + " and filtering = " + CheckFilters(collider.gameObject));
            }

            if (!CheckFilters(collider.gameObject))
            {
                return false;
            }

            if (monitorColliders && monitoredColliders.Contains(collider))
            {
                monitoredColliders.Remove(collider);
            }

            OnTriggerExited.Invoke(collider);

            return true;
        }

        protected virtual bool OnStay(Component collider)
        {
            if (!CheckFilters(collider.gameObject))
            {
                return false;
            }

            // Stay also adds, so a collider that was inside before monitoring began, or was pruned
            // while inactive, is listed again on a later physics step.
            if (monitorColliders && !monitoredColliders.Contains(collider))
            {
                monitoredColliders.Add(collider);
            }

            return true;
        }

        /// <summary>
        /// Compares axis-aligned bounds, not exact shapes, so touching or nearby boxes count as
        /// inside even without real contact.
        /// </summary>
        protected bool IsInside(Component collider)
        {
            if (is2D)
            {
                Bounds colliderBounds = ((Collider2D)collider).bounds;
                return colliderBounds.Intersects(((Collider2D)trigger).bounds);
            }
            else
            {
                Bounds colliderBounds = ((Collider)collider).bounds;
                return colliderBounds.Intersects(((Collider)trigger).bounds);
            }
        }
    }
}
