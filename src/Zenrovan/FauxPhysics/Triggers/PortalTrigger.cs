/*
 * Moves whatever enters to a linked portal. The entering object's root keeps the same offset from
 * the linked portal that it had from this one. The object goes on the linked portal's ignore list,
 * so arriving inside that portal does not send it straight back. It leaves that list when it exits
 * that portal. A Key event can also be sent to an EventAgent found above the collider.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zenrovan.FauxPhysics.Triggers
{
    public class PortalTrigger : Trigger
    {
        [Tooltip("The other portal that we will teleport to")]
        [SerializeField]
        private PortalTrigger linkedPortal;

        [Tooltip("The event to invoke on the other object when they travel throudh the portal")]
        [SerializeField]
        private Key portalEvent;

        [Tooltip("When an object exits this portal")]
        [SerializeField]
        public UnityComponentEvent onPortalTraversed;

        /// <summary>
        /// Objects that just arrived from the linked portal; the other portal fills it, and OnExit
        /// here empties it.
        /// </summary>
        private List<GameObject> ignoreList = new List<GameObject>();

        protected override bool OnEnter(Component collider)
        {
            if (ignoreList.Contains(collider.gameObject))
            {
                return false;
            }

            // Example: a root at (1,0,0) entering a portal at (0,0,0) that links to (10,0,0) is
            // moved to (11,0,0).
            if (base.OnEnter(collider))
            {
                // Find the vector between the collider and the trigger
                Vector3 diff = collider.transform.root.position - transform.position;
                // Relocate all items to the new position
                collider.transform.root.position = linkedPortal.transform.position + diff;
                // Must be added before the linked portal's enter callback for the moved object, or
                // it would be teleported straight back.
                linkedPortal.ignoreList.Add(collider.gameObject);
                // The traversed event fires on the destination portal, not this one, and passes
                // the moved collider.
                linkedPortal.onPortalTraversed.Invoke(collider);

                if (portalEvent != null)
                {
                    var eventAgent = collider.GetComponentInParent<Zenrovan.Events.EventAgent>();
                    if (eventAgent)
                    {
                        eventAgent.InvokeEvent(portalEvent);
                    }
                }

                return true;
            }

            return false;
        }

        protected override bool OnExit(Component collider)
        {
            // Exits of objects that are not on the ignore list still run the base exit but report
            // false.
            if (base.OnExit(collider) && ignoreList.Contains(collider.gameObject))
            {
                ignoreList.Remove(collider.gameObject);
                return true;
            }

            return false;
        }
    }
}
