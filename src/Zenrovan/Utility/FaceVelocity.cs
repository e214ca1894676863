/*
 * On each elected update, turns the object to look along its rigidbody's current velocity.
 */
using UnityEngine;

namespace Zenrovan.Utility
{
	/// <summary>
	/// Faces an object in the current direction it is traveling.
	/// </summary>
	public class FaceVelocity : UpdatingBehaviour
	{
        [Tooltip("The rigidbody component")]
        [SerializeField]
		private Rigidbody rBody;

		[Tooltip("The multipler for the direction")]
		[SerializeField]
		private float multiplier = 1f;

		/// <summary>
		/// Backing function to update the game object.
		/// </summary>
		public override void ElectedUpdate ()
		{
			// Because the velocity is normalized, only the sign of multiplier matters; a negative
			// value turns the object to face opposite its motion.
			Vector3 velocity = rBody.velocity.normalized;
			transform.LookAt(transform.position + (velocity * multiplier));
		}
	}
}
