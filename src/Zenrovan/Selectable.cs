/*
 * Exposes select and release action lists wired in the inspector, plus a Selected flag that
 * ToggleSelected flips and then uses to choose which list to run.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Zenrovan {
	/// <summary>
	/// Actions on a class that you may want to expose for other UI elements
	/// </summary>
	public class Selectable : BaseMonoBehaviour {
		[Tooltip ("Actions to invoke when the touch starts on this object")]
		[Header ("Selecting")]
		[SerializeField]
		public UnityEvent onSelectActions;

		[Tooltip ("Actions to invoke when the touch on this object ends")]
		[SerializeField]
		public UnityEvent onReleaseActions;

		public virtual bool Selected { get; protected set; }

		/// <summary>
		/// Called when the toggleable is released, invokes actions set to onReleaseActions
		/// </summary>
		public void OnRelease () {
			onReleaseActions.Invoke ();
		}

		/// <summary>
		/// Called when touched on the toggleable, invokes actions in onSelectActions
		/// </summary>
		public void OnSelect () {
			onSelectActions.Invoke ();
		}

		/// <summary>
		/// Toggles the selected state on and off, follows by calling On[Select|Release]
		/// </summary>
		public void ToggleSelected () {
			// The flag flips before the branch, so starting from false the first call runs
			// onSelectActions and the second runs onReleaseActions; calling OnSelect or OnRelease
			// directly leaves Selected unchanged.
			Selected = !Selected;

			if (Selected) {
				OnSelect ();
			} else {
				OnRelease ();
			}
		}
	}
}
