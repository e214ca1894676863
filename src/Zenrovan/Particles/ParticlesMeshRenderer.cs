/*
 * Hides the particle system's own renderer and instead draws a chosen mesh at each live particle
 * every frame, using that particle's position, 3D rotation and 3D start size. Each particle's
 * lifetime is counted down here in a parallel ParticleReference array rather than by the system.
 * Emit claims the first slot whose lifetime has run out and emits one particle. Update treats
 * entry i of the particle buffer and entry i of particleReferences as the same particle.
 */
using UnityEngine;

namespace Zenrovan.Particles
{
	[RequireComponent(typeof(ParticleSystem))]
	public class ParticlesMeshRenderer : MonoBehaviour
	{
		private ParticleSystem system;
		private int layer;
		private float lifetime;
		private Material material;
		private ParticleSystem.Particle[] particles;
		private ParticleSystem.MainModule main;
		private ParticleReference[] particleReferences;

		private void Awake()
		{
			system = GetComponent<ParticleSystem>();

			var particleRenderer = system.GetComponent<ParticleSystemRenderer>();

			material = particleRenderer.material;
			particleRenderer.enabled = false;

			main = system.main;
			lifetime = main.startLifetime.constant;
			// The configured lifetime is kept for the countdown, and the system's own lifetime
			// becomes 100 seconds. Removal is then driven by Update.
			main.startLifetime = 100f;
			// Both buffers are sized once from maxParticles, so a later change to maxParticles is
			// not picked up.
			particles = new ParticleSystem.Particle[main.maxParticles];
			particleReferences = new ParticleReference[main.maxParticles];

			layer = gameObject.layer;
		}

		public struct ParticleReference
		{
			public Mesh mesh;
			public float lifetime;

			public ParticleReference(Mesh mesh, float lifetime)
			{
				this.mesh = mesh;
				this.lifetime = lifetime;
			}
		}


		private void Update()
		{
			bool removedParticles = false;
			int particlesNumber = system.GetParticles(particles);

			for (int i = 0; i < particlesNumber; ++i)
			{
				// An expired entry is swapped with the last live one, both arrays together, and
				// the count shrinks. Then i steps back to check the swapped-in entry. For example,
				// with a count of 3 and index 0 expired, the count becomes 2, entries 0 and 2
				// swap, and index 0 is checked again.
				if (particleReferences[i].lifetime <= 0f)
				{
					--particlesNumber;
					if (particlesNumber != 0)
					{
						particles.Swap(i, particlesNumber);
						particleReferences.Swap(i, particlesNumber);
					}

					removedParticles = true;
					--i;
				}
				else
				{
					particleReferences[i].lifetime -= Time.deltaTime;
					var trs = Matrix4x4.TRS(particles[i].position, Quaternion.Euler(particles[i].rotation3D), particles[i].startSize3D);
					Graphics.DrawMesh(particleReferences[i].mesh, trs, material, layer);
				}
			}

			if (removedParticles)
			{
				// Writing back only the first particlesNumber entries drops the expired particles
				// that were moved to the tail.
				system.SetParticles(particles, particlesNumber);
			}
		}

		ParticleSystem.EmitParams emission = new ParticleSystem.EmitParams();

		public void Emit(Vector3 position, Quaternion rotation, Mesh mesh)
		{
			// If no slot has run out, the loop ends and nothing is emitted.
			for (int i = 0; i < particleReferences.Length; ++i)
			{
				if (particleReferences[i].lifetime <= 0f)
				{
					emission.position = position;
					emission.rotation3D = rotation.eulerAngles;
					particleReferences[i] = new ParticleReference(mesh, lifetime);
					system.Emit(emission, 1);
					break;
				}
			}
		}

		public void Emit(Vector3[] positions, Quaternion[] rotations, Mesh[] meshes)
		{
			if (positions.Length != rotations.Length && rotations.Length != meshes.Length)
			{
				throw new System.Exception("Positions, rotations, and meshes lengths need to be equal");
			}

			for (int i = 0; i < meshes.Length; ++i)
			{
				Emit(positions[i], rotations[i], meshes[i]);
			}
		}

		public void Remove(int index)
		{
			particleReferences[index].lifetime = 0f;
		}
	}
}
