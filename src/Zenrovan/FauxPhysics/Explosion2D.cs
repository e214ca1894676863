/*
 * The 2D form of the sphere explosion: a circle query on the chosen layers finds colliders, and
 * each related Rigidbody2D gets an impulse pushing away from this position.
 */
using UnityEngine;

namespace Zenrovan.FauxPhysics{
	using System.Collections;
	public class Explosion2D : MonoBehaviour{
		[Tooltip("The layers to make the explosion hit")]
		[SerializeField]
		private LayerMask layermask;
		[Tooltip("The force of the explosion")]
		[SerializeField]
		private float force = 4;
		[Tooltip("The radius of the explosion")]
		[SerializeField]
		private float radius = 10;
		[Tooltip("The amount of upwards force to add for hollywood effect")]
		[SerializeField]
		private float upwardsModifier = 1;

		public void Explode(){
			StartCoroutine(CreateExplosion());
		}

		public IEnumerator CreateExplosion(){
			// Defers the query by one frame after Explode starts the coroutine.
			yield return null;
			// The circle test uses only the x and y of transform.position.
			Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, radius, (int)layermask);
			Rigidbody2D[] rBodies = cols.GetComponentInParents<Rigidbody2D>();
			for(int i = 0; i < rBodies.Length; i ++){
				rBodies[i].AddExplosionForce(force, transform.position, radius, upwardsModifier, ForceMode2D.Impulse);
			}
		}
	}
}
