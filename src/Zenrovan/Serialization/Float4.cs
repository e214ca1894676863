/*
 * Four floats that hold a Quaternion in a form every serializer can write.
 */
using System;
using UnityEngine;

namespace Zenrovan.Serialization {
	/// <summary>
	/// A serializable Quaternion
	/// </summary>
	[Serializable]
	public struct Float4 {
		public float x;
		public float y;
		public float z;
		public float w;

		public Float4 (Quaternion quaternion) {
			x = quaternion.x;
			y = quaternion.y;
			z = quaternion.z;
			w = quaternion.w;
		}

		public Quaternion ToQuaternion () {
			return new Quaternion (x, y, z, w);
		}
	}
}
