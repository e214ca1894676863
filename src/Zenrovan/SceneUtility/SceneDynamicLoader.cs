/*
 * Loads a scene whose name was saved under a configurable key, falls back to a default scene when
 * the saved name is not known to the scene controls, and lets other code change the saved choice
 * through SetScene.
 */
using UnityEngine;

namespace Zenrovan.SceneUtility
{
    [CreateAssetMenu(menuName = "Scriptable Object/Scene/Scene Dynamic Loader")]
    public class SceneDynamicLoader : ScriptableObject, ISceneLoader
    {

        [SerializeField, Tooltip("The preferences key used to load the scene")]
        private string key = "PrefsKey";
        [SerializeField, Tooltip("The default scene to load")]
        private string defaultScene = "Scene1";
        [SerializeField, Tooltip("The scene controls used to load the level")]
        private SceneControls sceneControls;

        //Constant suffix of the prefs key, hides all scene system prefs.
        private const string PREFS_KEY = "LoadingScene";

        public string[] LoadingScenes
        {
            // Reads the saved name straight from PlayerPrefs under the same combined key, with
            // defaultScene when nothing is stored.
            get { return new string[] { PlayerPrefs.GetString(key + PREFS_KEY, defaultScene) }; }
        }

        public void Load()
        {
            // The key is key followed by PREFS_KEY, so the default settings use
            // "PrefsKeyLoadingScene".
            string selectedScene = Singleton<GameSaveManager>.Instance.GetString(key + PREFS_KEY, defaultScene);

            //Load the selected scene if it is available, else load the default scene.
            if (sceneControls.ContainsScene(selectedScene))
            {
                sceneControls.LoadScene(selectedScene);
            }
            else
            {
                sceneControls.LoadScene(defaultScene);
            }
        }

        public void SetScene(string sceneName)
        {
            Singleton<GameSaveManager>.Instance.SetString(key + PREFS_KEY, sceneName);
        }
    }
}
