/*
 * Each frame, touches inside a screen rectangle are recorded into a static list indexed by
 * fingerId, and the first finger drives the virtual mouse position. The first two touches are then
 * tested for rotate, pan and pinch gestures, and each result is written onto a named
 * CrossPlatformInputManager axis, which is set back to zero when the gesture ends. Once a gesture
 * is being monitored, touch recording is skipped, so the stored start positions stay fixed while
 * that gesture lasts. The rotation check reads the entries of the two fingers it measures from
 * that list, so it must already hold them. The touch area and thresholds are set in the inspector
 * as screen fractions and converted to pixels from saved copies when the orientation changes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityStandardAssets.CrossPlatformInput;

namespace Zenrovan.UserInput
{
	public class TouchInput : Singleton<TouchInput>
	{
		// Gesture information keys
		public const int POSITION = 0;
		public const int DELTA_POSITION = 1;
		public const int ROTATION = 2;
		public const int DELTA_ROTATION = 3;
		public const int START_VECTOR = 4;
		public const int DISTANCE = 5;
		public const int DELTA_DISTANCE = 6;

		[Header("General")]

		[Tooltip("If multi touch input should be enabled")]
		[SerializeField]
		private bool multiTouchEnabled = true;

		[Tooltip("The area of the screen that we detect touches, values are percentages")]
		[SerializeField]
		private Rect touchArea = new Rect(0, 0, 1, 1);
		
		[Tooltip("If we should listen for the rotation gesture, two fingers that are a certain distance apart and rotated around each other")]
		[Header("Rotation Gesture")]
		[SerializeField]
		private bool checkRotationGesture;
	
		[Tooltip("The input key to set for the rotation")]
		[SerializeField]
		private string rotationInputKey = "Horizontal";

		[SerializeField]
		[Tooltip("The minimum width of the rotation gesture as a percentage of the screen width")]
		private float minRotationGestureWidth = 0.25f;

		[SerializeField]
		[Tooltip("The minimum rotation gesture angle that must occur before we trigger the gesture as a percentage of the screen width")]
		private float minRotationGestureMovement = 0.001f;

		[Tooltip("If we should listen to the pan gesture which is two fingers dragged together")]
		[Header("Pan Gesture")]
		[SerializeField]
		private bool checkPanGesture;

		[Tooltip("The input key to set for the rotation")]
		[SerializeField]
		private string panInputKey = "Vertical";

		[SerializeField]
		[Tooltip("How strict we need to be when checking for a pan, lower means more strict, higher is easier to detect")]
		private float panGestureDetectionDampening = 0.1f;

		[SerializeField]
		[Tooltip("The minimum distances the finger must move to trigger a pan gesture")]
		private float minPanGestureMovement = 0.01f;

		[Tooltip("If we should listen for the pinch gesture, which is two fingers either moving together or apart")]
		[Header("Pinch Gesture")]
		[SerializeField]
		private bool checkPinchGesture;

		[Tooltip("The input key for the pinch gesture")]
		[SerializeField]
		private string pinchInputKey = "Mouse ScrollWheel";

		[SerializeField]
		[Tooltip("The minimum pinch gesture movement before triggering the gesture")]
		private float minPinchGestureMovement = 0.025f;

		// Saved Percentages
		private Rect defaultTouchArea;
		private float defaultMinRotationGestureWidth;
		private float defaultMinRotationGestureMovement;
		private float defaultMinPanGestureMovement;
		private float defaultMinPinchGestureMovement;

		// Device Orientation
		private ScreenOrientation currentOrientation;

		// Touch Info
		private static List<TouchInfo> touches = new List<TouchInfo>();

		// Gesture Info
		private GestureInfo rotationGesture = new GestureInfo("Rotation Gesture");
		private GestureInfo panGesture = new GestureInfo("Pan Gesture");
		private GestureInfo pinchGesture = new GestureInfo("Pinch Gesture");

		private void Awake ()
		{
			base.Awake();

			// Rotation info
			rotationGesture.information.Add(ROTATION, 0f);
			rotationGesture.information.Add(DELTA_ROTATION, 0f);
			rotationGesture.information.Add(START_VECTOR, Vector2.zero);

			// Pan info
			panGesture.information.Add(POSITION, Vector2.zero);
			panGesture.information.Add(DELTA_POSITION, Vector2.zero);

			// Pinch info
			pinchGesture.information.Add(DISTANCE, 0f);
			pinchGesture.information.Add(DELTA_DISTANCE, 0f);

			// Save our percentage values
			defaultMinRotationGestureWidth = minRotationGestureWidth;
			defaultMinRotationGestureMovement = minRotationGestureMovement;
			defaultMinPanGestureMovement = minPanGestureMovement;
			defaultMinPinchGestureMovement = minPinchGestureMovement;
			defaultTouchArea = touchArea;

			// Set screen relative values based upon our percentages
			touchArea = touchArea.PixelValues();

			// Enable or disable multi touch input
			Input.multiTouchEnabled = multiTouchEnabled;

		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		private void Update ()
		{
			// Touches are recorded before the gesture checks so that the checks read this frame's
			// TouchInfo entries. The orientation check runs last, so rescaled thresholds take
			// effect from the next frame.
			CheckTouches();

			CheckRotationGesture();
			CheckPanGesture();
			CheckPinchGesture();

			CheckDeviceOrientation();
		}

		/// <summary>
		/// Gets all the current touches on the screen.
		/// </summary>
		public static List<TouchInfo> GetTouches ()
		{
			// Returns the shared static list itself, not a copy; each entry sits at the index
			// equal to its fingerId and entries are never removed.
			return touches;
		}

		public void SetTouchArea (Rect touchArea)
		{
			// Takes screen fractions and converts them to pixels at once. They are kept as the
			// default too, so the next orientation change rebuilds this area.
			defaultTouchArea = touchArea;
			this.touchArea = touchArea.PixelValues();
		}

		# region Touch

		/// <summary>
		/// Checks if any touches have occured.
		/// </summary>
		private void CheckTouches ()
		{
			// The flags are set by the gesture checks later in Update, so from the frame after a
			// gesture starts, no touch is recorded and the virtual mouse is not moved.
			if (rotationGesture.monitoring || panGesture.monitoring || pinchGesture.monitoring)
			{
				return;
			}

			// Loop through all touches
			for (int i = 0; i < Input.touchCount; i++)
			{
				// Check if the touch is in the area we want
				if (InTouchArea(Input.touches[i].position))
				{
					// Update the touch
					UpdateTouch(Input.touches[i]);

					// UpdateTouch has already run for this touch. On Began it may just have
					// appended the entry, and CreateTouchInfo then finds it and calls Reset, which
					// restarts its start time and position.
					switch (Input.touches[i].phase)
					{
						// On touch began
						case TouchPhase.Began:
							CreateTouchInfo(Input.touches[i]);
							// The loop index i is passed on, which indexes Input.touches and is
							// not the fingerId.
							BeginTouch(i);
							break;
						// On touch moved
						case TouchPhase.Moved:
							MovedTouch(i);
							break;
						// On touch canceled
						case TouchPhase.Canceled:
						// On touch ended
						case TouchPhase.Ended:
							EndTouch(i);
							break;
					}

				}
			}
		}

		/// <summary>
		/// Checks the device orientation.
		/// </summary>
		private void CheckDeviceOrientation ()
		{
			// If the orientation has changed
			if (currentOrientation != Screen.orientation)
			{
				// Update orientation values
				currentOrientation = Screen.orientation;

				// Set our screen relative values based upon our percentages
				UpdateScreenValues();
			}
		}

		/// <summary>
		/// Updates the screen values.
		/// </summary>
		private void UpdateScreenValues ()
		{
			// Screen relative gestures
			minRotationGestureWidth = defaultMinRotationGestureWidth * Screen.width;
			// Each threshold is its fraction times Screen.width, even in portrait; on a
			// 1080-pixel-wide screen the 0.25 rotation width becomes 270 pixels and the 0.025
			// pinch movement 27 pixels.
			minRotationGestureMovement = defaultMinRotationGestureMovement * Screen.width;
			minPanGestureMovement = defaultMinPanGestureMovement * Screen.width;
			minPinchGestureMovement = defaultMinPinchGestureMovement * Screen.width;
			// The area is always rebuilt from the saved fractions, never from the current pixel
			// rectangle.
			touchArea = defaultTouchArea.PixelValues();
		}

		#endregion

		#region Gestures

		/// <summary>
		/// Checks if a rotation gesture has occured.
		/// </summary>
		private void CheckRotationGesture ()
		{
			// If we are checking for a rotation gesture and two touches exist
			if (checkRotationGesture && Input.touchCount >= 2 && InTouchArea(Input.touches[0].position) && InTouchArea(Input.touches[1].position))
			{
				// Treat the second input as the start position
				Touch fingerTwo = Input.GetTouch(1);
				// The gesture only counts when the two fingers are more than
				// minRotationGestureWidth pixels apart.
				float distance = Vector2.Distance(Input.GetTouch(0).position, fingerTwo.position);

				// If our touches are far enough apart, and both fingers are recorded (a finger that
				// came down while a gesture was monitored is recorded once none is)
				if (distance > minRotationGestureWidth && Mathf.Max(Input.GetTouch(0).fingerId, fingerTwo.fingerId) < touches.Count)
				{
					Vector3 currentVector = Input.GetTouch(1).position - Input.GetTouch(0).position;
					// The start vector comes from the stored start positions of the same two
					// fingers, found by fingerId.
					rotationGesture.information[START_VECTOR] = touches[fingerTwo.fingerId].startPosition - touches[Input.GetTouch(0).fingerId].startPosition;

					// Get the angle between the two vectors
					float rotation = Vector2.Angle((Vector2)rotationGesture.information[START_VECTOR], currentVector);

					// Determine if the angle of the gesture is clockwise/counterclockwise
					bool clockWise = Vector3.Cross((Vector2)rotationGesture.information[START_VECTOR], currentVector).z > 0f;

					// Vector2.Angle is unsigned, 0 to 180. A positive cross z means the current
					// vector turned toward +y from the start vector and keeps the angle; otherwise
					// it becomes 360 minus the angle. Start (100, 0) and current (0, 100) give 90,
					// while current (0, -100) gives 270.
					if (!clockWise)
					{
						rotation = 360f - rotation;
					}

					// The delta is only taken when monitoring was already on from an earlier
					// frame; on the first frame it is 0. It is the shortest turn, so passing
					// 0/360 gives a small delta.
					float deltaRotation = rotationGesture.monitoring ? Mathf.DeltaAngle((float)rotationGesture.information[ROTATION], rotation) : 0;

					// Enable gesture monitoring
					rotationGesture.Set(new TouchInfo[]{touches[0], touches[1]});
					rotationGesture.information[ROTATION] = rotation;
					rotationGesture.information[DELTA_ROTATION] = deltaRotation;

					// If we have surpassed the threshold to be considered a move instead of a touch
					if (deltaRotation > minRotationGestureMovement || deltaRotation < -minRotationGestureMovement)
					{
						CrossPlatformInputManager.SetAxis(rotationInputKey, deltaRotation);
					}
					else
					{
						CrossPlatformInputManager.SetAxis(rotationInputKey, 0f);
					}

					// Setting this makes CheckTouches skip touch recording from the next frame on.
					rotationGesture.monitoring = true;

					return;	
				}
			}

			// If we are monitoring and the conditions are no longer met
			if (rotationGesture.monitoring)
			{
				rotationGesture.monitoring = false;
				CrossPlatformInputManager.SetAxis(rotationInputKey, 0f);
			}
		}

		/// <summary>
		/// Checks if a pan gesture has occured
		/// </summary>
		private void CheckPanGesture ()
		{
			if (checkPanGesture && Input.touchCount >= 2 && InTouchArea(Input.touches[0].position) && InTouchArea(Input.touches[1].position))
			{
				// The two fingers' deltas are compared, and a small difference means both fingers
				// moved nearly the same way. Both tests use squared lengths against squared
				// thresholds; with a dampening of 0.1, the difference must be shorter than 0.1
				// pixels. The dampening value is not rescaled by screen size.
				Vector2 deltaDiff = Input.touches[0].deltaPosition - Input.touches[1].deltaPosition;

				// If the translation is under the threshold of what we allow
				if (deltaDiff.sqrMagnitude < Mathf.Pow(panGestureDetectionDampening, 2f))
				{
					// We always translate the first touch
					Vector2 translation = Input.touches[0].deltaPosition;

					// If the movement is greater then the movement threshold
					if (translation.sqrMagnitude > Mathf.Pow(minPanGestureMovement, 2f))
					{
						// Set our gesture info
						panGesture.Set(new TouchInfo[]{touches[0], touches[1]});
						// The axis written next gets the first finger's vertical delta in pixels;
						// a delta of (3, -4) gives -4.
						panGesture.information[POSITION] = Input.touches[0].position;
						panGesture.information[DELTA_POSITION] = Input.touches[0].deltaPosition;

						// Set our input
						CrossPlatformInputManager.SetAxis(panInputKey, Input.touches[0].deltaPosition.y);

						panGesture.monitoring = true;

						return;
					}
				}
			}

			// If we are monitoring and the conditions are no longer met
			if (panGesture.monitoring)
			{
				panGesture.monitoring = false;
				CrossPlatformInputManager.SetAxis(panInputKey, 0f);
			}
		}

		/// <summary>
		/// Checks if a pinch has occured.
		/// </summary>
		private void CheckPinchGesture ()
		{
			if (checkPinchGesture && Input.touchCount >= 2 && InTouchArea(Input.touches[0].position) && InTouchArea(Input.touches[1].position))
			{
				float distance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
				// deltaDistance is the previous distance minus the current one, so it is positive
				// when the fingers close. From 300 to 260 pixels it is 40, which beats a 27-pixel
				// threshold; the stored DELTA_DISTANCE becomes -40 and the axis gets -40 / 1080,
				// about -0.037. A 20-pixel change would write 0 instead.
				float deltaDistance = pinchGesture.monitoring ? (float)pinchGesture.information[DISTANCE] - distance : 0;

				// Set our gesture info
				pinchGesture.Set(new TouchInfo[]{touches[0], touches[1]});
				pinchGesture.information[DISTANCE] = distance;
				pinchGesture.information[DELTA_DISTANCE] = -deltaDistance;	// Negative direction compared to how UI will scroll

				// If we have surpassed the threshold to be considered a move instead of a touch
				if (deltaDistance > minPinchGestureMovement || deltaDistance < -minPinchGestureMovement)
				{
					// Set our input
					CrossPlatformInputManager.SetAxis(pinchInputKey, ((-deltaDistance / Screen.width)));
				}
				else
				{
					// Set our input as no value
					CrossPlatformInputManager.SetAxis(pinchInputKey, 0f);
				}

				// The threshold is tested per frame, so a pinch that changes less than
				// minPinchGestureMovement each frame always writes 0.
				pinchGesture.monitoring = true;

				return;
			}

			// If we are monitoring and the conditions are no longer met
			else if (pinchGesture.monitoring)
			{
				pinchGesture.monitoring = false;
				CrossPlatformInputManager.SetAxis(pinchInputKey, 0f);
			}
		}

		/// <summary>
		/// Resets the mouse on the UI system
		/// </summary>
		private void ResetMouse ()
		{
			CrossPlatformInputManager.SetButtonUp("Fire1");
		}

		#endregion

		/// <summary>
		/// Checks if a screen position is in the designated touch area.
		/// </summary>
		private bool InTouchArea (Vector2 touchPosition)
		{
			return touchArea.Contains(touchPosition);
		}
		
		/// <summary>
		/// Updates the touch info.
		/// </summary>
		/// <param name="touch">Touch.</param>
		private void UpdateTouch (Touch touch)
		{
			// If the touch doesnt exist yet
			if (touches.Count <= touch.fingerId)
			{
				// Lower ids not recorded yet get an entry too, so this one lands at index fingerId.
				while (touches.Count <= touch.fingerId) touches.Add (new TouchInfo(touch));
			}
			// Touch exists already update it
			else
			{
				touches[touch.fingerId].Update(touch);
			}
		}

		/// <summary>
		/// Creates the touch info.
		/// </summary>
		/// <param name="touch">Touch.</param>
		private void CreateTouchInfo (Touch touch)
		{
			// If the touch doesnt exist yet
			if (touches.Count <= touch.fingerId)
			{
				while (touches.Count <= touch.fingerId) touches.Add (new TouchInfo(touch));
			}
			// Touch exists already update it
			else
			{
				// A fingerId that was seen before is reused, and Reset gives it a fresh start time
				// and start position.
				touches[touch.fingerId].Reset(touch);
			}
		}
		
		/// <summary>
		/// Called when a touch has begun.
		/// </summary>
		/// <param name="id">The id of the touch that began.</param>
		private void BeginTouch (int id)
		{
			// Check for down
			if (id < CommonInput.fireKeys.Length)
			{
				// The virtual mouse moves only when id is below CommonInput.fireKeys.Length, and
				// then only for the first touch in Input.touches.
				if (id == 0)
				{
					CrossPlatformInputManager.SetVirtualMousePositionX(Input.touches[id].position.x);
					CrossPlatformInputManager.SetVirtualMousePositionY(Input.touches[id].position.y);
				}
			}
		}

		/// <summary>
		/// Called when a touch has ended.
		/// </summary>
		/// <param name="id">The id of the touch that has ended.</param>
		private void EndTouch (int id)
		{
		}

		/// <summary>
		/// Called when a touch has moved.
		/// </summary>
		/// <param name="id">The id of the touch that has moved.</param>
		private void MovedTouch (int id)
		{
			// Check for down
			if (id == 0)
			{
				// Keeps the virtual mouse on the first touch while it drags.
				CrossPlatformInputManager.SetVirtualMousePositionX(Input.touches[id].position.x);
				CrossPlatformInputManager.SetVirtualMousePositionY(Input.touches[id].position.y);
			}
		}
	}
}
