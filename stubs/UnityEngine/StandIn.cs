// The host's side of the Unity engine stand-in: what Unity's player and editor would do. Runs
// frames, resets the engine between tests, starts and quits the program, registers scenes and
// prefabs, makes assets, names layers, wires inspector events, sets private serialized fields, sets input and device values,
// and keeps what the stand-in recorded (log lines, opened URLs, quit requests).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StandIn
    {
        public static readonly List<string> Log = new List<string>();
        public static readonly List<string> OpenedURLs = new List<string>();
        public static readonly List<string> Screenshots = new List<string>();
        public static int QuitRequests;
        /// <summary>When set, log lines are kept but not printed.</summary>
        public static bool Quiet;

        /// <summary>Starts the program: BeforeSceneLoad hooks, the first scene of the build list, AfterSceneLoad hooks.</summary>
        public static void Start(params Assembly[] assemblies)
        {
            if (assemblies.Length == 0) assemblies = AppDomain.CurrentDomain.GetAssemblies();
            List<MethodInfo> hooks = assemblies.SelectMany(a => a.GetTypes())
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false)).ToList();
            RunHooks(hooks, RuntimeInitializeLoadType.BeforeSceneLoad);
            if (SceneManager.buildList.Count > 0) SceneManager.Load(SceneManager.buildList[0], LoadSceneMode.Single);
            RunHooks(hooks, RuntimeInitializeLoadType.AfterSceneLoad);
        }

        private static void RunHooks(List<MethodInfo> hooks, RuntimeInitializeLoadType type)
        {
            foreach (MethodInfo m in hooks.Where(h => h.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>().loadType == type))
            {
                m.Invoke(null, null);
            }
        }

        public static void Frame(float deltaTime = 1f / 60f)
        {
            Engine.Frame(deltaTime);
        }

        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            int frames = Mathf.CeilToInt(seconds / deltaTime - 1e-4f);
            for (int i = 0; i < frames; i++) Frame(deltaTime);
        }

        /// <summary>A new program: no objects, no scenes, time and input at zero, PlayerPrefs read from the given data folder.</summary>
        public static void Reset(string persistentDataPath = null)
        {
            Engine.Reset();
            Physics.Reset();
            UnityEngine.EventSystems.EventSystem.Reset();
            Graphics.Reset();
            Time.Reset();
            Input.Reset();
            DG.Tweening.DOTween.Reset();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Reset();
            Rewired.ReInput.Reset();
            UnityEngine.Analytics.Analytics.Reset();
            Social.Reset();
            AndroidJavaObject.Reset();
            UnityEngine.Purchasing.StandardPurchasingModule.Reset();
            SceneManager.Reset();
            Resources.loaded.Clear();
            Log.Clear();
            OpenedURLs.Clear();
            Screenshots.Clear();
            QuitRequests = 0;
            Application.systemLanguage = SystemLanguage.English;
            Application.isPlaying = true;
            SetScreenSize(1920, 1080);
            SetDevice(false, 4096);
            Application.persistentDataPath = persistentDataPath ?? Application.defaultDataPath;
            PlayerPrefs.Load();
        }

        /// <summary>The program ends: OnApplicationQuit, every object destroyed, every asset disabled, PlayerPrefs saved.</summary>
        public static void Quit()
        {
            Engine.SendToAll("OnApplicationQuit", null);
            foreach (GameObject root in Engine.SceneObjects().Where(g => g.transform.parent == null)) Engine.DestroyNow(root);
            foreach (ScriptableObject asset in Engine.Assets.ToList()) Messages.Send(asset, "OnDisable");
            PlayerPrefs.Save();
        }

        public static void Pause(bool paused)
        {
            Engine.SendToAll("OnApplicationPause", paused);
        }

        public static void Focus(bool focused)
        {
            Engine.SendToAll("OnApplicationFocus", focused);
        }

        public static void RegisterScene(string name, Action builder = null)
        {
            if (!SceneManager.buildList.Contains(name)) SceneManager.buildList.Add(name);
            SceneManager.builders[name] = builder;
        }

        /// <summary>A prefab asset: not in any scene and sent no messages; build it by parenting children before adding their components.</summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, true);
        }

        /// <summary>An asset as the editor keeps it: its fields are set before it gets Awake and OnEnable.</summary>
        public static T Asset<T>(Action<T> fields) where T : ScriptableObject
        {
            return (T)ScriptableObject.CreateInstance(typeof(T), so => fields((T)so));
        }

        /// <summary>An event call wired in the inspector: it is copied with the object.</summary>
        public static void AddPersistentListener(UnityEventBase unityEvent, Delegate call)
        {
            unityEvent.persistent.Add(call);
        }

        /// <summary>Names a layer, as the project's layer settings do.</summary>
        public static void SetLayerName(int layer, string name)
        {
            LayerMask.layerNames[layer] = name;
        }

        public static void SetField(object target, string name, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        // ---- Input and device ----

        public static void SetKey(KeyCode key, bool pressed)
        {
            Input.keys.Set(key.ToString(), pressed);
        }

        public static void SetButton(string button, bool pressed)
        {
            Input.buttons.Set(button, pressed);
        }

        public static void SetAxis(string axis, float value)
        {
            Input.axes[axis] = value;
        }

        public static void SetMousePosition(Vector3 position)
        {
            Input.mousePosition = position;
        }

        public static void SetTouches(params Touch[] touches)
        {
            Input.touchList = touches.ToList();
        }

        public static void SetAcceleration(Vector3 acceleration)
        {
            Input.acceleration = acceleration;
        }

        public static void SetDeviceOrientation(DeviceOrientation orientation)
        {
            Input.deviceOrientation = orientation;
        }

        public static void SetScreenSize(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void SetDevice(bool supportsAccelerometer, int systemMemorySize)
        {
            SystemInfo.supportsAccelerometer = supportsAccelerometer;
            SystemInfo.systemMemorySize = systemMemorySize;
        }

        public static void SetSystemLanguage(SystemLanguage language)
        {
            Application.systemLanguage = language;
        }

        /// <summary>False while the editor works on assets out of play mode.</summary>
        public static void SetPlaying(bool playing)
        {
            Application.isPlaying = playing;
        }

        public static void ConnectGamepad(bool connected)
        {
            Rewired.ReInput.ConnectGamepad(connected);
        }

        public static void SetGamepadButton(string action, bool pressed, int gamepad = 0)
        {
            Rewired.ReInput.Gamepad(gamepad).Set(action, pressed ? 1f : 0f);
        }

        public static void VideoError(UnityEngine.Video.VideoPlayer player, string message)
        {
            player.RaiseError(message);
        }

        // ---- What the stand-ins recorded ----

        public static string[] Commands(UnityEngine.Rendering.CommandBuffer buffer)
        {
            return buffer.commands.ToArray();
        }

        public static List<(Mesh mesh, Matrix4x4 matrix, Material material, int layer)> MeshDraws()
        {
            return Graphics.drawn.Select(d => (d.mesh, d.matrix, d.material, d.layer)).ToList();
        }

        public static IReadOnlyList<(string className, string method, object[] args)> AndroidCalls
        {
            get { return AndroidJavaObject.calls; }
        }

        public static IReadOnlyList<(string id, double progress)> Achievements
        {
            get { return Social.reported; }
        }

        public static IReadOnlyList<(string name, Dictionary<string, object> data)> AnalyticsEvents
        {
            get { return UnityEngine.Analytics.Analytics.events; }
        }
    }
}
