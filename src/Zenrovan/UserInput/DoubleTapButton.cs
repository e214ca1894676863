/*
 * Sets a CrossPlatformInputManager button down when two presses on this element come closer
 * together than doubleTapTime, and sets it up on every release. tapTimer counts the time since the
 * last press and is reset on each one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

namespace Zenrovan.UserInput
{
	public class DoubleTapButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		[Tooltip( "The name of the input that we are triggering" )]
		[SerializeField]
		private string inputName;

		private float tapTimer;

		private bool pointerDown;

		[Tooltip( "The min time between taps to trigger a double tap" )]
		[SerializeField]
		private float doubleTapTime = 0.1f;

		private void Update()
		{
			tapTimer += Time.deltaTime;
		}

		public virtual void OnPointerDown( PointerEventData data )
		{
			// With 0.1, presses 0.08 s apart trigger and presses 0.12 s apart do not. tapTimer
			// starts at zero, so a first press within 0.1 s of updates starting also triggers.
			if ( tapTimer < doubleTapTime )
			{
				SetDownState();
			}

			tapTimer = 0f;
		}

		public virtual void OnPointerUp( PointerEventData data )
		{
			SetUpState();
		}

		public void SetDownState()
		{
			CrossPlatformInputManager.SetButtonDown( inputName );
		}

		public void SetUpState()
		{
			CrossPlatformInputManager.SetButtonUp( inputName );
		}

		public void SetAxisPositiveState()
		{
			CrossPlatformInputManager.SetAxisPositive( inputName );
		}

		public void SetAxisNeutralState()
		{
			CrossPlatformInputManager.SetAxisZero( inputName );
		}

		public void SetAxisNegativeState()
		{
			CrossPlatformInputManager.SetAxisNegative( inputName );
		}
	}
}
