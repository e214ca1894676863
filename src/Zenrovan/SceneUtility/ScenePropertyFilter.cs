/*
 * Tests a list of property conditions against the current scene's properties and invokes the
 * UnityEvent of the first one that passes. This happens at the lifecycle point picked by
 * checkMode, or whenever CheckFilter is called.
 */
namespace Zenrovan.SceneUtility
{
    using UnityEngine;
    using UnityEngine.Events;

    /// <summary>
    /// Used for basic actions and events when a gameobject is loaded into a scene
    /// </summary>
    public class ScenePropertyFilter : MonoBehaviour
    {

        [System.Serializable]
        private class ScenePropertyTrigger : Condition
        {
            [Tooltip("The trigger to invoke"), SerializeField]
            public UnityEvent trigger;

            public bool CheckFilter(SceneControls sceneControls)
            {
                // Reads the current scene's value under key from SceneControls and tests it with
                // Compare; the trigger fires only when the test passes.
                bool passed = Compare(sceneControls.GetSceneProperty<object>(sceneControls.CurrentScene, key));

                if (passed)
                {
                    trigger.Invoke();
                    return true;
                }

                return false;
            }
        }

        [Tooltip("The mode to use for checking the filter"), SerializeField]
        private InitializeMethod checkMode;
        [Tooltip("The scene controls to read from"), SerializeField]
        private SceneControls sceneControls;
        [Tooltip("All of the filters to check"), SerializeField]
        private ScenePropertyTrigger[] filters;

        private void Awake()
        {
            if(checkMode == InitializeMethod.AWAKE)
            {
                CheckFilter();
            }
        }

        private void Start()
        {
            if(checkMode == InitializeMethod.START)
            {
                CheckFilter();
            }
        }

        private void OnEnable()
        {
            // In ENABLE mode the check repeats every time the object is enabled, not only once.
            if(checkMode == InitializeMethod.ENABLE)
            {
                CheckFilter();
            }
        }

        public void CheckFilter()
        {
            for (int i = 0; i < filters.Length; i++)
            {
                // The loop stops at the first passing trigger, so at most one event fires per
                // check and list order sets the priority.
                if (filters[i].CheckFilter(sceneControls))
                {
                    return;
                }
            }
        }
    }
}
