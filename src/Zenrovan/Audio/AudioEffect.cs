/*
 * Base asset for effects that adjust an AudioSource when an AudioSetting's Apply runs.
 */
using UnityEngine;

namespace Zenrovan.Audio
{
    /// <summary> Audio effect that can implementing IAudioEffect to expand the capabilities of AudioSettings </summary>
    public abstract class AudioEffect : ScriptableObject
    {
        public abstract void Apply(AudioSource audio);
    }
}
