/*
 * Stores AudioSource parameters as an asset. ApplyFast sets only clip, start time and volume,
 * while Apply also sets loop, distances, mixer group and spatial blend, then runs each effect last
 * so effects can override volume and time. The manager calls Apply once on a new pool's prefab and
 * ApplyFast on every play, so the remaining parameters come from how the pooled prefab was set up.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace Zenrovan.Audio
{
	/// <summary>
	/// This allows you to easily create AudioSource setting scriptable objects
	/// </summary>
	[CreateAssetMenu(menuName = "Scriptable Object/Audio/Audio Setting")]
	public class AudioSetting : ScriptableObject
	{
		/// <summary>
		/// Ends of Unity's spatialBlend range: 1 is fully 3D and 0 is fully 2D.
		/// </summary>
		public const float SPATIAL_BLEND_3D = 1f;
		public const float SPATIAL_BLEND_2D = 0f;
		public const float ZERO_ATTENUATION = -80f;
		public const float NORMAL_ATTENUATION = 0f;
		public const float MAX_ATTENUATION = 20f;

		[Tooltip("The mixer that we filter the audio through")]
		public AudioMixerGroup mixerGroup;
		/// <summary>
		/// ApplyFast writes this to the source on every play.
		/// </summary>
		[Tooltip("The volume to apply to the audio source"), Range(0f, 1f)]
		public float volume = 1f;
		/// <summary>
		/// The distances only take effect when spatialBlend is above 0.
		/// </summary>
		[Tooltip("The minimum distance that we hear the max volume in 3D space")]
		public float minDistance = 5f;
		[Tooltip("The max distance that we hear the sound in 3D space")]
		public float maxDistance = 25f;
		[Tooltip("If the audio source should loop")]
		public bool looping = false;
		[Tooltip("If the audio should play in 3D or 2D"), Range(0f, 1f)]
		public float spatialBlend = 0f;
		/// <summary>The effects to implement when playing audio on this setting</summary>
		[SerializeField, Tooltip("The effects to implement when playing audio on this setting IAudioEffect")]
		public AudioEffect[] effectObjects = new AudioEffect[0];

		/// <summary>
		/// Only apply the clip and volume
		/// </summary>
		public void ApplyFast(AudioSource audioSource, AudioClip clip)
		{
			// Set audio clip
			audioSource.clip = clip;
			// Set the time to 0
			audioSource.time = 0f;
			// Set audio volume
			audioSource.volume = volume;
		}

		/// <summary>
		/// Apply this AudioSetting to the audio source
		/// </summary>
		/// <param name="audioSource"> The source to apply it on </param>
		public void Apply(AudioSource audioSource, AudioClip clip)
		{
			// Default the audio
			ApplyFast(audioSource, clip);

			// Loop
			audioSource.loop = looping;
			// Play on awake
			audioSource.playOnAwake = false;
			// Default max and min distances for 3D audio
			audioSource.minDistance = minDistance;
			audioSource.maxDistance = maxDistance;
			// Set mixer group
			audioSource.outputAudioMixerGroup = mixerGroup;
			// Set spatial blend to make the sound 3D
			audioSource.spatialBlend = spatialBlend;

			// Add effect to the audio source
			for (int i = 0; i < effectObjects.Length; i++) effectObjects[i].Apply(audioSource);
		}
	}
}
