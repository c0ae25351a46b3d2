// Stand-in for the Everyplay plug-in (gameplay recording and face-cam): the service is gone, so everything reports unsupported, nothing records and no event fires.

public static class Everyplay
{
	public enum FaceCamPreviewOrigin
	{
		BottomLeft
	}

	public delegate void FaceCamPermissionDelegate(bool granted);

	public delegate void FaceCamSessionDelegate();

	/// <summary>
	/// Unlike the real plug-in, which answers FaceCamRequestRecordingPermission through this event,
	/// the stub never raises it, so code waiting here for an answer never continues.
	/// </summary>
	public static event FaceCamPermissionDelegate FaceCamRecordingPermission;

	public static event FaceCamSessionDelegate FaceCamSessionStarted;

	public static event FaceCamSessionDelegate FaceCamSessionStopped;

	public static bool IsSupported() { return false; }

	public static bool IsRecordingSupported() { return false; }

	public static bool FaceCamIsVideoRecordingSupported() { return false; }

	public static bool FaceCamIsAudioRecordingSupported() { return false; }

	public static bool FaceCamIsRecordingPermissionGranted() { return false; }

	public static bool FaceCamIsSessionRunning() { return false; }

	public static bool IsRecording() { return false; }

	public static bool IsPaused() { return false; }

	public static void FaceCamRequestRecordingPermission() { }

	public static void FaceCamStartSession() { }

	public static void FaceCamStopSession() { }

	public static void FaceCamSetPreviewOrigin(FaceCamPreviewOrigin origin) { }

	public static void FaceCamSetPreviewSideWidth(int width) { }

	public static void FaceCamSetPreviewScaleRetina(bool enable) { }

	public static void FaceCamSetPreviewPositionX(int x) { }

	public static void FaceCamSetPreviewPositionY(int y) { }

	public static void StartRecording() { }

	public static void StopRecording() { }

	public static void PauseRecording() { }

	public static void ResumeRecording() { }

	public static void TakeThumbnail() { }

	public static void SetMetadata(string key, object value) { }

	public static void ShowSharingModal() { }

	public static void ShowWithPath(string path) { }
}
