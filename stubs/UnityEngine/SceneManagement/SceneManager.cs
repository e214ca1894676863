// Stand-in for UnityEngine.SceneManagement (Unity engine). The build list holds scene names; a
// scene's content is a builder that the host registers (StandIn.RegisterScene). Loads are done at
// the start of the next frame, as Unity does; the builder's objects all exist before any of them
// is woken, and sceneLoaded is raised after their Awake and OnEnable.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        private readonly int handle;

        internal Scene(int handle)
        {
            this.handle = handle;
        }

        private SceneManager.Loaded Info
        {
            get { int h = handle; return SceneManager.loaded.FirstOrDefault(s => s.handle == h); }
        }

        public string name
        {
            get { return Info != null ? Info.name : handle == SceneManager.DontDestroyScene ? "DontDestroyOnLoad" : null; }
        }

        public int buildIndex
        {
            get { return Info != null ? SceneManager.buildList.IndexOf(Info.name) : -1; }
        }

        public GameObject[] GetRootGameObjects()
        {
            int h = handle;
            return Engine.SceneObjects().Where(g => g.transform.parent == null && g.sceneHandle == h).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
        public override bool Equals(object other) { return other is Scene && (Scene)other == this; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        internal class Loaded
        {
            public int handle;
            public string name;
        }

        private class Request
        {
            public string name;
            public LoadSceneMode mode;
            public bool unload;
            public AsyncOperation operation;
        }

        internal const int DontDestroyScene = -1;
        internal static readonly List<string> buildList = new List<string>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<Loaded> loaded = new List<Loaded>();
        private static readonly List<Request> requests = new List<Request>();
        private static int nextHandle;
        private static int activeHandle;
        private static int loadingHandle;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        /// <summary>The scene that new objects go into.</summary>
        internal static int ActiveHandle
        {
            get { return loadingHandle != 0 ? loadingHandle : activeHandle; }
        }

        public static int sceneCountInBuildSettings
        {
            get { return buildList.Count; }
        }

        public static Scene GetActiveScene()
        {
            return new Scene(activeHandle);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Queue(sceneName, mode, false);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Queue(sceneBuildIndex >= 0 && sceneBuildIndex < buildList.Count ? buildList[sceneBuildIndex] : "#" + sceneBuildIndex, mode, false);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return Queue(sceneName, mode, false);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return Queue(sceneName, LoadSceneMode.Additive, true);
        }

        private static AsyncOperation Queue(string sceneName, LoadSceneMode mode, bool unload)
        {
            if (!unload && !buildList.Contains(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            Request r = new Request { name = sceneName, mode = mode, unload = unload, operation = new AsyncOperation() };
            requests.Add(r);
            return r.operation;
        }

        internal static void ProcessPending()
        {
            while (requests.Count > 0)
            {
                Request r = requests[0];
                requests.RemoveAt(0);
                if (r.unload) Unload(loaded.FirstOrDefault(s => s.name == r.name));
                else Load(r.name, r.mode);
                r.operation.isDone = true;
            }
        }

        private static void Unload(Loaded scene)
        {
            if (scene == null) return;
            foreach (GameObject root in new Scene(scene.handle).GetRootGameObjects()) Engine.DestroyNow(root);
            loaded.Remove(scene);
            if (sceneUnloaded != null) sceneUnloaded(new Scene(scene.handle));
        }

        internal static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (Loaded s in loaded.ToList()) Unload(s);
            }
            Loaded scene = new Loaded { handle = ++nextHandle, name = sceneName };
            loaded.Add(scene);
            if (mode == LoadSceneMode.Single) activeHandle = scene.handle;
            Action builder;
            if (builders.TryGetValue(sceneName, out builder) && builder != null)
            {
                loadingHandle = scene.handle;
                Engine.deferWake++;
                try
                {
                    builder();
                }
                finally
                {
                    loadingHandle = 0;
                    Engine.deferWake--;
                }
                Engine.WakeDeferred();
            }
            if (sceneLoaded != null) sceneLoaded(new Scene(scene.handle), mode);
        }

        internal static void Reset()
        {
            buildList.Clear();
            builders.Clear();
            loaded.Clear();
            requests.Clear();
            sceneLoaded = null;
            sceneUnloaded = null;
            loadingHandle = 0;
            loaded.Add(new Loaded { handle = ++nextHandle, name = "" });
            activeHandle = nextHandle;
        }
    }
}
