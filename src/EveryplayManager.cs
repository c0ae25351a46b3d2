/*
 * Connects the game's play and game-over events to Everyplay screen recording and manages the
 * face-camera session. Play starts a recording only when the static Record flag is set. Game over
 * stops that recording, attaches run metadata and opens the sharing modal. The face-cam preview is
 * sized from ScreenMin, which Start computes, so Start must run before SetFaceCam. When recording
 * permission is missing, the permission callback later starts or stops the session according to
 * the FaceCam value at that moment.
 */
using Assets.SimpleAndroidNotifications;
using Crystal;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EveryplayManager : MonoBehaviour
{
	/// <summary>
	/// Read at both play and game over; this component never writes it.
	/// </summary>
	public static bool Record;

	/// <summary>
	/// Static guard, so the preview layout is pushed to Everyplay only on the first SetFaceCam call
	/// in the process.
	/// </summary>
	private static bool FaceCamCoordsSet;

	public static bool FaceCam
	{
		get;
		private set;
	}

	public static int ScreenMin
	{
		get;
		private set;
	}

	public static int RefResMin
	{
		get;
		private set;
	}

	private void Start()
	{
		// Shorter screen side in pixels; for example, 1920x1080 gives 1080.
		ScreenMin = Mathf.Min(UnityEngine.Screen.width, UnityEngine.Screen.height);
		RefResMin = Mathf.Min((int)MainCanvas.RefRes.x, (int)MainCanvas.RefRes.y);
	}

	private void OnEnable()
	{
		Everyplay.FaceCamRecordingPermission += OnFaceCamRecordingPermission;
		EventManager.OnPlay += StartRecording;
		EventManager.OnKnockout += CreateThumbnails;
		// These subscriptions are mirrored in OnDisable, so a disabled component receives no game
		// events.
		EventManager.OnGameOver += StopRecording;
	}

	private void OnDisable()
	{
		Everyplay.FaceCamRecordingPermission -= OnFaceCamRecordingPermission;
		EventManager.OnPlay -= StartRecording;
		EventManager.OnKnockout -= CreateThumbnails;
		EventManager.OnGameOver -= StopRecording;
	}

	private void OnFaceCamRecordingPermission(bool granted)
	{
		// A denied permission leaves the session state unchanged.
		if (granted)
		{
			if (FaceCam)
			{
				Everyplay.FaceCamStartSession();
			}
			else
			{
				Everyplay.FaceCamStopSession();
			}
		}
	}

	public static void SetFaceCam(bool enable)
	{
		FaceCam = enable;
		SetFaceCamCoords();
		if (FaceCam && !Everyplay.FaceCamIsRecordingPermissionGranted())
		{
			Everyplay.FaceCamRequestRecordingPermission();
		}
		else if (FaceCam)
		{
			Everyplay.FaceCamStartSession();
		}
		else
		{
			Everyplay.FaceCamStopSession();
		}
	}

	private static void SetFaceCamCoords()
	{
		if (!FaceCamCoordsSet)
		{
			FaceCamCoordsSet = true;
			Everyplay.FaceCamSetPreviewOrigin(Everyplay.FaceCamPreviewOrigin.BottomLeft);
			// With ScreenMin 1080, integer division gives a preview side of 216 pixels, placed 16
			// pixels across and 216 pixels up from the bottom-left origin.
			Everyplay.FaceCamSetPreviewSideWidth(ScreenMin / 5);
			Everyplay.FaceCamSetPreviewScaleRetina(enable: false);
			Everyplay.FaceCamSetPreviewPositionX(ScreenMin / 64);
			Everyplay.FaceCamSetPreviewPositionY(ScreenMin / 5);
			LogWrap.LogFormat(LogCat.Game, "Screen Width = {0}, Height = {1}, ScreenMin = {2}, ResResMin = {3}", UnityEngine.Screen.width, UnityEngine.Screen.height, ScreenMin, RefResMin);
		}
	}

	public static bool IsFaceCamRunning()
	{
		return Everyplay.FaceCamIsSessionRunning();
	}

	private void StartRecording()
	{
		if (Record)
		{
			Everyplay.StartRecording();
		}
	}

	public static void PauseRecording()
	{
		Everyplay.PauseRecording();
	}

	public static void ResumeRecording()
	{
		Everyplay.ResumeRecording();
	}

	public static bool IsRecording()
	{
		return Everyplay.IsRecording();
	}

	public static bool IsPaused()
	{
		return Everyplay.IsPaused();
	}

	private void CreateThumbnails()
	{
	}

	private IEnumerator CaptureThumbnails()
	{
		int captures = 0;
		while (captures < 4 && Everyplay.IsRecording())
		{
			Everyplay.TakeThumbnail();
			captures++;
			LogWrap.Log(LogCat.Game, "Everyplay captured a thumbnail");
			yield return new WaitForSeconds(0.5f);
		}
	}

	private void StopRecording()
	{
		// Requiring an active recording means metadata and the sharing modal are skipped for runs
		// that were never recorded.
		if (Record && Everyplay.IsRecording())
		{
			Everyplay.StopRecording();
			Everyplay.SetMetadata("score", Stats.LastRun);
			Everyplay.SetMetadata("obstacles", Stats.LastVictory);
			Everyplay.SetMetadata("avatar", Loc.Get(Avatars.GetActiveDefinition().Name));
			Everyplay.ShowSharingModal();
		}
	}

	public static void ShowSharingModal()
	{
		Everyplay.ShowSharingModal();
	}

	public static void ShowHomepage()
	{
		Everyplay.ShowWithPath("/feed/game");
	}

	public static bool IsSupported()
	{
		// Reports unsupported whenever Settings.Xiaomi is set, whatever Everyplay itself reports.
		return Everyplay.IsSupported() && !Settings.Xiaomi;
	}

	public static bool IsRecSupported()
	{
		return Everyplay.IsRecordingSupported();
	}

	public static bool IsCamSupported()
	{
		return Everyplay.FaceCamIsVideoRecordingSupported() && Everyplay.FaceCamIsAudioRecordingSupported();
	}
}
