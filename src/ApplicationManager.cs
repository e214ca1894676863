/*
 * The persistent manager of the application's state. Assets start their coroutines on it, it
 * raises onLostFocus when the application loses focus or is paused, keeps the paused flag, and
 * remembers the last orientation the device was held in.
 */
using UnityEngine;
using Zenrovan;

/// <summary> Hosts coroutines for assets and tracks the application's focus, pause and orientation </summary>
public class ApplicationManager : Singleton<ApplicationManager>
{
    /// <summary> Raised when the application loses focus or is paused </summary>
    public static event StateChanged onLostFocus;
    /// <summary> If the application is paused </summary>
    public static bool paused;
    /// <summary> The last portrait or landscape orientation of the device </summary>
    public static DeviceOrientation LastScreenOrientation { get; private set; }

    private void Update()
    {
        DeviceOrientation orientation = Input.deviceOrientation;
        if (orientation >= DeviceOrientation.Portrait && orientation <= DeviceOrientation.LandscapeRight)
        {
            LastScreenOrientation = orientation;
        }
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
        {
            LostFocus();
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        paused = pauseStatus;
        if (pauseStatus)
        {
            LostFocus();
        }
    }

    private void LostFocus()
    {
        if (onLostFocus != null)
        {
            onLostFocus();
        }
    }
}
