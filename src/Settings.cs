/*
 * Static store for global settings kept in PlayerPrefs: game mode, quality, music and sfx mute,
 * and notification opt-in. It also holds a startup time. Init works once, guarded by Initialised:
 * it loads stats, challenges and the mode, and hooks restart to Save, mode changes to SetMode, and
 * quit to OnQuit. It then initialises other subsystems in a fixed order and restores the stored
 * preferences. Each setter writes through to PlayerPrefs and fires the matching event, while disk
 * flushes happen in Save.
 */
using System;
using UnityEngine;
using LogWrap = Crystal.LogWrap;
using LogCat = Crystal.LogCat;
using AudCat = Crystal.AudCat;

public static class Settings
{
	//Game version.
	public static int Version = 3;
	public static DateTime StartupTime { get; private set; }
	private static bool Initialised;

	public const string DateFormatISO8601 = "yyyy-MM-ddTHH:mm:sszzz";

	public static bool Xiaomi = true;
	/// <summary>
	/// The editor always counts as offline, so GetServerTime uses the local UTC clock there.
	/// </summary>
	public static bool Offline { get { return Application.isEditor; } }
	public static bool IsPaused { get { return MainCanvas.IsPaused; } }
	public static bool IsGameplay { get { return MainCanvas.IsGameplay; } }
	public static bool IsAction { get { return MainCanvas.IsAction; } }

	/// <summary>
	/// For example, Version 3 gives "3.0".
	/// </summary>
	public static string VersionStr { get { return Version + ".0"; } }

	private const int QualityLow = 0;
	private const int QualityHigh = 1;
	private static bool IsHighQuality;

	public static GameMode Mode { get; private set; }
	private static bool IsNotify;

	public static bool Amazon;

	/// <summary>
	/// Only a readable OS version below 5.0 counts as old; an unreadable version does not.
	/// </summary>
	public static bool IsOldDevice()
	{
		if (Crystal.Util.OsVersionValid() && Crystal.Util.OsVersion() < 5.0f)
		{
			return true;
		}

		return false;
	}

	public static void Init()
	{
		// The guard keeps repeated calls from subscribing the event handlers twice.
		if (!Initialised)
		{
			Initialised = true;
			Stats.Init();
			Challenge.Init();
			GetMode();

			//Persist settings.
			EventManager.OnRestart += Save;

			//Update settings.
			EventManager.OnMode += SetMode;

			Crystal.Util.SeedRandom();
			AdManager.Init();
			AnalyticsManager.Init();
			Crystal.Loc.Init();
			Notify.Init();
			TutorialMove.Init();

			// Missing keys read as 0, so music and sfx start unmuted.
			Crystal.AudioWrap.MuteMusic = Convert.ToBoolean(PlayerPrefs.GetInt("ffc42000"));
			Crystal.AudioWrap.MuteSfx = Convert.ToBoolean(PlayerPrefs.GetInt("ffc42100"));

			// On first run the default is low quality for old devices and high otherwise; after
			// that the stored choice wins. SetHighDetail then writes it back and fires the Detail
			// event.
			IsHighQuality = Convert.ToBoolean(PlayerPrefs.GetInt("ffc30000", IsOldDevice() ? QualityLow : QualityHigh));
			SetHighDetail(IsHighQuality);

			// Notifications default to on when no choice is stored.
			IsNotify = Convert.ToBoolean(PlayerPrefs.GetInt("ffc46000", 1));

			// Online, the time arrives through the SetServerTime callback, and StartupTime stays
			// at its default until then.
			GetServerTime();

			//Save on quit.
			EventManager.OnQuit += OnQuit;

			Vfx.Init();
			AvatarPuppet.Init();
			Avatars.Init();
			QuestTracker.Init();
			AudioBank.Init();
			Giphy.Init();
			SocialManager.Init();

			PlayerControl.Init();

			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// Applied only on iOS.
				Application.targetFrameRate = 60;
			}
		}
	}

	public static bool GetHighDetail()
	{
		return IsHighQuality;
	}

	public static void SetHighDetail(bool on)
	{
		IsHighQuality = on;
		
		PlayerPrefs.SetInt("ffc30000", Convert.ToInt32(IsHighQuality));
		// Levels 0 and 1 index the project's quality list.
		QualitySettings.SetQualityLevel(IsHighQuality ? QualityHigh : QualityLow);

		EventManager.FireDetail(new DetailEventArgs(on));
	}

	private static void GetMode()
	{
		// Unless the stored value is defined in GameMode, it falls back to Endless.
		Mode = (GameMode)PlayerPrefs.GetInt("ffc41000", (int)GameMode.Endless);

		if (!Enum.IsDefined(typeof(GameMode), Mode))
		{
			LogWrap.LogErrorFormat("Invalid game mode {0}, resetting to default mode", Mode);
			Mode = GameMode.Endless;
		}
	}

	private static void SetMode(ModeEventArgs e)
	{
		Mode = e.Mode;
		PlayerPrefs.SetInt("ffc41000", (int)Mode);
	}

	public static bool GetMuteMusic()
	{
		return Crystal.AudioWrap.MuteMusic;
	}

	public static void SetMuteMusic(bool on)
	{
		Crystal.AudioWrap.MuteMusic = on;
		PlayerPrefs.SetInt("ffc42000", Convert.ToInt32(Crystal.AudioWrap.MuteMusic));

		EventManager.FireMute(new MuteEventArgs(AudCat.Music, Crystal.AudioWrap.MuteMusic));
	}

	public static bool GetMuteSfx()
	{
		return Crystal.AudioWrap.MuteSfx;
	}

	public static void SetMuteSfx(bool on)
	{
		Crystal.AudioWrap.MuteSfx = on;
		PlayerPrefs.SetInt("ffc42100", Convert.ToInt32(Crystal.AudioWrap.MuteSfx));

		EventManager.FireMute(new MuteEventArgs(AudCat.Sfx, Crystal.AudioWrap.MuteSfx));
	}

	public static bool GetNotify()
	{
		return IsNotify;
	}

	public static void SetNotify(bool on)
	{
		IsNotify = on;
		PlayerPrefs.SetInt("ffc46000", Convert.ToInt32(IsNotify));

		EventManager.FireNotify(new NotifyEventArgs(IsNotify));
	}

	public static bool GetNotifyRequested()
	{
		// A missing key reads as 0, which means not requested.
		return Convert.ToBoolean(PlayerPrefs.GetInt("ffc46100"));
	}

	public static void SetNotifyRequested()
	{
		PlayerPrefs.SetInt("ffc46100", 1);
	}

	public static void Save()
	{
		PlayerPrefs.Save();
		LogWrap.Log(LogCat.Game, "PlayerPrefs saved to disk");
	}

	public static void GetServerTime()
	{
		if (Offline)
		{
			StartupTime = DateTime.UtcNow;
		}
		else
		{
			Crystal.ServerTime.Get(SetServerTime, "pool.ntp.org", 5000, 3, 60000);
		}
	}

	private static void SetServerTime(DateTime dt)
	{
		StartupTime = dt;
		LogWrap.LogFormat(LogCat.Game, "Server time is {0}: {1}", IsServerTime() ? "valid" : "invalid", StartupTime);
	}

	public static bool IsServerTime()
	{
		// In the editor, StartupTime is the local clock, yet it is still checked by
		// ServerTime.IsValid.
		return Crystal.ServerTime.IsValid(StartupTime);
	}

	private static void OnQuit()
	{
		LogWrap.Log(LogCat.Game, "Shutting down all server time fetch threads");
		Crystal.ServerTime.Shutdown();
	}
}
