/*
 * Holds one sorting layer ID set in the inspector and assigns it to a mesh renderer.
 */
using UnityEngine;

namespace Zenrovan {
	/// <summary>
	/// Sorting layer mask
	/// </summary>
	[System.Serializable]
	public struct SortingSetLayer {
		[SerializeField]
		private int id;

		public void Set (MeshRenderer renderer) {
			renderer.sortingLayerID = id;
		}
	}
}
