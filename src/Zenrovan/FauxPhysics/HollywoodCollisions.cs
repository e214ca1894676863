/*
 * Exaggerates hard impacts. When a collision on the masked layers has a large enough impulse, the
 * body gets an extra explosion force near the contact and a random spin. The settings are held in
 * a serializable HollywoodCollision.
 */
using System;
using UnityEngine;

namespace Zenrovan.FauxPhysics{
	[RequireComponent(typeof(Rigidbody))]
	public class HollywoodCollisions : MonoBehaviour{
		[Tooltip("The layers that we will trigger events when colliding with")]
		[SerializeField]
		private LayerMask layerMask;
		[Tooltip("The hollywood collsiion to occur")]
		[SerializeField]
		private HollywoodCollision hollywoodCollision;

		private Rigidbody rBody;

		private void Awake(){
			rBody = GetComponent<Rigidbody>();
		}

		private void OnCollisionEnter(Collision collision){
			if(layerMask.ContainsLayer(collision.gameObject.layer)){
				// The threshold is compared to the squared impulse, so a threshold of 10 triggers
				// above an impulse magnitude of about 3.16.
				if(collision.impulse.sqrMagnitude > hollywoodCollision.forceThreshold){
					rBody.AddExplosionForce(hollywoodCollision.explosionForce, collision.contacts[0].point + hollywoodCollision.forceOffset, hollywoodCollision.explosionRadius);
					// Each random component is 0 to 1, so the spin always points into the positive
					// local axes, with a size up to explosiveTorque times about 1.73.
					rBody.AddRelativeTorque(new Vector3(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value) * hollywoodCollision.explosiveTorque);
				}
			}
		}
	}

	[Serializable]
	public class HollywoodCollision{
		[Tooltip("The offset of the force to apply")]
		[SerializeField]
		public Vector3 forceOffset;
		[Tooltip("The amount of extra force to add")]
		[SerializeField]
		public float explosionForce = 100;
		[Tooltip("The radius of the extra force")]
		[SerializeField]
		public float explosionRadius = 1;
		[Tooltip("The torque that should be added")]
		[SerializeField]
		public float explosiveTorque = 10;
		[Tooltip("The magnitude required to trigger a collision")]
		[SerializeField]
		public float forceThreshold = 10;
	}
}
