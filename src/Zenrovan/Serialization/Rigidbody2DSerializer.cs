/*
 * Snapshot of a Rigidbody2D: its body type, physics settings and motion, written back with Apply.
 */
using UnityEngine;

namespace Zenrovan.Serialization {
	/// <summary>
	/// Serializer for Rigidbody2D
	/// </summary>
	[System.Serializable]
	public class Rigidbody2DSerializer : ComponentSerializer {
		public RigidbodyType2D bodyType;
		public bool simulated;
		public float mass;
		public float drag;
		public float angularDrag;
		public float gravityScale;
		public RigidbodyConstraints2D constraints;
		public Float3 velocity;
		public float angularVelocity;

		/// <summary>
		/// Reads the values from the rigidbody
		/// </summary>
		public Rigidbody2DSerializer (Rigidbody2D rigidbody) {
			bodyType = rigidbody.bodyType;
			simulated = rigidbody.simulated;
			mass = rigidbody.mass;
			drag = rigidbody.drag;
			angularDrag = rigidbody.angularDrag;
			gravityScale = rigidbody.gravityScale;
			constraints = rigidbody.constraints;
			velocity = new Float3 (rigidbody.velocity);
			angularVelocity = rigidbody.angularVelocity;
		}

		public override void Apply<T> (T obj) {
			if (obj.TryCast (out Rigidbody2D rigidbody)) {
				rigidbody.bodyType = bodyType;
				rigidbody.simulated = simulated;
				rigidbody.mass = mass;
				rigidbody.drag = drag;
				rigidbody.angularDrag = angularDrag;
				rigidbody.gravityScale = gravityScale;
				rigidbody.constraints = constraints;
				rigidbody.velocity = velocity.ToVector3 ();
				rigidbody.angularVelocity = angularVelocity;
			}
		}
	}
}
