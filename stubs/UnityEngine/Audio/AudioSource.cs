// Stand-in for UnityEngine.AudioSource (Unity engine): plays a clip by keeping its playback position
// over the frames (pitch, loop, play on awake); nothing is heard.
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool playing;
        private float position;

        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public float volume { get; set; } = 1f;
        [field: SerializeField] public float pitch { get; set; } = 1f;
        [field: SerializeField] public bool loop { get; set; }
        [field: SerializeField] public bool playOnAwake { get; set; } = true;
        [field: SerializeField] public float spatialBlend { get; set; }
        [field: SerializeField] public float minDistance { get; set; } = 1f;
        [field: SerializeField] public float maxDistance { get; set; } = 500f;
        [field: SerializeField] public AudioMixerGroup outputAudioMixerGroup { get; set; }

        /// <summary>The playback position in seconds; set before Play to start there.</summary>
        public float time
        {
            get { return position; }
            set { position = value; }
        }

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled) return;
            if (playing) position = 0f;
            playing = true;
        }

        public void Stop()
        {
            playing = false;
            position = 0f;
        }

        private void OnEnable()
        {
            if (playOnAwake) Play();
        }

        private void OnDisable()
        {
            Stop();
        }

        /// <summary>Advances every playing source by the frame's time; called once a frame by the player loop.</summary>
        internal static void Tick()
        {
            float dt = Time.unscaledDeltaTime;
            foreach (AudioSource s in Engine.components.OfType<AudioSource>().ToList())
            {
                if (s.destroyed || !s.isActiveAndEnabled) continue;
                if (!s.playing) continue;
                if (s.clip == null)
                {
                    s.Stop();
                    continue;
                }
                s.position += dt * s.pitch;
                float length = s.clip.length;
                if (s.position < length) continue;
                if (s.loop && length > 0f) s.position %= length;
                else s.Stop();
            }
        }
    }
}
