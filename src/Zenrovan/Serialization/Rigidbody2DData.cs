/*
 * Asset wrapper that holds a Rigidbody2DSerializer preset and forwards Apply to it for any
 * Rigidbody2D passed in.
 */
using UnityEngine;

namespace Zenrovan.Serialization {
	/// <summary>
	/// Data for Rigidbody 2D
	/// </summary>
	[CreateAssetMenu (menuName = "Scriptable Object/Data/Rigidbody2D Data")]
	public class Rigidbody2DData : ScriptableObject {
		[Tooltip ("Data to apply")]
		[SerializeField]
		private Rigidbody2DSerializer data;

		public void Apply (Rigidbody2D rigidbody) {
			data.Apply (rigidbody);
		}
	}
}
