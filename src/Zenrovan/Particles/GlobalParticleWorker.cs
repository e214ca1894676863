/*
 * Emits bursts of particles into a particle system that GlobalParticleSystem has registered under
 * the same key, so many objects can share one system. Start looks the system up and caches its
 * shape module, shape type and transform. Each Emit can then resize the shape to this object's
 * scale and turn the system to this object's rotation before emitting. Those changes are made on
 * the shared system, so other workers with the same key see them. Emit relies on Start having
 * found a system.
 */
using UnityEngine;

namespace Zenrovan.Particles 
{
	// Object that can send a message to a global particle system to play an effect
	public class GlobalParticleWorker : MonoBehaviour 
	{
		[Tooltip("The key used to access this particles system")]
		[SerializeField]
		private Key key;
		private Transform systemTransform;

		public ParticleSystem System 
		{
			get;
			private set;
		}

		[Tooltip("The minimum amount of particles to emit")]
		[SerializeField]
		private int minEmission = 5;

		[Tooltip("The maximum amount of particles to emit")]
		[SerializeField]
		private int maxEmission = 10;

		[SerializeField]
		[Tooltip("If we should apply our scale to the system")]
		private bool applyScale;

		[SerializeField]
		[Tooltip("If we should apply our rotation to the system")]
		private bool applyRotation;

		[SerializeField]
		[Tooltip("If we should apply a custom velocity to the particles")]
		private bool applyVelocity;

		[DisplayIf("applyVelocity", true)]
		[SerializeField]
		[Tooltip("The velocity to set for the particles")]
		private Vector3 velocity;


		/// <summary>
		/// One EmitParams is reused for every burst. Velocity is set once in Start, and only the
		/// position changes on each Emit.
		/// </summary>
		private ParticleSystem.EmitParams emission = new ParticleSystem.EmitParams();
		private ParticleSystem.ShapeModule shape;
		private ParticleSystemShapeType shapeType;

		// Get the system from the main class
		private void Start() 
		{
			System = GlobalParticleSystem.GetSystem(key);

			if(System == null) 
			{
				Debug.LogError("Could not find global particle system with key " + key.name);
				return;
			}
				
			shape = System.shape;
			shapeType = shape.shapeType;
			systemTransform = System.transform;

			if (applyVelocity) 
			{
				emission.velocity = velocity;
			}

			// The given position becomes the origin that the shape's sampled point is added to,
			// rather than an exact spawn point.
			emission.applyShapeToPosition = true;
		}

		public void Emit() 
		{
			Emit(transform.position);
		}

		// Emit some particles into the global system
		public void Emit(Vector3 position) 
		{
			if(applyScale) 
			{
				AlterShape();
			}

			if (applyRotation) 
			{
				systemTransform.rotation = transform.rotation;
			}
			// The int overload of Random.Range excludes the maximum, so the defaults 5 and 10 give
			// 5 to 9 particles.
			int emit = Random.Range(minEmission, maxEmission);
			emission.position = position;

			System.Emit(emission, emit);
		}

		// Change how the shape is emitted based on our scale
		private void AlterShape() 
		{
			if (!applyScale) 
			{
				return;
			}
			switch(shapeType) 
			{
			case ParticleSystemShapeType.Sphere:
			case ParticleSystemShapeType.SphereShell:
			case ParticleSystemShapeType.Circle: 
			case ParticleSystemShapeType.CircleEdge:
				// The radius is the length of the scale vector, so a scale of (1,1,1) gives a
				// radius of about 1.73.
				shape.radius = transform.localScale.magnitude;
				break;

			case ParticleSystemShapeType.Box:
			case ParticleSystemShapeType.BoxShell:
			case ParticleSystemShapeType.BoxEdge:
				shape.box = transform.localScale;
				break;

			// Other shape types keep their size and log this warning on every Emit while
			// applyScale is on.
			default:
				Debug.LogWarning("Cant scale particle system " + System.name + " as we do not support shapes of type " + shape.shapeType);
				break;
			}
		}
	}
}
