// Stand-in for Unity Ads 2.x (UnityEngine.Advertisements): no ad is ready unless a test arms one with the result it will end with.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public const string version = "2.0";

		private static ShowResult? Armed;

		/// <summary>
		/// Ads are supported here, as in the Unity Editor.
		/// </summary>
		public static bool isSupported { get { return true; } }

		public static bool isInitialized { get; private set; }

		public static bool isShowing { get; private set; }

		public static bool debugMode { get; set; }

		public static void Initialize(string gameId, bool testMode)
		{
			isInitialized = true;
		}

		/// <summary>
		/// Test hook: makes one ad ready for any placement; the next Show ends with this result.
		/// </summary>
		public static void Arm(ShowResult result)
		{
			Armed = result;
		}

		/// <summary>
		/// Test hook: no ad is ready again.
		/// </summary>
		public static void Disarm()
		{
			Armed = null;
		}

		public static bool IsReady(string placementId)
		{
			return isInitialized && Armed.HasValue;
		}

		/// <summary>
		/// Shows the armed ad and answers its result at once, then no ad is ready; with no ad ready,
		/// answers Failed.
		/// </summary>
		public static void Show(string placementId, ShowOptions showOptions)
		{
			ShowResult result = ShowResult.Failed;
			if (IsReady(placementId))
			{
				result = Armed.Value;
				Armed = null;
			}
			if (showOptions != null && showOptions.resultCallback != null)
			{
				isShowing = true;
				try
				{
					showOptions.resultCallback(result);
				}
				finally
				{
					isShowing = false;
				}
			}
		}
	}
}
