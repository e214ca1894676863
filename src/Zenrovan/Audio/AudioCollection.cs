/*
 * Holds a set of clips that share one AudioSetting and plays a randomly picked clip through the
 * AudioManager singleton. Both positional methods spawn the sound at the transform's current world
 * position, and neither attaches it to the transform.
 */
using UnityEngine;

namespace Zenrovan.Audio
{
    /// <summary> Audio collections adds ability to randomly chose between a set of audios but apply the same settings </summary>
    [CreateAssetMenu(menuName = "Scriptable Object/Audio/Audio Collection")]
    public class AudioCollection : ScriptableObject
    {
        [SerializeField, Tooltip("The setting used to play these audios")]
        private AudioSetting setting;
        [Tooltip("The audios to play"), SerializeField]
        private AudioClip[] audios;

        /// <summary>
        /// The int overload of Random.Range excludes its upper bound, so three clips give an index
        /// of 0, 1 or 2. The array needs at least one clip.
        /// </summary>
        public AudioClip RandomClip => audios[Random.Range(0, audios.Length)];

        public void PlayRandomClip()
        {
            AudioManager.Instance.PlayWorldAudio(RandomClip, Vector3.zero, setting);
        }

        public void PlayRandomWorldClip(Transform position)
        {
            AudioManager.Instance.PlayWorldAudio(RandomClip, position.position, setting);
        }

        public void PlayRandomLocalClip(Transform transform)
        {
            AudioManager.Instance.PlayWorldAudio(RandomClip, transform.position, setting);
        }

        /// <summary>
        /// A linear scan using Unity object equality, so a null clip matches a null entry.
        /// </summary>
        public bool Contains(AudioClip clip)
        {
            for (int i = 0; i < audios.Length; i++)
            {
                if (audios[i] == clip)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
