/*
 * Stopwatch that starts again immediately whenever it is stopped, so its timer keeps cycling.
 */
using UnityEngine;

namespace Zenrovan.Timing {
	/// <summary>
	/// A stopwatch that will continuously loop itself
	/// </summary>
	public class LoopingStopwatch : Stopwatch {
		[Tooltip ("The random range that should be applied to the timer, will be additive only")]
		[SerializeField]
		private float randomRange;

		public override void StopTimer () {
			base.StopTimer ();
			StartTimer ();
		}
	}
}
