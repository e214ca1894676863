/*
 * Acts as an asset holding named orientation settings, each pairing a preferred ScreenOrientation
 * with the autorotation directions it allows. The current setting is resolved lazily, falling back
 * to the first in the array or a default-constructed one, and its locks are applied when it is
 * first read. Toggling steps the screen to the next allowed orientation and can save it to
 * PlayerPrefs. The static Initialize restores that saved orientation before the first scene loads.
 * Changing or toggling the setting raises onOrientationChanged for listeners.
 */
using UnityEngine;
using System.Linq;

namespace Zenrovan.Utility
{
    [CreateAssetMenu(menuName = "Scriptable Object/Application Utilities")]
	public class ApplicationUtilities : ScriptableObject
	{

		[Header("Rotation")]
		[Tooltip("If we should auto save rotation changes")]
		[SerializeField]
		private bool saveOrientation;
		[SerializeField]
		[Tooltip("All of the orientation settings to allow for this app")]
		private OrientationSetting[] orientationSettings;
        
		// Key constants
		private const string ORIENTATION_KEY = "SavedOrientation";

		// Current orientation setting
		private OrientationSetting currentOrientation;
		public OrientationSetting CurrentOrientation
		{
			get 
			{
				// A null value, either at first use or after a lookup by key found nothing, is
				// resolved again here, and the chosen setting's locks are reapplied.
				if (currentOrientation == null)
				{
					// If we have at least one setting
					if (orientationSettings.Length > 0)
					{
						// Set the orientation as the first setting
						currentOrientation = orientationSettings[0];
					}
					else
					{
						// No orientations were set, so we create a default one
						currentOrientation = new OrientationSetting();
					}

					// Apply the current orientation locks
					currentOrientation.ApplyLocks();
				}
				return currentOrientation;
			}
		}

		// Application events
		public static event StateChanged onOrientationChanged;

		public void OpenURL (string url)
		{
			Application.OpenURL(url);
		}

		/// <summary>
		/// Toggles the device orientation.
		/// </summary>
		public void ToggleDeviceOrientation ()
		{
			// Go to the next orientation
			CurrentOrientation.NextOrientation(Screen.orientation);

			// The orientation is stored as its int value under ORIENTATION_KEY, the same key
			// Initialize reads back at startup.
			if (saveOrientation)
			{
                // Save the preference
                PlayerPrefs.SetInt(ORIENTATION_KEY, (int)Screen.orientation);
			}
            
			// Orientation changed
			if (onOrientationChanged != null)
			{
				// Listeners are notified whether or not the orientation was saved.
				onOrientationChanged();
			}
		}

		/// <summary>
		/// Sets the orientation setting.
		/// </summary>
		/// <param name="key">Key.</param>
		public void SetOrientationSetting (string key)
		{
			// Find the orientation locks to use
			currentOrientation = orientationSettings.FirstOrDefault(setting => setting.key == key);

			// An unknown key leaves currentOrientation null, so the screen is not changed, and the
			// next CurrentOrientation read falls back to the first setting. The event is still
			// raised.
			if (currentOrientation != null)
			{
				// Apply the settings
				currentOrientation.ApplyLocks();

				// Change orientation
				Screen.orientation = currentOrientation.mode;
			}

			// Orientation changed
			if (onOrientationChanged != null)
			{
				onOrientationChanged();
			}
		}

		/// <summary>
		/// Tells the device to rotate to it's preferred orientation and then lock, used when opening applications to ensure proper rotation.
		/// </summary>
		public void AutoLockOrientation (string key)
		{
			// Find the orientation locks to use
			currentOrientation = orientationSettings.FirstOrDefault(setting => setting.key == key);

			// The screen orientation below is set from ApplicationManager.LastScreenOrientation
			// whether or not the key matched a setting.
			if (currentOrientation != null)
            {
				// Apply the settings
				currentOrientation.ApplyLocks();
			}

            // Change orientation
            Screen.orientation = ApplicationManager.LastScreenOrientation.ToScreenOrientation();
		}

		/// <summary>
		/// Called prior to anything to initialize the application
		/// </summary>
		[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
		private static void Initialize ()
		{
			// This runs before any scene loads, and only when a value was saved earlier.
			if (PlayerPrefs.HasKey(ORIENTATION_KEY))
			{
                Screen.orientation = (ScreenOrientation)PlayerPrefs.GetInt(ORIENTATION_KEY);
			}
		}

		/// <summary>
		/// Relates a key to a specific orientation lock layout.
		/// </summary>
        [System.Serializable]
		public class OrientationSetting
		{
			// The mode we should use when switching
			public ScreenOrientation mode;

            // Orientation locks
            public bool allowLandscapeLeft;
            public bool allowLandscapeRight;
            public bool allowPortrait;
            public bool allowPortraitUpsideDown;

            // The key for this setting
            public string key = "Key";

            /// <summary>
            /// Applies the lock settings
            /// </summary>
            public void ApplyLocks ()
            {
				// Copies the four allow flags onto Unity's autorotation switches; the mode field
				// is not applied here.
				Screen.autorotateToLandscapeLeft = allowLandscapeLeft;
				Screen.autorotateToLandscapeRight = allowLandscapeRight;
				Screen.autorotateToPortrait = allowPortrait;
				Screen.autorotateToPortraitUpsideDown = allowPortraitUpsideDown;
            }
            
			/// <summary>
			/// Sets the screen to the next orientation
			/// </summary>
			public void NextOrientation (ScreenOrientation currentOrientation)
			{
				// Go to the next orientation
				switch (currentOrientation)
				{
				// Landscape left rotates to
				case ScreenOrientation.LandscapeLeft:
					// Steps through Portrait, LandscapeRight, PortraitUpsideDown, LandscapeLeft and
					// back to Portrait, skipping disallowed entries by recursing, and stops at the
					// screen's own orientation. With only LandscapeLeft and PortraitUpsideDown
					// allowed, LandscapeLeft recurses as Portrait and LandscapeRight and lands on
					// PortraitUpsideDown; with none allowed the screen stays. Any other orientation
					// value matches no case and leaves the screen unchanged.
					if (allowPortrait)
					{
						Screen.orientation = ScreenOrientation.Portrait;
					}
					else if (Screen.orientation != ScreenOrientation.Portrait)
					{
						// Try the next rotation
						NextOrientation(ScreenOrientation.Portrait);
					}
					break;
				// Portrait rotates to
				case ScreenOrientation.Portrait:
					if (allowLandscapeRight)
					{
						Screen.orientation = ScreenOrientation.LandscapeRight;
					}
					else if (Screen.orientation != ScreenOrientation.LandscapeRight)
					{
						// Try the next rotation
						NextOrientation(ScreenOrientation.LandscapeRight);
					}
					break;
				// Landscape right rotates to
				case ScreenOrientation.LandscapeRight:
					if (allowPortraitUpsideDown)
					{
						Screen.orientation = ScreenOrientation.PortraitUpsideDown;
					}
					else if (Screen.orientation != ScreenOrientation.PortraitUpsideDown)
					{
						// Try the next rotation
						NextOrientation(ScreenOrientation.PortraitUpsideDown);
					}
					break;
				// Portrait upside down rotates to 
				case ScreenOrientation.PortraitUpsideDown:
					if (allowLandscapeLeft)
					{
						Screen.orientation = ScreenOrientation.LandscapeLeft;
					}
					else if (Screen.orientation != ScreenOrientation.LandscapeLeft)
					{
						// Try the next rotation
						NextOrientation(ScreenOrientation.LandscapeLeft);
					}

					break;

				}
			}
			
		}
	}
}
