/*
 * Hosts AI controllers. In Start, each serialized controller is replaced by an Instantiate copy
 * and initialized with this machine, so per-machine state stays off the shared original. The
 * copies are destroyed in OnDestroy. The machine also records which controller holds each locked
 * object: a free object goes to the first controller that asks, and a held one moves only to a
 * controller of strictly higher priority.
 */
namespace Zenrovan.Behavioural.UtilityMachine
{

    using System.Collections.Generic;

    using UnityEngine;

    public class UtilityMachine : AIMachine
    {
        [Tooltip("The high level states that will have overall control on this AI")]
        [SerializeField]
        private AIController[] controllers;

        /// <summary>
        /// Maps each object to one owner; entries are reassigned but never removed here.
        /// </summary>
        private Dictionary<object, AIController> lockedComponents = new Dictionary<object, AIController>();

        private void Start()
        {
            for (int i = 0; i < this.controllers.Length; i++)
            {
                // The copy takes the original's array slot, so OnDestroy removes the copies.
                this.controllers[i] = Instantiate(controllers[i]);
                this.controllers[i].Initialize(this);
            }
        }

        private void OnDestroy()
        {
            for (int i = 0; i < this.controllers.Length; i++)
            {
                Destroy(this.controllers[i]);
            }
        }


        public bool LockObject(AIController controller, object obj)
        {
            if (!lockedComponents.ContainsKey(obj))
            {
                lockedComponents.Add(obj, controller);
                return true;
            }

            return TryOverrideLockedComponent(controller, obj);
        }

        public bool HasLock(AIController controller, object obj)
        {
            return lockedComponents.ContainsKey(obj) && lockedComponents[obj] == controller;
        }

        private bool TryOverrideLockedComponent(AIController controller, object obj)
        {
            AIController current = lockedComponents[obj];

            // At equal priority the current owner keeps the lock; the loser is told before
            // ownership changes.
            if (controller.GetPriority() > current.GetPriority())
            {
                current.LostLock(obj);
                lockedComponents[obj] = controller;
                return true;
            }

            return false;
        }
    }
}
