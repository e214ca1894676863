/*
 * Fires events set in the inspector when a scene starts or restarts. One of them fires once as the
 * object wakes, chosen by SceneControls.LastSceneRestarted, and they fire again each time
 * SceneControls raises its static start or restart events.
 */
namespace Zenrovan.SceneUtility
{
    using UnityEngine;
    using UnityEngine.Events;

    /// <summary>
    /// Used for events that need to occur when a scene starts
    /// </summary>
    public class SceneEvents : MonoBehaviour
    {

        [Tooltip("Events to load whem a scene starts"), SerializeField]
        public UnityEvent onSceneStart;
        [Tooltip("Events to load when a scene restarts"), SerializeField]
        public UnityEvent onSceneRestart;

        private void Awake()
        {
            SceneControls.onSceneStart += SceneStart;
            SceneControls.onSceneRestart += SceneRestart;

            if (SceneControls.LastSceneRestarted)
            {
                onSceneRestart.Invoke();
            }
            else
            {
                onSceneStart.Invoke();
            }
        }

        private void OnDestroy()
        {
            // Unsubscribing stops the static events from calling into this object after it is
            // destroyed; the private wrapper methods give stable handlers to remove.
            SceneControls.onSceneStart -= SceneStart;
            SceneControls.onSceneRestart -= SceneRestart;
        }

        private void SceneStart()
        {
            onSceneStart.Invoke();
        }

        private void SceneRestart()
        {
            onSceneRestart.Invoke();
        }
    }
}
