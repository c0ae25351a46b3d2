// Stand-in for Assets.SimpleAndroidNotifications (local notifications): keeps what is scheduled, for a test to read back; CancelAll clears it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public enum NotificationIcon
	{
		Star
	}

	/// <summary>
	/// One scheduled notification as it was sent.
	/// </summary>
	public class ScheduledNotification
	{
		public int Id;
		public TimeSpan Delay;
		public string Title;
		public string Message;
		public Color SmallIconColor;
		public NotificationIcon SmallIcon;
	}

	public static class NotificationManager
	{
		/// <summary>
		/// Every notification scheduled and not cancelled, oldest first.
		/// </summary>
		public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

		private static int LastId;

		/// <summary>
		/// Schedules a notification after delay; returns its id.
		/// </summary>
		public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
		{
			LastId++;
			Scheduled.Add(new ScheduledNotification
			{
				Id = LastId,
				Delay = delay,
				Title = title,
				Message = message,
				SmallIconColor = smallIconColor,
				SmallIcon = smallIcon
			});
			return LastId;
		}

		public static void CancelAll()
		{
			Scheduled.Clear();
		}
	}
}
