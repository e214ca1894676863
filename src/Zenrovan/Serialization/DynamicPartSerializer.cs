/*
 * Extends the transform snapshot with an entity key, so a saved part records its local pose, its
 * parent path under the given root, and the ID of its PrefabConnection.
 */
using UnityEngine;

namespace Zenrovan.Serialization {
	/// <summary>
	/// A serializer class for transforms that contain movable parts
	/// </summary>
	[System.Serializable]
	public class DynamicPartSerializer : TransformSerializer {
		/// <summary>
		/// The integer that will link this part to an entity
		/// </summary>
		public int entityKey;

		/// <summary>
		/// Default constructor, takes entity, transform, and root transform
		/// </summary>
		public DynamicPartSerializer (PrefabConnection entity, Transform transform, Transform root) : base (transform, root) {
			entityKey = entity.ID;
		}
	}
}
