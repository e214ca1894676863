using System;

/// <summary>
/// Contract for scheduling local notifications, removing one by id, or clearing all of them.
/// </summary>
public interface INotificationService
{
	void ScheduleLocalNotification(string id, DateTime fireDate, string title, string alertBody);
	void ClearLocalNotifications();
	void RemoveLocalNotification(string id);
}
