// Stand-in for UnityEngine.AudioSource (Unity engine): settings kept; Play starts the clip at time (a
// playing clip restarts), which then runs with the frames (unscaled time times pitch, as audio ignores
// Time.timeScale) until a non-looping clip ends. playOnAwake plays on enable; disabling stops; a
// disabled source does not play. Nothing is heard.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool playing;
        private bool paused;
        private float position;
        private float delay;
        private readonly List<float> oneShots = new List<float>();

        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public float volume { get; set; } = 1f;
        [field: SerializeField] public float pitch { get; set; } = 1f;
        [field: SerializeField] public bool loop { get; set; }
        [field: SerializeField] public bool mute { get; set; }
        [field: SerializeField] public bool playOnAwake { get; set; } = true;
        [field: SerializeField] public float spatialBlend { get; set; }
        [field: SerializeField] public int priority { get; set; } = 128;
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
            get { return playing && delay <= 0f || oneShots.Count > 0; }
        }

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled) return;
            if (playing) position = 0f;
            playing = true;
            paused = false;
            delay = 0f;
        }

        public void PlayDelayed(float delay)
        {
            Play();
            this.delay = delay;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null) oneShots.Add(clip.length);
        }

        public void Stop()
        {
            playing = paused = false;
            position = 0f;
            oneShots.Clear();
        }

        public void Pause()
        {
            if (playing) paused = true;
            playing = false;
        }

        public void UnPause()
        {
            if (paused) playing = true;
            paused = false;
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
                for (int i = s.oneShots.Count - 1; i >= 0; i--)
                {
                    s.oneShots[i] -= dt * s.pitch;
                    if (s.oneShots[i] <= 0f) s.oneShots.RemoveAt(i);
                }
                if (!s.playing) continue;
                if (s.delay > 0f)
                {
                    s.delay -= dt;
                    continue;
                }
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
