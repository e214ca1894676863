/*
 * Asset preset for 3D rigidbodies; Apply writes the stored physics settings and, only when
 * applyDynamics is set, the stored velocity values too.
 */
using UnityEngine;

namespace Zenrovan.Serialization {
	/// <summary>
	/// A rigidbody preset to be applied to rigidbody for predefined physics
	/// </summary>
	[CreateAssetMenu (menuName = "Scriptable Object/Data/Rigidbody Data")]
	public class RigidbodyData : ScriptableObject {
		[SerializeField]
		[Tooltip ("If we should apply the dynamic variables (velocity etc.)")]
		private bool applyDynamics;

		[SerializeField]
		[Tooltip ("Data to apply")]
		public RigidbodySerializer data;

		public void Apply (Rigidbody rigidbody) {
			// False routes through ApplyLight, which leaves the body's current velocity and
			// angular velocity untouched.
			if (applyDynamics) {
				data.Apply (rigidbody);
			} else {
				data.ApplyLight (rigidbody);
			}
		}
	}
}
