/*
 * Watches a shared ContextManager and fires one of two inspector-set UnityEvents when a chosen
 * object enters or leaves the current context. It subscribes in Awake and unsubscribes in
 * OnDestroy, so the manager must be assigned before Awake runs. The InContext flag makes each
 * event fire only on a transition, not on every context change.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Zenrovan.Context
{
    public class ContextEvents : MonoBehaviour
    {
        public bool InContext { get; private set; }
        [SerializeField]
        [Tooltip("The context manager for this object")]
        private ContextManager contextManager;
        [Tooltip("The related entity type that we are interested in being in context")]
        [SerializeField]
        private Object contextObject;
        public Object ContextObject
        {
            get { return contextObject; }
        }
        [Tooltip("If debug mode should be enabled")]
        [SerializeField]
        private bool debug;
        [SerializeField]
        [Tooltip("Methods to invoke when the entity is selected")]
        private UnityEvent onSelected;
        [Tooltip("Methods to invoke when the entity is deselected")]
        [SerializeField]
        private UnityEvent onDeselected;

        private void Awake()
        {
            contextManager.OnContextChanged += CheckContext;
        }

        private void OnDestroy()
        {
            contextManager.OnContextChanged -= CheckContext;
        }

        /// <summary>
        /// Runs on every context change. It compares the cached flag with a fresh IsInContext
        /// check, so a change that leaves membership the same invokes nothing.
        /// </summary>
        public void CheckContext()
        {
            if (!InContext && contextManager.IsInContext(ContextObject))
            {
                InContext = true;
                onSelected.Invoke();

                if (debug)
                {
                    print(gameObject.name + " selected and is in context");
                }
            }
            else if (InContext && !contextManager.IsInContext(ContextObject))
            {
                InContext = false;
                onDeselected.Invoke();
            }
        }
    }

}
