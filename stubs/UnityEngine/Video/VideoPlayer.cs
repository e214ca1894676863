// Stand-in for UnityEngine.Video.VideoPlayer and VideoClip (Unity engine): Prepare completes on the next
// frame (with a source: a clip or a url) and gives the player its texture; playing advances time with the
// frames (unscaled, times playbackSpeed) and raises loopPointReached at the clip's length, then loops or
// stops. errorReceived is raised by the host. Stop releases the texture; disabling stops. Nothing is shown.
// VideoClip's public constructor is the host's way to make one (Unity imports them in the editor).
using System.Linq;

namespace UnityEngine.Video
{
    public enum VideoRenderMode { CameraFarPlane = 0, CameraNearPlane = 1, RenderTexture = 2, MaterialOverride = 3, APIOnly = 4 }
    public enum VideoAspectRatio { NoScaling = 0, FitVertically = 1, FitHorizontally = 2, FitInside = 3, FitOutside = 4, Stretch = 5 }

    public sealed class VideoClip : Object
    {
        public VideoClip(string name, double length, uint width = 1920, uint height = 1080, double frameRate = 30.0)
        {
            this.name = name;
            this.length = length;
            this.width = width;
            this.height = height;
            this.frameRate = frameRate;
        }

        public double length { get; private set; }
        public uint width { get; private set; }
        public uint height { get; private set; }
        public double frameRate { get; private set; }
    }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        private bool preparing;
        private bool playRequested;

        public event EventHandler prepareCompleted;
        public event EventHandler started;
        public event EventHandler loopPointReached;
        public event ErrorEventHandler errorReceived;

        [field: SerializeField] public VideoClip clip { get; set; }
        [field: SerializeField] public string url { get; set; } = "";
        [field: SerializeField] public bool playOnAwake { get; set; } = true;
        [field: SerializeField] public bool isLooping { get; set; }
        [field: SerializeField] public bool skipOnDrop { get; set; } = true;
        [field: SerializeField] public float playbackSpeed { get; set; } = 1f;
        [field: SerializeField] public VideoRenderMode renderMode { get; set; } = VideoRenderMode.MaterialOverride;
        [field: SerializeField] public VideoAspectRatio aspectRatio { get; set; } = VideoAspectRatio.FitVertically;
        [field: SerializeField] public Camera targetCamera { get; set; }

        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public Texture texture { get; private set; }
        public double time { get; set; }

        /// <summary>The clip's length; 0 for a url, whose file is not read.</summary>
        public double length
        {
            get { return clip != null ? clip.length : 0.0; }
        }

        private bool HasSource
        {
            get { return clip != null || !string.IsNullOrEmpty(url); }
        }

        public void Prepare()
        {
            if (!isPrepared && HasSource) preparing = true;
        }

        /// <summary>Plays at once when prepared, otherwise prepares first and plays when that completes.</summary>
        public void Play()
        {
            if (!isActiveAndEnabled || !HasSource) return;
            if (!isPrepared)
            {
                Prepare();
                playRequested = true;
                return;
            }
            isPlaying = true;
            if (started != null) started(this);
        }

        public void Stop()
        {
            isPlaying = isPrepared = preparing = playRequested = false;
            time = 0.0;
            texture = null;
        }

        internal void RaiseError(string message)
        {
            if (errorReceived != null) errorReceived(this, message);
        }

        private void OnEnable()
        {
            if (playOnAwake) Play();
        }

        private void OnDisable()
        {
            Stop();
        }

        /// <summary>Completes preparations and advances playing players; called once a frame by the player loop.</summary>
        internal static void Tick()
        {
            foreach (VideoPlayer v in Engine.components.OfType<VideoPlayer>().ToList())
            {
                if (v.destroyed || !v.isActiveAndEnabled) continue;
                if (v.preparing)
                {
                    v.preparing = false;
                    v.isPrepared = true;
                    v.texture = v.clip != null ? new Texture((int)v.clip.width, (int)v.clip.height) : new Texture(Screen.width, Screen.height);
                    if (v.prepareCompleted != null) v.prepareCompleted(v);
                    if (v.playRequested)
                    {
                        v.playRequested = false;
                        v.Play();
                    }
                    continue;
                }
                if (!v.isPlaying) continue;
                v.time += Time.unscaledDeltaTime * v.playbackSpeed;
                if (v.length <= 0.0 || v.time < v.length) continue;
                if (v.loopPointReached != null) v.loopPointReached(v);
                if (v.isLooping) v.time %= v.length;
                else
                {
                    v.isPlaying = false;
                    v.time = 0.0;
                }
            }
        }
    }
}
