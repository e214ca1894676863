/*
 * Publishes the device's landscape orientation in a static field and raises
 * onDeviceOrientationChanged when it switches between LandscapeLeft and LandscapeRight; portrait,
 * flat and unknown readings are ignored, so the last landscape value persists.
 */
using UnityEngine;
using UnityEngine.Events;

public class DeviceOrientationDetection : MonoBehaviour
{
    [SerializeField]
    private UnityEvent onDeviceOrientationChanged;

    /// <summary>
    /// Because this field is static, only the first instance to update after a change fires its
    /// event; later instances see no difference in that frame.
    /// </summary>
    public static DeviceOrientation CurrentDeviceOrientation = DeviceOrientation.LandscapeLeft;

    private void Update()
    {
        if (Input.deviceOrientation != CurrentDeviceOrientation)
        {
            // check if the deviceOrientation is landscape before passing it
            
            if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft || Input.deviceOrientation == DeviceOrientation.LandscapeRight)
            {
                CurrentDeviceOrientation = Input.deviceOrientation;
                onDeviceOrientationChanged.Invoke();
            }
        }
    }
}
