/*
 * Asset that loads scenes and knows the data of each scene in the build. It keeps the scene
 * builders of the loaded scenes, raises onSceneStart when a scene's builder initializes it, or
 * onSceneRestart when the scene was loaded again by name while it was the current one.
 */
namespace Zenrovan.SceneUtility
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    /// <summary> Loads scenes and reads their properties </summary>
    [CreateAssetMenu(menuName = "Scriptable Object/Scene/Scene Controls")]
    public class SceneControls : ScriptableObject
    {
        [SerializeField, Tooltip("The data of every scene in the build")]
        private SceneData[] scenes;

        private static List<SceneBuilder> sceneBuilders = new List<SceneBuilder>();

        /// <summary> Raised when a scene starts </summary>
        public static event StateChanged onSceneStart;
        /// <summary> Raised when the current scene starts again </summary>
        public static event StateChanged onSceneRestart;

        /// <summary> If the last scene loaded was the one that was current </summary>
        public static bool LastSceneRestarted { get; private set; }

        /// <summary> The names of the scenes whose builders are loaded </summary>
        public static List<string> LoadedSceneNames
        {
            get
            {
                List<string> names = new List<string>();
                for (int i = 0; i < sceneBuilders.Count; i++)
                {
                    names.Add(sceneBuilders[i].SceneName);
                }
                return names;
            }
        }

        /// <summary> The data of the active scene </summary>
        public SceneData CurrentScene
        {
            get { return GetScene(SceneManager.GetActiveScene().name); }
        }

        // Statics outlive a play session when the domain is not reloaded: start each one empty
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void ResetStatics()
        {
            sceneBuilders.Clear();
            onSceneStart = null;
            onSceneRestart = null;
            LastSceneRestarted = false;
        }

        public static void RegisterScene(SceneBuilder builder)
        {
            sceneBuilders.Add(builder);
        }

        public static void DeregisterScene(SceneBuilder builder)
        {
            sceneBuilders.Remove(builder);
        }

        /// <summary> Loads the builder's additive scenes that are not loaded yet and starts the scene </summary>
        public static void InitializeScene(SceneBuilder builder)
        {
            List<string> loaded = LoadedSceneNames;
            for (int i = 0; i < builder.AdditiveScenes.Count; i++)
            {
                if (!loaded.Contains(builder.AdditiveScenes[i]))
                {
                    SceneManager.LoadScene(builder.AdditiveScenes[i], LoadSceneMode.Additive);
                }
            }
            if (LastSceneRestarted)
            {
                if (onSceneRestart != null)
                {
                    onSceneRestart();
                }
            }
            else if (onSceneStart != null)
            {
                onSceneStart();
            }
        }

        public bool ContainsScene(string sceneName)
        {
            return GetScene(sceneName) != null;
        }

        public void LoadScene(string sceneName)
        {
            LastSceneRestarted = sceneName == SceneManager.GetActiveScene().name;
            SceneManager.LoadScene(sceneName);
        }

        public void LoadNextScene()
        {
            LastSceneRestarted = false;
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }

        public T GetSceneProperty<T>(SceneData scene, string key)
        {
            return scene != null ? scene.Get<T>(key) : default(T);
        }

        public T GetSceneProperty<T>(int buildIndex, string key)
        {
            for (int i = 0; i < scenes.Length; i++)
            {
                if (scenes[i].BuildIndex == buildIndex)
                {
                    return scenes[i].Get<T>(key);
                }
            }
            return default(T);
        }

        private SceneData GetScene(string sceneName)
        {
            for (int i = 0; i < scenes.Length; i++)
            {
                if (scenes[i].Name == sceneName)
                {
                    return scenes[i];
                }
            }
            return null;
        }
    }
}
