using Crystal;
using UnityEngine;
using UnityEngine.Advertisements;

// ----------------------------------------------------------------------------

// Handles Unity ads (via their own ad network)

public class AdManager : MonoBehaviour
{
	// ------------------------------------------------------------------------
	
	public static bool DebugMode = false; // whether to show test ads every time
	public const bool TestMode = false; // QA only, shouldn't ever need in committed code

	public const string VideoCoinsId = "video_coins"; // Unity video ad from offer-wall button
	public const string VideoReviveId = "video_revive"; // Unity video ad from player revive

	/// <summary>
	/// Cooldown is measured in the seconds of Time.time, so pausing with a time scale of zero also
	/// pauses the cooldown.
	/// </summary>
	private const float Cooldown = 120f; // time to not offer ads after last offer seen (two minutes)

	// Only show offer-wall/revive if this timer not reached
	private static float LastOffer = 0f;
	
	// ------------------------------------------------------------------------
	
	// Identifier of this device
	
	public static string UserId
	{
		get
		{
			// The identifier comes from SystemInfo and is only logged during ads setup.
			return SystemInfo.deviceUniqueIdentifier;
		}
	}
	
	// ------------------------------------------------------------------------

	// To get these game IDs, go to Unity Ad's monetization services page (left menu in editor)
	
	public static string GameIdUnity
	{
		get
		{
			// iOS is checked before the Xiaomi setting, so an iPhone build always uses the iOS ID.
			if(Application.platform == RuntimePlatform.IPhonePlayer) return "YOUR_UNITY_IOS_GAME_ID";
			else if(Settings.Xiaomi) return "YOUR_UNITY_XIAOMI_GAME_ID";
			return "YOUR_UNITY_ANDROID_GAME_ID";
		}
	}
	
	// ------------------------------------------------------------------------

	// Happens after player finished watching Unity ad video
	// See ShowVideo() for more info, this is the callback method
	
	static void OnUnityVideoEnd(ShowResult result)
	{
		// Finished, skipped and failed each fire OnVideoEnd with a matching result, while an
		// unknown result is only logged.
		switch (result)
		{
			case ShowResult.Finished:
				EventManager.FireVideoEnd(new VideoEndEventArgs(VideoResult.Succeeded));
				LogWrap.Log(LogCat.Game, "The Unity ad was successfully shown"); break;
			case ShowResult.Skipped:
				EventManager.FireVideoEnd(new VideoEndEventArgs(VideoResult.Skipped));
				LogWrap.Log(LogCat.Game, "The Unity ad was skipped before reaching the end"); break;
			case ShowResult.Failed:
				EventManager.FireVideoEnd(new VideoEndEventArgs(VideoResult.Failed));
				LogWrap.LogError("The Unity ad failed to be shown"); break;
			default: LogWrap.LogError("Unhandled case in Unity ad result"); break;
		}
		
		// Recording is resumed after every result, matching the pause that ShowVideo applies
		// before the ad.
		if(EveryplayManager.IsPaused())
		{
			EveryplayManager.ResumeRecording();
		}
	}

	// ------------------------------------------------------------------------

	#region Interface

	public static void Init()
	{
		InitUnityAds();
	}
	
	// ------------------------------------------------------------------------	

	// Initialises Unity Ads when supported on this platform

	private static void InitUnityAds()
	{
		// Amazon builds and unsupported platforms skip initialising, so the later readiness checks
		// stay false there.
		if(Advertisement.isSupported && !Settings.Amazon)
		{
			Advertisement.debugMode = DebugMode;
			// TestMode is off for the ad network, and test ads depend only on debugMode.
			Advertisement.Initialize(GameIdUnity, TestMode);
			LogWrap.LogFormat(LogCat.Game, "Unity Ads is v{0} with UserId {1}", Advertisement.version, UserId);
		}
	}

	// ------------------------------------------------------------------------
	
	public static bool IsInit()
	{
		return Advertisement.isInitialized;
	}
	
	// ------------------------------------------------------------------------
	
	public static bool IsSupported()
	{
		return Advertisement.isSupported;
	}

	// ------------------------------------------------------------------------
	
	// When the game wants to know if a video placement in the ad
	// network is loaded and could be shown

	public static bool IsVideoReady(string placementId)
	{
		return Advertisement.IsReady(placementId);
	}
	
	// ------------------------------------------------------------------------

	public static bool IsVideoShowing()
	{
		return Advertisement.isShowing;
	}

	// ------------------------------------------------------------------------

	// Make this call to show the player a video from the ad network
	// Will be assigned OnUnityVideoEnd() as its event callback

	public static void ShowVideo(string placementId)
	{
		// Recording is paused so the ad video is kept out of the capture, and OnUnityVideoEnd
		// resumes it.
		if(EveryplayManager.IsRecording())
		{
			EveryplayManager.PauseRecording();
		}
		
		ShowOptions options = new ShowOptions();
		options.resultCallback = OnUnityVideoEnd;
		
		// Results arrive asynchronously through resultCallback and not as a return value.
		Advertisement.Show(placementId, options);
	}

	// ------------------------------------------------------------------------

	// So we don't show too many ads, use this to ensure we're past a certain
	// threshold before showing any more ads

	public static bool IsCooldownComplete()
	{
		// LastOffer starts at 0, so no offer is possible during the first 120 seconds of play.
		return Time.time - LastOffer > Cooldown;
	}

	// ------------------------------------------------------------------------
	
	// Push LastOffer forward when ad has been shown or cancelled

	public static void ResetCooldown()
	{
		// Nothing in this class calls ResetCooldown, so callers must invoke it after each offer
		// for the cooldown to apply.
		LastOffer = Time.time;
	}

	#endregion
	
	// ------------------------------------------------------------------------
}
