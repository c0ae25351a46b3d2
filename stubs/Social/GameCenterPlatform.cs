// Stand-in for Unity's UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform: Game Center is not on this machine, so a reset is refused.
using System;

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		public static void ResetAllAchievements(Action<bool> callback)
		{
			if (callback != null)
			{
				callback(false);
			}
		}
	}
}
