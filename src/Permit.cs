/*
 * Tracks Android runtime permission results for the camera and for audio recording. Request
 * remembers which permission was asked for, and the granter's callback reports the outcome to
 * Result. Result stores the outcome in the matching flag and broadcasts a permit event. The
 * callback carries only a bool, so each result is attributed to the permission from the latest
 * Request call.
 */
using Crystal;
using UnityEngine;

public class Permit : MonoBehaviour
{
	public static bool RecordAudio;

	private static Permission LastRequest;

	public static bool Camera = false;

	private void Awake()
	{
		// The granter is added in Awake, before OnEnable subscribes to its callback.
		gameObject.AddComponent<NoodlePermissionGranter>();
	}

	private void OnEnable()
	{
		NoodlePermissionGranter.PermissionRequestCallback += Result;
	}

	private void OnDisable()
	{
		NoodlePermissionGranter.PermissionRequestCallback -= Result;
	}

	public static bool IsRequired()
	{
        return Application.platform == RuntimePlatform.Android;
	}

	public static void Request(Permission p)
	{
		LastRequest = p;
		NoodlePermissionGranter.GrantPermission(p);
	}

	private void Result(bool granted)
	{
		switch (LastRequest)
		{
		case Permission.CAMERA:
			Camera = granted;
			break;
		case Permission.RECORD_AUDIO:
			RecordAudio = granted;
			break;
		default:
			LogWrap.LogError("Unknown permission type granted: " + LastRequest);
			break;
		}
		LogWrap.LogFormat(LogCat.Game, "Granted permission ID {0}={1}", LastRequest, granted);
		EventManager.FirePermit(new PermitEventArgs(LastRequest, granted));
	}
}
