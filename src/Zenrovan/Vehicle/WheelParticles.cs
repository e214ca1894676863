/*
 * Drives the required ParticleSystemExtension from wheel spin: each Spin call feeds the amount to
 * both the emission rate and the particle start lifetime.
 */
using UnityEngine;
using Zenrovan.Particles;

namespace Zenrovan.Vehicle
{
    [RequireComponent(typeof(ParticleSystemExtension))]
    public class WheelParticles : WheelEffects
    {
        private ParticleSystemExtension particles;

        protected override void Awake()
        {
            base.Awake();

            particles = GetComponent<ParticleSystemExtension>();
        }

        protected override void Spin (float amount)
        {
            particles.LerpEmissionRate(amount);

            // The same amount is also used as the lifetime in seconds, so zero spin gives zero
            // lifetime as well.
            var main = particles.System.main;
            main.startLifetime = amount;
        }
    }
}
