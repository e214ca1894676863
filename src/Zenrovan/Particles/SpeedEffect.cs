/*
 * Sets a particle system's start speed each frame from the speed of a RigidbodyExtension. The
 * speed is mapped linearly from [minSpeed, maxSpeed] onto [minParticleSpeed, maxParticleSpeed] and
 * then clamped. The system can also be turned to face the body's velocity. With autoTargetPlayer,
 * the body comes from the object tagged Player.
 */
using Zenrovan.Networking;
using UnityEngine;

namespace Zenrovan.Particles 
{
	// Change the speed of a particle system based on objects speed
	[RequireComponent(typeof(ParticleSystem))]
	public class SpeedEffect : MonoBehaviour
	{
		[Tooltip("The object that we are monitoring the speed of")]
		[SerializeField]
		private RigidbodyExtension rigidbodyExtension;

		[SerializeField]
		[Tooltip("The minimum particle speed at the minimum speed")]
		private float minParticleSpeed;

		[SerializeField]
		[Tooltip("The max particle speed at the max speed")]
		private float maxParticleSpeed = 1f;

		[SerializeField]
		[Tooltip("The minimum speed to apply min alpha")]
		private float minSpeed;

		[SerializeField]
		[Tooltip("The max speed to apply max alpha")]
		private float maxSpeed;

		[SerializeField]
		[Tooltip("If we should automatically monitor the player")]
		private bool autoTargetPlayer;
		
		[Tooltip("If the direction of the system should match the velocity of the object")]
		[SerializeField]
		private bool matchDirectionWithVelocity;

		[Tooltip("The offset of the rotation compared to the velocity")]
		[SerializeField]
		private Vector3 rotationOffset;

		private ParticleSystem pSystem;
		private float particleSpeedRange;
		private float speedRange;

		private void Awake() 
		{
			pSystem = GetComponent<ParticleSystem>();

			if (autoTargetPlayer) 
			{
				rigidbodyExtension = GameObject.FindWithTag("Player").GetComponent<RigidbodyExtension>();
			}

			// Setup range values
			particleSpeedRange = maxParticleSpeed - minParticleSpeed;
			// Both ranges are computed once here, so changing the limits at runtime has no effect.
			speedRange = maxSpeed - minSpeed;
		}

		// Use speed to update particle system
		private void Update() 
		{
			float speed = 0f;

			speed = rigidbodyExtension.Speed;

			// Get range from 0 to 1
			float r = (speed - minSpeed) / speedRange;
			// With speeds 0 to 10 and particle speeds 0 to 1, a speed of 5 gives 0.5. A speed of
			// 20 gives 2, which the clamp lowers to 1.
			r *= particleSpeedRange;

			// Get particle speed
			float particleSpeed = r + minParticleSpeed;

			// Clamp speed
			particleSpeed = Mathf.Clamp(particleSpeed, minParticleSpeed, maxParticleSpeed);

			// The main module is a struct whose setters write through to the system, so assigning
			// startSpeed on this copy takes effect.
			var main = pSystem.main;
			main.startSpeed = particleSpeed;

			// A zero velocity is skipped, so the last facing is kept while the body is at rest.
			if (matchDirectionWithVelocity && rigidbodyExtension.RigidBody.velocity != Vector3.zero)
			{
				transform.rotation = Quaternion.LookRotation(rigidbodyExtension.RigidBody.velocity.normalized) * Quaternion.Euler(rotationOffset);
			}
		}
	}
}
