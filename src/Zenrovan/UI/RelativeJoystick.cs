/*
 * Turns a drag on this UI element into two virtual input axes, measured from where the press began
 * rather than from a fixed centre. OnEnable either registers new axes with
 * CrossPlatformInputManager or takes over axes already registered under the same names, and
 * OnDisable removes only the ones it registered itself. Each drag sets both axes from the offset
 * to the press point, scaled and clamped to -1..1, and releasing, leaving or cancelling sets both
 * back to zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

namespace Zenrovan.UI
{
	public class RelativeJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, ICancelHandler, IDragHandler
	{
		[Tooltip("Sensitivity of the controls")]
		[SerializeField]
		private float sensitivity = 1.0f;

		[Tooltip("Key for the horizontal axis")]
		[SerializeField]
		private string horizontalAxis = "Horizontal";

		[Tooltip("Key for the vertical axis")]
		[SerializeField]
		private string verticalAxis = "Vertical";

		/// <summary>
		/// Screen position of the current press; every drag is measured against it, so each new
		/// press re-centres the stick.
		/// </summary>
		private Vector2 measurePosition;
		private CrossPlatformInputManager.VirtualAxis horizontalInput;
		private CrossPlatformInputManager.VirtualAxis verticalInput;
		/// <summary>
		/// True when the axis already existed at enable time; OnDisable reads these so it never
		/// removes an axis that another component registered.
		/// </summary>
		private bool sharedHorizontal, sharedVertical;

		private void OnEnable()
		{
			// In the shared branch below, this new axis is replaced by the existing one, so
			// updates go to that axis instead.
			horizontalInput = new CrossPlatformInputManager.VirtualAxis(horizontalAxis);
			sharedHorizontal = CrossPlatformInputManager.AxisExists(horizontalAxis);

			// Only register it if an axis of the same name doesn't already exist; else drive that one.
			if (!sharedHorizontal)
			{
				CrossPlatformInputManager.RegisterVirtualAxis(horizontalInput);
			}
			else
			{
				horizontalInput = CrossPlatformInputManager.VirtualAxisReference(horizontalAxis);
			}

			verticalInput = new CrossPlatformInputManager.VirtualAxis(verticalAxis);
			sharedVertical = CrossPlatformInputManager.AxisExists(verticalAxis);

			// Only register it if an axis of the same name doesn't already exist; else drive that one.
			if (!sharedVertical)
			{
				CrossPlatformInputManager.RegisterVirtualAxis(verticalInput);
			}
			else
			{
				verticalInput = CrossPlatformInputManager.VirtualAxisReference(verticalAxis);
			}
		}

		private void OnDisable()
		{
			// Unregister the axes that this joystick registered.
			if (!sharedVertical)
			{
				verticalInput.Remove();
			}
			if (!sharedHorizontal)
			{
				horizontalInput.Remove();
			}
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			measurePosition = eventData.position;
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			ZeroInput();
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			ZeroInput();
		}

		public void OnCancel(BaseEventData eventData)
		{
			ZeroInput();
		}

		public void OnDrag(PointerEventData eventData)
		{
			Vector2 delta = eventData.position - measurePosition;
			// ScreenPercentageValues is applied before sensitivity; the clamps below keep a long
			// drag or a sensitivity above 1 from pushing either axis past full deflection.
			delta = delta.ScreenPercentageValues() * sensitivity;

			horizontalInput.Update(Mathf.Clamp(delta.x, -1f, 1f));
			verticalInput.Update(Mathf.Clamp(delta.y, -1f, 1f));
		}

		private void ZeroInput()
		{
			horizontalInput.Update(0f);
			verticalInput.Update(0f);
		}
	}
}
