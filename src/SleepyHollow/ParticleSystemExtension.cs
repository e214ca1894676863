/*
 * Sets the start color of the particle system on this object to colors[index]. The system is
 * cached in Awake, so Awake must run before ChangeColor.
 */
using UnityEngine;

namespace SleepyHollow
{
    public class ParticleSystemExtension : MonoBehaviour
    {
        public Color[] colors;

        private ParticleSystem _particleSystem;

        public void Awake()
        {
            _particleSystem = GetComponent<ParticleSystem>();
        }

        public void ChangeColor(int index)
        {
            var main = _particleSystem.main;
            main.startColor = colors[index];
        }
    }
}
