/*
 * Audio effect that, when an AudioSetting applies it, sets volume and start position from the two
 * configured vector ranges.
 */
using UnityEngine;

namespace Zenrovan.Audio
{
    /// <summary> Randomize several aspects of the audio settings for added variation </summary>
    [CreateAssetMenu(menuName = "Scriptable Object/Audio/Randomize Effect")]
    public class RandomizeAudio : AudioEffect
    {
        /// <summary>
        /// The start position is a fraction of clip length, so a value of 0.25 on an 8 s clip
        /// starts at 2 s.
        /// </summary>
        [SerializeField, RangedVector(0, 1)]
        private Vector2 startPositionRange = Vector2.zero;
        [SerializeField, RangedVector(0, 1)]
        public Vector2 volumeRange = Vector2.one;

        /// <summary>
        /// When applied without a clip, as on a new pool prefab, only the volume changes.
        /// </summary>
        public override void Apply(AudioSource audio)
        {
            // Set random volume
            audio.volume = volumeRange.Range();
            // Set random start time
            if (audio.clip != null) audio.time = startPositionRange.Range() * audio.clip.length;
        }
    }
}
