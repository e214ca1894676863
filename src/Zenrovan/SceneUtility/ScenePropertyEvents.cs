/*
 * Picks a scene to load by testing a list of property conditions, in order, against the current
 * scene's properties in SceneControls, and the first passing condition decides the scene.
 * LoadingScenes reports that choice without loading it, and Load loads it through SceneControls.
 */
namespace Zenrovan.SceneUtility
{
    using UnityEngine;

    /// <summary>
    /// Used for basic actions and events when a gameobject is loaded into a scene
    /// </summary>
    [CreateAssetMenu(menuName = "Scriptable Object/Scene/Scene Property Filter")]
    public class ScenePropertyEvents : ScriptableObject, ISceneLoader
    {

        [System.Serializable]
        private class PropertyFilter : Condition
        {
            [SerializeField, Tooltip("Events to invoke when the filter passes")]
            private string loadingScene;

            public string LoadingScene
            {
                get { return loadingScene; }
                set { loadingScene = value; }
            }

            public bool CheckFilter(SceneControls sceneControls)
            {
                // Looks up the current scene's property under this condition's key and hands it to
                // Compare.
                return Compare(sceneControls.GetSceneProperty<object>(sceneControls.CurrentScene, key));
            }
        }

        [Tooltip("The scene controls to read from"), SerializeField]
        private SceneControls sceneControls;
        [Tooltip("All of the filters to check"), SerializeField]
        private PropertyFilter[] filters;

        /// <summary>
        /// Get the scene that loads
        /// </summary>
        public string[] LoadingScenes
        {
            get
            {
                for (int i = 0; i < filters.Length; i++)
                {
                    if (filters[i].CheckFilter(sceneControls))
                    {
                        return new string[] { filters[i].LoadingScene };
                    }
                }

                // When no filter passes, the result is null rather than an empty array.
                return null;
            }
        }

        public void Load()
        {
            for (int i = 0; i < filters.Length; i++)
            {
                if (filters[i].CheckFilter(sceneControls))
                {
                    sceneControls.LoadScene(filters[i].LoadingScene);
                    // Returning after the first load keeps later passing filters from loading a
                    // second scene; when none pass, nothing is loaded.
                    return;
                }
            }
        }
    }
}
