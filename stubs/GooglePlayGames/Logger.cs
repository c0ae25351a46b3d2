// Stand-in for the Google Play Games plug-in's GooglePlayGames.OurUtils.Logger: debug lines go to the console.
namespace GooglePlayGames.OurUtils
{
	public class Logger
	{
		public static void d(string msg)
		{
			UnityEngine.Debug.Log(" *** [Play Games Plugin] DEBUG: " + msg);
		}
	}
}
