/*
 * Invokes onEvent for the selected pointer events on this element, but only when every filter's
 * Check passes. After an event fires, enter and exit events are ignored until the next pointer up.
 * Down and up events are never held back this way.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityStandardAssets.CrossPlatformInput;

namespace Zenrovan.UserInput
{
	public class PointerEventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
	{
		[ Tooltip( "If we should check the pointer enter event" ) ]
		[ SerializeField ]
		private bool checkPointerEnter;

		[ SerializeField ]
		[ Tooltip( "If we should check the pointer exit event" ) ]
		private bool checkPointerExit;

		[ Tooltip( "If we should check the pointer exit event" ) ]
		[ SerializeField ]
		private bool checkPointerDown;

		[ Tooltip( "If we should check the pointer up event" ) ]
		[ SerializeField ]
		private bool checkPointerUp;

		[ Tooltip( "Filters used for blocking the event" ) ]
		[ SerializeField ]
		private PointerFilter[] filters;

		[ Tooltip( "When the filter allows the event to occur" ) ]
		[ SerializeField ]
		public UnityEvent onEvent;

		/// <summary>
		/// Reset by every pointer up and cleared whenever onEvent fires.
		/// </summary>
		private bool hasReleased = true;

		/// <summary>
		/// The first failing filter ends the check; an empty filter array lets every event through.
		/// </summary>
		public void CheckFilters()
		{
			for ( int i = 0; i < filters.Length; i++ )
			{
				if ( !filters[ i ].Check( this.gameObject ) )
				{
					return;
				}
			}

			onEvent.Invoke();
			hasReleased = false;
		}

		public void OnPointerEnter( PointerEventData eventData )
		{
			if ( ( checkPointerEnter )
				&& ( hasReleased ) )
			{
				CheckFilters();
			}
		}

		public void OnPointerExit( PointerEventData eventData )
		{
			if ( ( checkPointerExit )
				&& ( hasReleased ) )
			{
				CheckFilters();
			}
		}

		public void OnPointerDown( PointerEventData eventData )
		{
			if ( checkPointerDown )
			{
				CheckFilters();
			}
		}

		public void OnPointerUp( PointerEventData eventData )
		{
			if ( checkPointerUp )
			{
				CheckFilters();
			}

			// Set after the up check, so an up that fires onEvent still ends with hasReleased
			// true.
			hasReleased = true;
		}
	}
}
