/*
 * Registers a scene's builder with SceneControls when play starts and gathers the extra scenes to
 * load with it, from its own list and from scene loader assets. It can also initialize the scene,
 * keep its objects across loads, destroy them, or add scenes additively. Because it also runs in
 * edit mode, Awake and OnDestroy return early unless the application is playing.
 */
namespace Zenrovan.SceneUtility
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    [ExecuteInEditMode]
    public class SceneBuilder : MonoBehaviour {

        [SerializeField, Tooltip("The name of the scene this builder is from")]
        private string sceneName;
        [SerializeField, Tooltip("If all items in this scene should be set to not destroy on load")]
        private bool dontDestroyOnLoad;
        [SerializeField, HideInInspector]
        private GameObject[] sceneObjects;

        private ISceneLoader[] sceneLoaders;

        [SerializeField, Tooltip("If we should build the scene on awake")]
        private bool buildOnAwake = true;
        [SerializeField, Tooltip("All the scenes that we want to load in with this one")]
        private List<string> additiveScenes = new List<string>();
        [SerializeField, Tooltip("All of the special scene loaders that load scenes dynamically")]
        private Object[] sceneLoaderObjects = new Object[0];

        public string SceneName
        {
            get { return sceneName; }
        }
        public List<string> AdditiveScenes
        {
            get { return additiveScenes; }
        }

        private void Awake()
        {
            if (!Application.isPlaying)
            {
                return;
            }

            // Loaders are resolved first so sceneLoaders exists before the loop. Their scenes are
            // appended to additiveScenes before the builder is registered and initialized.
            ValidateSceneLoaders();

            //Add all the scene loader scenes to load
            for (int i = 0; i < sceneLoaders.Length; i++)
            {
                if (sceneLoaders[i] != null)
                {
                    additiveScenes.AddRange(sceneLoaders[i].LoadingScenes);
                }
            }

            SceneControls.RegisterScene(this);

            if(dontDestroyOnLoad)
            {
                for (int i = 0; i < sceneObjects.Length; i++)
                {
                    // Each object in sceneObjects survives later scene loads; Unload destroys the
                    // same objects.
                    DontDestroyOnLoad(sceneObjects[i]);
                }
            }

            if (buildOnAwake)
            {
                SceneControls.InitializeScene(this);
            }
        }

        private void OnDestroy()
        {
            if(!Application.isPlaying)
            {
                return;
            }

            SceneControls.DeregisterScene(this);
        }

        public void Unload()
        {
            for (int i = 0; i < sceneObjects.Length; i++)
            {
                Destroy(sceneObjects[i]);
            }
        }

        public void AddNewScene(string name)
        {
            // The name is recorded before the additive load, so AdditiveScenes lists every scene
            // this builder has added.
            additiveScenes.Add(name);
            SceneManager.LoadScene(name, LoadSceneMode.Additive);
        }

        private void GetSceneObjects()
        {
        }

        private void ValidateSceneLoaders()
        {
            // Rebuilt on each call with one slot per entry in sceneLoaderObjects, so indexes in
            // both arrays match.
            sceneLoaders = new ISceneLoader[sceneLoaderObjects.Length];
            for (int i = 0; i < sceneLoaderObjects.Length; i++)
            {
                sceneLoaders[i] = sceneLoaderObjects[i].Validate<ISceneLoader>();

                //empty out any objects that are not Scene Loader scripts
                if (sceneLoaders[i] == null)
                {
                    sceneLoaderObjects[i] = null;
                }
            }
        }
    }
}
