/*
 * Forwards every context change from a ContextManager to each IContextListener component on the
 * same GameObject, passing the manager's current Context. The listener array is gathered once in
 * Awake, so components added later are not notified.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Zenrovan.Context
{
    public class ContextListener : MonoBehaviour
    {
        [Tooltip("The context manager for this object")]
        [SerializeField]
        private ContextManager contextManager;
        [Tooltip("If debug mode should be enabled")]
        [SerializeField]
        private bool debug;

        private IContextListener[] listeners;

        private void Awake()
        {
            contextManager.OnContextChanged += UpdateContext;
            listeners = GetComponents<IContextListener>();
        }

        private void OnDestroy()
        {
            contextManager.OnContextChanged -= UpdateContext;
        }

        /// <summary>
        /// Passes the raw Context, which may be a single object, a List&lt;object&gt; built by Add,
        /// or null.
        /// </summary>
        public void UpdateContext()
        {
            for (int i = 0; i < listeners.Length; i++)
            {
                listeners[i].ContextChanged(contextManager.Context);
            }

            if (debug)
            {
                print("Updating context listeners with context" + contextManager.Context);
            }
        }
    }
}
