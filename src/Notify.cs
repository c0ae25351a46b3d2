/*
 * Schedules local notifications with a fixed title and cancels all of them when notifications are
 * turned off. Init must be called once to subscribe to the notify event. Schedule always sends the
 * very first request ever made, and later requests only while the notify setting is on.
 */
using Assets.SimpleAndroidNotifications;
using Crystal;
using System;
using UnityEngine;

public static class Notify
{
	private const string Title = "Oopstacles";

	public static void Init()
	{
		EventManager.OnNotify += OnNotify;
	}

	private static void OnNotify(NotifyEventArgs e)
	{
		if (e.Enable)
		{
			Register();
		}
		else
		{
			Unregister();
		}
	}

	public static void Register()
	{

	}

	public static void Unregister()
	{
		NotificationManager.CancelAll();
	}

	public static bool IsRegistered()
	{
		return true;
	}

	public static void Schedule(double secs, string locKey)
	{
		// Captured before SetNotifyRequested flips the flag, so the first call still schedules
		// even when the notify setting is off.
		bool firstRequest = !Settings.GetNotifyRequested();

		if (!Settings.GetNotifyRequested())
		{
			Register();
			Settings.SetNotifyRequested();
		}
		if ((Settings.GetNotify() && IsRegistered()) || firstRequest)
		{
			// The delay is relative to now; for example, secs of 3600 fires an hour later.
			NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(secs), Title, Loc.Get(locKey), new Color(0.486f, 0.808f, 1f), NotificationIcon.Star);
			LogWrap.LogFormat(LogCat.Game, "Scheduled a notification to occur {0}s from now", secs);
		}
	}
}
