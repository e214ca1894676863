/*
 * Component that plays sounds at its own transform through AudioManager, using its own
 * AudioSetting and fade time. Single clips are keyed by the clip's instance ID and collections by
 * the collection's instance ID, so one key covers every clip of a collection. The IfNotPlaying
 * variants check that key before playing, and the fade-out methods fade it to 0, which makes the
 * manager kill the sound.
 */
using UnityEngine;

namespace Zenrovan.Audio
{
	/// <summary>
	/// Attach me to any object to give it the ability to play sounds on command.
	/// I include basic sound play in local space, world space or from a playlist
	/// </summary>
	public class AudioPlayer : MonoBehaviour
	{
		/// <summary>
		/// Chooses whether the clip-based FadeAudio calls PlayWorldAudio or PlayLocalAudio.
		/// </summary>
		public enum AudioSpace { LOCAL, WORLD };

		[Tooltip("The current setting for this audio player"), SerializeField]
		private AudioSetting setting;
		/// <summary>
		/// The manager steps volume at a fixed rate derived from this value, so fading from 0.5 to
		/// 0 takes half of it.
		/// </summary>
		[SerializeField, Tooltip("The time that it takes to fade from 0f - 1f volume")]
		private float fadeTime = 2f;

		/// <summary>
		/// Play the defined audio in local space
		/// </summary>
		/// <param name="clip"> The clip to play </param>
		public void PlayLocalAudio(AudioClip clip)
		{
			// Using the instance ID as key lets IsPlaying, PlayWorldAudioIfNotPlaying and
			// FadeOutAudio find this sound later.
			PlayLocal(clip, clip.GetInstanceID());
		}

		/// <summary>
		/// Play the defined audio in local space with a defined ID key
		/// </summary>
		/// <param name="clip"> The clip to play </param>
		/// <param name="key"> The key with which we play the sound </param>
		public void PlayLocal(AudioClip clip, int key = 0)
		{
			// A key of 0 makes the manager use the clip's instance ID instead.
			AudioManager.Instance.PlayLocalAudio(clip, transform, setting, key);
		}

		/// <summary>
		/// Play the defined audio in 3D space
		/// </summary>
		/// <param name="clip"> The clip to play </param>
		public void PlayWorldAudio(AudioClip clip)
		{
			// Same keying as PlayLocalAudio, but the sound stays at the spawn position instead of
			// following this object.
			PlayWorld(clip, clip.GetInstanceID());
		}

		/// <summary>
		/// Play the defined audio in world space
		/// </summary>
		/// <param name="clip"> The clip to play </param>
		/// <param name="key"> The key with which we play the sound </param>
		public void PlayWorld(AudioClip clip, int key)
		{
			AudioManager.Instance.PlayWorldAudio(clip, transform.position, setting, key);
		}

		/// <summary>
		/// Play a random clip from the playlist in local space
		/// </summary>
		/// <param name="audioCollection"> The playlist with random audio clip to play </param>
		public void PlayRandomLocalAudio(AudioCollection audioCollection)
		{
			// Keyed by the collection, so a new random clip replaces the previous clip's entry
			// under that key.
			PlayLocal(audioCollection.RandomClip, audioCollection.GetInstanceID());
		}

		/// <summary>
		/// Play a random clip from the playlist in world space
		/// </summary>
		/// <param name="audioCollection"> The playlist with random audio clip to play </param>
		public void PlayRandomWorldAudio(AudioCollection audioCollection)
		{
			// Same collection key as the local variant, so the IfNotPlaying check sees both.
			PlayWorld(audioCollection.RandomClip, audioCollection.GetInstanceID());
		}

		/// <summary>
		/// Play a defined audio clip in 3D space if it is not already playing
		/// </summary>
		/// <param name="clip"> The clip to play </param>
		public void PlayWorldAudioIfNotPlaying(AudioClip clip)
		{
			// Get ID
			int id = clip.GetInstanceID();
			// Play
			if (!AudioManager.Instance.IsPlaying(id)) PlayWorld(clip, id);
		}

		/// <summary>
		/// Play a random audio clip from the playlist in 3D space but only if there is no other active sounds from the same playlist
		/// </summary>
		/// <param name="audioCollection"> The playlist with random audio clips </param>
		public void PlayRandomWorldAudioIfNotPlaying(AudioCollection audioCollection)
		{
			// Get ID
			int id = audioCollection.GetInstanceID();
			// Play
			if (!AudioManager.Instance.IsPlaying(id)) PlayRandomWorldAudio(audioCollection);
		}

		/// <summary>
		/// Plays the clip on this transform under its instance ID, fading it in from silence to the
		/// setting's volume over fadeTime.
		/// </summary>
		public void FadeToAudio(AudioClip audio)
		{
			// Get ID
			int id = audio.GetInstanceID();
			// Play the clip
			FadeAudio(audio, 0, setting.volume, AudioSpace.LOCAL, id);
		}

		/// <summary>
		/// Fade Out an audio clip
		/// </summary>
		/// <param name="audio"> The audio clip </param>
		public void FadeOutAudio(AudioClip audio)
		{
			// Fading to 0 makes the manager kill the audio by key when the fade finishes.
			FadeAudio(audio.GetInstanceID(), 0);
		}

		/// <summary>
		/// Reaches whichever clip from the collection is currently registered under the
		/// collection's key.
		/// </summary>
		public void FadeOutAudioCollection(AudioCollection audioCollection)
		{
			FadeAudio(audioCollection.GetInstanceID(), 0);
		}

		/// <summary>
		/// Animate the fade of the audio source, to and from
		/// </summary>
		/// <param name="key"> The key in the world that we wish to fade </param>
		/// <param name="volume"> The volume to fade to </param>
		public void FadeAudio(int key, float volume)
		{
			// Null when no alive audio has this key.
			AudioSource audio = AudioManager.Instance.GetAudioSource(key);

			// So fading a key that is not playing does nothing.
			if (audio != null) AudioManager.Instance.FadeAudio(audio, key, volume, fadeTime);
		}

		/// <summary>
		/// Animate the fade of the audio source, to and from
		/// </summary>
		/// <param name="clip"> The clip to play and fade </param>
		/// <param name="fromVolume"> The volume to start the fade from </param>
		/// <param name="toVolume"> The volume to fade to </param>
		/// <param name="space"> The space to play the clip in </param>
		/// <param name="key"> The key with which we play the sound </param>
		public void FadeAudio(AudioClip clip, float fromVolume, float toVolume, AudioSpace space, int key = 0)
		{
			// Applies the same default as the manager, so the fade uses the key the sound was
			// stored under.
			if (key == 0) key = clip.GetInstanceID();

			AudioSource audio;
			if (space == AudioSpace.WORLD) audio = AudioManager.Instance.PlayWorldAudio(clip, transform.position, setting, key);
			else audio = AudioManager.Instance.PlayLocalAudio(clip, transform, setting, key);

			// Overrides the volume ApplyFast just set, so the fade starts from fromVolume.
			audio.volume = fromVolume;

			// Reaching 0 here also kills the sound by key.
			AudioManager.Instance.FadeAudio(audio, key, toVolume, fadeTime);
		}
	}
}
