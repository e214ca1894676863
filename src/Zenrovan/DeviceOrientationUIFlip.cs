/*
 * Rotates this UI element 180 degrees around Z while the device is in LandscapeRight, and back to
 * defaultRotation otherwise. With flipWithDevice set, Update reapplies the rotation each time the
 * landscape orientation changes. With flipWithCamera set, Start and Reset apply it once if a main
 * camera exists. Start also turns on an attached Toggle when the saved orientation preference is
 * 1.
 */
using UnityEngine;

namespace Zenrovan
{
    public class DeviceOrientationUIFlip : MonoBehaviour
    {
        public bool flipWithDevice;
        public bool flipWithCamera = true;

        /// <summary>
        /// Never assigned in this class, so it stays 0 and the angles are always 0 or 180.
        /// </summary>
        private float defaultRotation;
        /// <summary>
        /// Starts at the enum default, Unknown, so the first landscape reading always triggers
        /// SetRotation.
        /// </summary>
        private DeviceOrientation currentOrientation;

        private const string ORIENTATION_KEY = "PrefferedOrientation";

        private void Start()
        {
            if(flipWithCamera)
            {
                Reset();
            }

            // PlayerPrefs.GetInt returns 0 for a missing key, so the toggle is turned on only when
            // 1 was saved; it is never turned off here.
            if(GetComponent<UnityEngine.UI.Toggle>() && PlayerPrefs.GetInt(ORIENTATION_KEY) == 1)
            {
                GetComponent<UnityEngine.UI.Toggle>().isOn = true;
            }
        }

        private void OnEnable()
        {
            // Re-runs Start on every enable. On first activation Unity calls OnEnable before
            // Start, so this work runs twice.
            Start();
        }

        private void Update()
        {
            if(flipWithDevice)
            {
                
                    if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft || Input.deviceOrientation == DeviceOrientation.LandscapeRight)
                    {
                        if(currentOrientation != Input.deviceOrientation)
                        {
                            currentOrientation = Input.deviceOrientation;
                            SetRotation();
                        }
                    }
                
            }
        }

        private void SetRotation()
        {
            // Reads the live orientation, so any value other than LandscapeRight, including
            // Unknown in the editor, gives the default angle.
            if (Input.deviceOrientation != DeviceOrientation.LandscapeRight)
            {
                transform.localEulerAngles = new Vector3(0, 0, defaultRotation);
            }
            else
            {
                transform.localEulerAngles = new Vector3(0, 0, defaultRotation + 180);
            }
        }

        /// <summary>
        /// Reset is also a Unity editor message, so the editor calls it when the component is added
        /// or reset.
        /// </summary>
        public void Reset()
        {
            if(Camera.main == null)
            {
                return;
            }

            SetRotation();
        }
    }
}
