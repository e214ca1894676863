using UnityEngine;

namespace Zenrovan.Particles 
{
	[RequireComponent(typeof(ParticleSystem))]
	// Extension class for basic particle systems
	// Can destroy itself if no particles remain
	public class ParticleSystemExtension : FastBehaviour 
	{
		[SerializeField]
		[Tooltip("If the particle system should destroy itself when empty")]
		private bool destroyWhenEmpty = true;

		[DisplayIf("destroyWhenEmpty", true)]
		[SerializeField]
		[Tooltip("Delay for destroying the system")]
		private float destroyDelay = 2f;

		public ParticleSystem System 
		{ 
			get;
			private set;
		}

		protected virtual void Awake() 
		{
			System = GetComponent<ParticleSystem>();
		}

		protected override void NewUpdate() 
		{
			UpdateParticles();
		}

		protected override void IntervalUpdate() 
		{
			CheckStatus();
		}

		// Properly adjust emission rate so that is changes over time, not instatly
		public void LerpEmissionRate(float rate) 
		{
			System.SetEmissionRate(Mathf.Lerp(System.emission.rateOverTime.constantMax, rate, Time.deltaTime));
		}
			
		private void UpdateParticles() 
		{
			
		}

		// Check if we can remove the system
		private void CheckStatus() 
		{
			if (destroyWhenEmpty && System.particleCount == 0) 
			{
				Destroy(this);
				Destroy(gameObject, destroyDelay);
			}
		}
	}
}
