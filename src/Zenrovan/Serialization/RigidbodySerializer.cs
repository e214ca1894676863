/*
 * Snapshot of Rigidbody settings; Apply writes every field including the motion values, while
 * ApplyLight writes only the drag, gravity, kinematic, rotation and constraint settings.
 */
using UnityEngine;

namespace Zenrovan.Serialization {
	/// <summary>
	/// Serializer for Rigidbody
	/// </summary>
	[System.Serializable]
	public class RigidbodySerializer : ComponentSerializer {
		public float drag;
		public float angularDrag;
		public bool useGravity;
		public bool isKinematic;
		public bool freezeRotation;
		public RigidbodyConstraints constraints;

		/// <summary>
		/// Velocity is a single speed; Apply turns it into a vector along world forward, so 3
		/// becomes (0, 0, 3).
		/// </summary>
		public float velocity;
		public Float3 angularVelocity;

		/// <summary>
		/// Reads the values from the rigidbody, its velocity as its speed
		/// </summary>
		public RigidbodySerializer (Rigidbody rigidbody) {
			drag = rigidbody.drag;
			angularDrag = rigidbody.angularDrag;
			useGravity = rigidbody.useGravity;
			isKinematic = rigidbody.isKinematic;
			freezeRotation = rigidbody.freezeRotation;
			constraints = rigidbody.constraints;
			velocity = rigidbody.velocity.magnitude;
			angularVelocity = new Float3 (rigidbody.angularVelocity);
		}

		public override void Apply<T> (T obj) {
			if (obj.TryCast (out Rigidbody rigidbody)) {
				rigidbody.drag = drag;
				rigidbody.angularDrag = angularDrag;
				rigidbody.useGravity = useGravity;
				rigidbody.isKinematic = isKinematic;
				rigidbody.freezeRotation = freezeRotation;
				rigidbody.constraints = constraints;

				rigidbody.velocity = Vector3.forward * velocity;
				rigidbody.angularVelocity = angularVelocity.ToVector3 ();
			}
		}

		/// <summary>
		/// Takes the Rigidbody directly rather than through the generic cast, and leaves velocity
		/// and angular velocity as they are.
		/// </summary>
		public void ApplyLight (Rigidbody rigidbody) {
			rigidbody.drag = drag;
			rigidbody.angularDrag = angularDrag;
			rigidbody.useGravity = useGravity;
			rigidbody.isKinematic = isKinematic;
			rigidbody.freezeRotation = freezeRotation;
			rigidbody.constraints = constraints;
		}
	}
}
