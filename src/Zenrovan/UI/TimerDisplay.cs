/*
 * Each frame, shows the value of an ITimer, held in a serialized Object field and resolved with
 * Validate, through the UIDisplay formatting.
 */
using UnityEngine;

namespace Zenrovan.UI
{
	public class TimerDisplay : UIDisplay
	{
		[ SerializeField ]
		[ Tooltip( "The timer that we are displaying information for" ) ]
		private Object timer;

		private Timing.ITimer Timer { get; set; }

		private void Start()
		{
			Timer = timer.Validate< Timing.ITimer >();
		}

		private void OnValidate()
		{
			if ( timer != null )
			{
				// In the editor, a reference for which Validate returns null is cleared from the
				// field.
				Timer = timer.Validate< Timing.ITimer >();

				if ( Timer == null )
				{
					timer = null;
				}
			}
		}

		private void Update()
		{
			SetDisplayText( Timer.Value );
		}
	}
}
