/*
 * Implements the notification service for the editor by only writing each call and its arguments
 * to the Unity console, so nothing is actually scheduled, removed or cleared.
 */
using UnityEngine;

public class NotificationServiceEditor : INotificationService
{
    public NotificationServiceEditor()
    {
    }

    public void ScheduleLocalNotification(string id, System.DateTime fireDate, string title, string alertBody)
    {
        Debug.Log("ScheduleLocalNotification, id: " + id + ", fireDate: " + fireDate + ", title: " + title + ", alertBody: " + alertBody);
    }

    public void ClearLocalNotifications()
    {
        Debug.Log("ClearLocalNotifications");
    }

    public void RemoveLocalNotification(string id)
    {
        Debug.Log("RemoveLocalNotification, id: " + id);
    }
}
