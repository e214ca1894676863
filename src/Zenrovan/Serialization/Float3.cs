/*
 * Three floats that hold a Vector3 in a form every serializer can write.
 */
using System;
using UnityEngine;

namespace Zenrovan.Serialization {
	/// <summary>
	/// A serializable Vector3
	/// </summary>
	[Serializable]
	public struct Float3 {
		public float x;
		public float y;
		public float z;

		public Float3 (Vector3 vector) {
			x = vector.x;
			y = vector.y;
			z = vector.z;
		}

		public Vector3 ToVector3 () {
			return new Vector3 (x, y, z);
		}
	}
}
