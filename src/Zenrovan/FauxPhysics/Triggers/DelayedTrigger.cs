/*
 * Adds a second, delayed enter event to the base trigger. Each accepted enter starts a coroutine
 * that waits `delay` seconds. It then fires onDelayedEnter only if the collider is still in
 * monitoredColliders, meaning it has not exited during the wait.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Zenrovan.FauxPhysics.Triggers
{
    /// <summary>
    /// A delayed triggered allows us to set a delay before the trigger is actually activated
    /// </summary>
    public class DelayedTrigger : Trigger
    {
        [Tooltip("The delay until the portal triggers")]
        [SerializeField]
        private float delay = 1;

        [Tooltip("The delayed enter event")]
        [SerializeField]
        public UnityComponentEvent onDelayedEnter;

        private void Awake()
        {
            // Turns monitoring on in code, because the delayed check reads monitoredColliders;
            // with monitoring off the list stays empty and the delayed event never fires.
            monitorColliders = true;
        }

        protected override bool OnEnter(Component collider)
        {
            if (base.OnEnter(collider))
            {
                StartCoroutine(TimeCollisionStay(collider));
                return true;
            }

            return false;
        }

        protected IEnumerator TimeCollisionStay(Component collider)
        {
            yield return new WaitForSeconds(delay);

            // Exit removes the collider from the list, so this test fails for anything that left
            // during the wait. Example: with delay 1, a collider that exits after 0.5 s gets no
            // delayed event.
            if (monitoredColliders.Contains(collider))
            {
                if (debug)
                {
                    print("Delay Trigger " + name + " invoking delayed event for " + collider.name);
                }

                onDelayedEnter.Invoke(collider);
            }
        }
    }
}
