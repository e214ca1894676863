/*
 * Keeps a UI display in step with a Score asset: it subscribes to the score's change event on
 * Awake, unsubscribes on destroy, and shows the score's float value on each change.
 */
using Zenrovan.UI;
using UnityEngine;

namespace Zenrovan.Scoring {
	public class ScoreDisplay : UIDisplay {
		[Tooltip ("The score data that we are displaying data for")]
		[SerializeField]
		protected Score score;

		protected override void Awake () {
			base.Awake ();

			score.OnScoreChanged += UpdateScore;
		}

		protected virtual void OnDestroy () {
			score.OnScoreChanged -= UpdateScore;
		}

		/// <summary>
		/// Updates the display to the current value of the score
		/// </summary>
		protected virtual void UpdateScore () {
			SetDisplayText (score.FloatValue);
		}
	}
}
