/*
 * Base for controllers driven by a UtilityMachine. Initialize stores the machine, runs
 * InitializeController, then starts a loop on the machine that calls UpdateController every
 * updateInterval seconds. Priority and busy flags live in machine memory under the full type name
 * plus a suffix, so controllers of the same type on one machine share them. Shared objects are
 * locked through the machine, and a higher-priority controller can take a lock away, with LostLock
 * called on the previous holder.
 */
namespace Zenrovan.Behavioural.UtilityMachine
{
    using System.Collections;

    using UnityEngine;

    public abstract class AIController : Key
    {
        private const string priorityKey = "Priority";
        private const string busyKey = "Busy";

        protected UtilityMachine machine;

        [Tooltip("Multiplier used to make this behaviour run more often")]
        [SerializeField]
        protected int priorityMultiplier = 1;

        [Range(0.05f, 10f)]
        [Tooltip("The interval at which this controller will update")]
        [SerializeField]
        private float updateInterval = 1f;
        
        public abstract void LostLock(object obj);

        protected abstract void InitializeController();
        protected abstract void UpdateController();

        public void Initialize(UtilityMachine utilityMachine)
        {
            this.machine = utilityMachine;

            InitializeController();

            // The coroutine runs on the machine, so it stops when the machine is disabled or
            // destroyed.
            this.machine.StartCoroutine(UpdateLoop());
        }

        public int GetPriority()
        {
            // The key is the full type name plus "Priority", for example a Targeter's full name
            // followed by Priority.
            return this.machine.GetMemory<int>(GetType().ToString() + priorityKey);
        }

        public bool IsBusy()
        {
            return this.machine.GetMemory<bool>(GetType().ToString() + busyKey);
        }

        protected void SetBusy(bool busy)
        {
            this.machine.SetMemory(GetType().ToString() + busyKey, busy);
        }

        protected void SetPriority(int priority)
        {
            machine.SetMemory(GetType().ToString() + priorityKey, priority);
        }

        protected bool TryLock(object obj)
        {
            // A lock this controller already holds succeeds without asking the machine again.
            return HasLock(obj) || this.machine.LockObject(this, obj);
        }

        protected bool HasLock(object obj)
        {
            return machine.HasLock(this, obj);
        }

        /// <summary>
        /// Looks on the machine's game object, logging an error when nothing is found.
        /// </summary>
        protected void GetComponent<T>(out T component)
        {
            component = this.machine.GetComponent<T>();

            if (component == null)
            {
                Debug.LogError("AI Utility Machine on " + this.machine.name + " does not contain component of type " + typeof(T) + ", so " + GetType().Name + " AI Controller will not work");
            }
        }

        protected void GetComponents<T>(out T[] components)
        {
            components = this.machine.GetComponents<T>();

            if (components.Length == 0)
            {
                Debug.LogError("AI Utility Machine on " + this.machine.name + " does not contain component of type " + typeof(T) + ", so " + GetType().Name + " AI Controller will not work");
            }
        }

        IEnumerator UpdateLoop()
        {
            while (true)
            {
                // The first update runs immediately, before any wait.
                UpdateController();
                yield return new WaitForSeconds(updateInterval);
            }
        }
    }
}
