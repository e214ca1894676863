/*
 * Plays clips by spawning pooled objects that carry an AudioSource, with one pool per
 * AudioSetting. Awake builds pools from the inspector list, and GetPool creates a pool on first
 * use for any other setting, configuring an inactive prefab with that setting's Apply. PlayAudio
 * stores each spawned object in aliveAudios under an int key (the clip's instance ID when the key
 * is 0), applies only clip and volume, plays it, and for non-looping settings schedules
 * KillAudioObject. A second play under the same key replaces the first entry. Fades run one
 * coroutine per source, and a fade that ends at volume 0 kills the audio by key.
 */
using System.Collections;
using System.Collections.Generic;
using Zenrovan.Generation;
using UnityEngine;

namespace Zenrovan.Audio
{
	/// <summary>
	/// Works by spawning a poolable with a audio component on it. These poolables are later returned back to the pool after they're used. This saves you from constantly defining new Audio Sources in the scene.
	/// You can also play multiple instances of the same audio at the same time.
	/// </summary>
	public class AudioManager : Singleton<AudioManager>
	{
		/// <summary> Audio Pool is a class that we use to add Audio pools in the inspector </summary>
		[System.Serializable]
		public class AudioPool
		{
			/// <summary> The key for this pool </summary>
			public AudioSetting key;
			/// <summary> The Audio Prefab that we want to use for the AudioSetting key </summary>
			public Poolable audioPoolable;
		}

		/// <summary>
		/// Seconds added after the clip length before the object goes back to the pool, so a 1.5 s
		/// clip is returned after 1.7 s.
		/// </summary>
		private const float AUDIO_KILL_OFFSET = 0.2f;
		/// <summary>
		/// Seconds between fade steps. It also sets the step size: each step changes volume by
		/// FADE_DELAY / fadeTime.
		/// </summary>
		private const float FADE_DELAY = 0.02f;

		/// <summary>
		/// Each entry maps a setting to a prefab. If the same setting is listed twice, pools.Add
		/// throws in Awake.
		/// </summary>
		[SerializeField, Tooltip("All of the audio pools to use")]
		private AudioPool[] audioPools = new AudioPool[0];

		/// <summary> The dictionary of the respective pools </summary>
		private Dictionary<AudioSetting, Pool> pools = new Dictionary<AudioSetting, Pool>();

		/// <summary> The dictionary of poolables that are currently alive and being played </summary>
		private Dictionary<int, Poolable> aliveAudios = new Dictionary<int, Poolable>();

		/// <summary> The dictionary of scheduled audio cleanups </summary>
		private Dictionary<int, Coroutine> scheduledKills = new Dictionary<int, Coroutine>();

		/// <summary> The dictionary of scheduled audio fade animations </summary>
		private Dictionary<AudioSource, Coroutine> scheduledFades = new Dictionary<AudioSource, Coroutine>();

		/// <summary>
		/// Reset the dictionaries and add all of the Audio prefabs
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			pools.Clear();

			// Go over audio pools
			for (int i = 0; i < audioPools.Length; i++)
			{
				// Default get the pool from the manager
				Pool newPool = PoolManager.GetPool(audioPools[i].audioPoolable);
				// Warmup the audio pool
				newPool.WarmUpPool<AudioSource>();
				// Add it to the dictionary
				pools.Add(audioPools[i].key, newPool);
			}
		}

		/// <summary>
		/// Play the specific audio clip in WORLD space
		/// </summary>
		/// <param name="clip"> The clip to play </param>
		/// <param name="position"> The location of our audio source </param>
		/// <param name="key"> The key we are playing the sound with (optional) </param>
		public AudioSource PlayWorldAudio(AudioClip clip, Vector3 position, AudioSetting setting, int key = 0)
		{
			// Spawn audio from pool
			Poolable audio = GetPool(setting).Spawn(position, Quaternion.identity);
			// Call the play basic audio
			return PlayAudio(clip, setting, audio, key);
		}

		/// <summary>
		/// Play the specific audio clip in LOCAL space
		/// </summary>
		/// <param name="clip"> The clip to play </param>
		/// <param name="transform"> The spawn position and a transform for the audio to inherit </param>
		/// <param name="key"> The key we are playing the sound with (optional) </param>
		public AudioSource PlayLocalAudio(AudioClip clip, Transform transform, AudioSetting setting, int key = 0)
		{
			// Default is in world space
			Poolable audio = GetPool(setting).Spawn(transform.position, Quaternion.identity);
			// Check if we spawned audio source successfully
			if (audio) audio.transform.SetParent(transform);

			// Return played audio
			return PlayAudio(clip, setting, audio, key);
		}

		/// <summary>
		/// Check if the audio is currently playing
		/// </summary>
		/// <param name="key"> The key of the audio </param>
		/// <returns> True if it is playing </returns>
		public bool IsPlaying(int key) => aliveAudios.ContainsKey(key);

		/// <summary>
		/// Get a Poolable Audio with a certain key
		/// </summary>
		/// <param name="key"> The key of the audio </param>
		/// <returns> The Poolable audio component if found </returns>
		public Poolable GetAudio(int key)
		{
			// Check if is alive by checking if we have getto based on the key
			if (aliveAudios.ContainsKey(key)) return aliveAudios[key];

			// Something went wrong if we here
			return null;
		}

		/// <summary>
		/// Get a Poolable Audio with a certain key
		/// </summary>
		/// <param name="key"> The key of the audio </param>
		/// <returns> The AudioSource if found </returns>
		public AudioSource GetAudioSource(int key)
		{
			// Check if is alive by checking if we have getto based on the key
			if (aliveAudios.ContainsKey(key)) return aliveAudios[key].GetCachedComponent<AudioSource>();

			// Something went wrong if we here
			return null;
		}

		/// <summary>
		/// Manually kill a certain audio without waiting for the audio to stop playing.
		/// </summary>
		/// <param name="key"> The key of the audio </param>
		public void KillAudio(int key)
		{
			// Get poolable
			Poolable poolable = GetAudio(key);
			// Check if found
			if (poolable)
			{
				// Stopping the scheduled coroutine below keeps it from calling Kill on this
				// poolable a second time once its delay runs out.
				poolable.Kill();
				// Remove it from the dictionary
				aliveAudios.Remove(key);
				// Remove the coroutine
				if (scheduledKills.ContainsKey(key)) StopCoroutine(scheduledKills[key]);
			}
			// In case we did not find it
			else print($"Trying to kill audio with key {key} but it is not playing");
		}

		/// <summary>
		/// Animate the fade of the audio source, to and from
		/// </summary>
		/// <param name="audio"> The source to fade volume on </param>
		/// <param name="toVolume"> The volume to fade to </param>
		/// <param name="fadeTime"> The time it takes to fade to this volume </param>
		public void FadeAudio(AudioSource audio, int key, float toVolume, float fadeTime)
		{
			// Check that we are already fading
			if (scheduledFades.ContainsKey(audio) && scheduledFades[audio] != null)
			{
				// Only one fade per source may run, otherwise two coroutines would step the same
				// volume in opposite directions.
				StopCoroutine(scheduledFades[audio]);
			}
			// The indexer adds a new entry or replaces the stopped one.
			scheduledFades[audio] = StartCoroutine(AnimateFadeAudio(audio, key, toVolume, fadeTime));
		}

		/// <summary>
		/// The final step who actually plays all audio
		/// </summary>
		/// <param name="clip"> The audio clip to play </param>
		/// <param name="poolable"> The object to play the sound with </param>
		/// <param name="key"> The key based on which we play the sound </param>
		private AudioSource PlayAudio(AudioClip clip, AudioSetting setting, Poolable poolable, int key = 0)
		{
			// Check that we successfully played sound
			if (poolable)
			{
				// Default key is the id of the clip
				if (key == 0) key = clip.GetInstanceID();
				// Get source
				AudioSource audioSource = poolable.GetCachedComponent<AudioSource>();
				// Add the audio to dictionary
				aliveAudios[key] = poolable;
				// Setup audio properties
				setting.ApplyFast(audioSource, clip);
				// Play audio
				audioSource.Play();
				// Cleanup if not looping
				if (!setting.looping) scheduledKills[key] = StartCoroutine(KillAudioObject(poolable, clip.length, key));
				// Return the audioSource
				return audioSource;
			}

			// Unsuccessfully played
			Debug.LogWarning("Could not spawn audio and therefore can't play :(");
			// Nothing played
			return null;
		}

		/// <summary>
		/// Remove the spawned object from existence when the clip ends
		/// </summary>
		/// <param name="poolable"> The audio component to remove </param>
		/// <param name="delay"> The delay until the clip was destroyed </param>
		/// <param name="key"> The key of the audio </param>
		private IEnumerator KillAudioObject(Poolable poolable, float delay, int key)
		{
			// Waits for the clip length plus the offset, so a 2 s clip waits 2.2 s.
			yield return Yielder.Get(delay + AUDIO_KILL_OFFSET);
			// This runs only if KillAudio has not stopped the coroutine first.
			poolable.Kill();

			// Remove the clip from alive audios if we are still playing it
			if (IsPlaying(key)) aliveAudios.Remove(key);

			// Remove coroutine
			scheduledKills.Remove(key);
		}

		/// <summary>
		/// Animate the fade of the audio source, to and from
		/// </summary>
		/// <param name="audio"> The source to fade volume on </param>
		/// <param name="toVolume"> The volume to fade to </param>
		/// <param name="fadeTime"> The time it takes to fade to this volume </param>
		private IEnumerator AnimateFadeAudio(AudioSource audio, int key, float toVolume, float fadeTime)
		{
			// Unity's overloaded bool check treats a destroyed source as false, so a source
			// destroyed mid-fade ends the loops, though the key is still killed when the target
			// volume is 0.
			if (audio)
			{
				// Divide fade time into parts
				float volumeDecrement = FADE_DELAY / fadeTime;

				// Now move from the current volume to the volume we want
				if (audio.volume > toVolume)
				{
					// Fade down
					while (audio && audio.volume > toVolume)
					{
						// With fadeTime 2 the step is 0.01 every 0.02 s, so a full 1 to 0 fade
						// takes 100 steps, about 2 s. The last step can pass the target, and the
						// assignment after the loops corrects it.
						audio.volume -= volumeDecrement;
						// The yield comes after the change, so the first step is applied
						// immediately.
						yield return Yielder.Get(FADE_DELAY);
					}
				}
				else
				{
					// Fade up
					while (audio && audio.volume < toVolume)
					{
						// Fading up uses the same rate, for example 0 to 0.5 with fadeTime 2 takes
						// 50 steps.
						audio.volume += volumeDecrement;
						// The volume is rechecked against the target after each wait.
						yield return Yielder.Get(FADE_DELAY);
					}
				}

				// Set the volume to final
				if (audio) audio.volume = toVolume;

				// Is the audio set to be killed with offset when at 0 volume
				if (toVolume == 0f) KillAudio(key);
			}

			// The entry is removed even when the source was destroyed, so a later FadeAudio on a
			// new source starts clean.
			scheduledFades.Remove(audio);
		}

		/// <summary>
		/// Get a pool from with this Audio key, or create a new if not existing
		/// </summary>
		/// <param name="key"> The Audio Setting to create the pool with </param>
		private Pool GetPool(AudioSetting key)
		{
			// Check for existing one
			if (pools.ContainsKey(key)) return pools[key];

			// Create a new default one then
			Pool newPool = gameObject.AddComponent<Pool>();

			// Create a default poolable audio, SLOW but does not need references
			newPool.poolablePrefab = new GameObject("Audio Source " + key.name, typeof(AudioSource), typeof(Poolable)).GetComponent<Poolable>();
			// Disable the prefab
			newPool.poolablePrefab.gameObject.SetActive(false);
			// Set parent to us
			newPool.poolablePrefab.transform.SetParent(transform);
			// Setup the prefab
			key.Apply(newPool.poolablePrefab.GetCachedComponent<AudioSource>(), null);

			// Add the newly created pool
			pools.Add(key, newPool);

			// Return it
			return newPool;
		}
	}
}
