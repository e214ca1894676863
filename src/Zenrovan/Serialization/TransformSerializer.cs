/*
 * Records a transform's local position, rotation, scale and parent path, then writes the pose back
 * with Apply and re-attaches the transform under a root with SetParent.
 */
using System;
using UnityEngine;

namespace Zenrovan.Serialization {
	/// <summary>
	/// A serializer class for transforms
	/// </summary>
	[Serializable]
	public class TransformSerializer : ComponentSerializer {
		public Float3 positon;
		public Float3 scale;
		public Float4 rotation;

		public string parent;

		private const string CLONE = "(Clone)";

		/// <summary>
		/// Default constructor reads default data from the transform
		/// </summary>
		/// <param name="transform">Transform.</param>
		/// <param name="root">The root of the transform</param>
		public TransformSerializer (Transform transform, Transform root = null) {
			positon = new Float3 (transform.localPosition);
			rotation = new Float4 (transform.localRotation);
			scale = new Float3 (transform.localScale);

			// With no root given, the path runs from the hierarchy's top transform; a transform
			// without a parent keeps parent null.
			if (root == null) {
				root = transform.root;
			}

			if (transform.parent != null) {
				parent = transform.parent.GetPath (root);
			}
		}

		public override void Apply<T> (T obj) {
			if (obj.TryCast (out Transform transform)) {
				transform.localPosition = positon.ToVector3 ();
				transform.localRotation = rotation.ToQuaternion ();
				transform.localScale = scale.ToVector3 ();
			}
		}

		/// <summary>
		/// Sets the parent of the transform provided
		/// </summary>
		/// <param name="transform">The child</param>
		/// <param name="root">The root of the transform</param>
		public void SetParent (Transform transform, Transform root) {
			Transform parent = root.Find (this.parent);

			if (!parent) {
				// Instantiated copies get Unity's "(Clone)" name suffix, so the lookup is retried
				// with it appended; failing both, the root becomes the parent.
				parent = root.Find (this.parent + CLONE);
			}

			if (!parent) {
				parent = root;
			}

			// This overload keeps the world pose and changes the local values, so call Apply
			// afterwards to restore the stored ones.
			transform.SetParent (parent);
		}
	}
}
