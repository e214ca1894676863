/*
 * Schedules, cancels and clears local notifications on Android by calling static methods of a Java
 * notification manager class through Unity's Java bridge. Each method wraps that class in a new
 * AndroidJavaClass, and string ids are converted to ints for the Java side.
 */
using UnityEngine;

public class NotificationServiceAndroid : INotificationService
{
    private const string fullClassName = "net.agasper.unitynotification.UnityNotificationManager";

    public NotificationServiceAndroid()
    {
    }

    public void ScheduleLocalNotification(string id, System.DateTime fireDate, string title, string alertBody)
    {
        AndroidJavaClass unityNotificationManager = new UnityEngine.AndroidJavaClass(fullClassName);
        if (unityNotificationManager != null) {
            // The delay is measured against the local clock, and in the call below the long cast
            // binds before the multiply, so fractional seconds are dropped first: 90.7 s becomes
            // 90 * 1000 = 90000 ms.
            System.TimeSpan timeSpan = fireDate.Subtract(System.DateTime.Now);
            int notificationId = System.Convert.ToInt32(id);
            unityNotificationManager.CallStatic("SetNotification", notificationId, (long) timeSpan.TotalSeconds * 1000, title, alertBody, alertBody, 1, 1, 1, string.Empty, "notify_icon_small", 65793, Application.identifier);
        }
    }
    
    public void ClearLocalNotifications()
    {
        AndroidJavaClass unityNotificationManager = new UnityEngine.AndroidJavaClass(fullClassName);
        if (unityNotificationManager != null)
        {
            unityNotificationManager.CallStatic("ClearShowingNotifications");
        }
    }
    
    public void RemoveLocalNotification(string id)
    {
        AndroidJavaClass unityNotificationManager = new UnityEngine.AndroidJavaClass(fullClassName);
        if (unityNotificationManager != null) {
            unityNotificationManager.CallStatic("CancelPendingNotification", System.Convert.ToInt32(id));
        }
    }
}
