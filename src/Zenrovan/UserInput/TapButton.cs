/*
 * A Button that forwards a click only when it follows the pointer down within 0.15 seconds, so a
 * long press does not click. PointerDown and PointerClick take BaseEventData and ignore anything
 * that is not a pointer event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zenrovan.UserInput
{
	public class TapButton : Button
	{
		private const float TAP_TIME = 0.15f;

		private float downTime;

		public void PointerDown( BaseEventData eventData )
		{
			if ( eventData is PointerEventData )
			{
				OnPointerDown( ( PointerEventData )eventData );
			}
		}

		public void PointerClick( BaseEventData eventData )
		{
			if ( eventData is PointerEventData )
			{
				OnPointerClick( ( PointerEventData )eventData );
			}
		}

		public override void OnPointerDown( PointerEventData eventData )
		{
			base.OnPointerDown( eventData );

			downTime = Time.time;
		}

		public override void OnPointerClick( PointerEventData eventData )
		{
			// Down at 2.00 s and click at 2.10 s gives 0.10, so the click goes through; a click at
			// 2.20 s is dropped.
			if ( Time.time - downTime < TAP_TIME )
			{
				base.OnPointerClick( eventData );
			}
		}
	}
}
