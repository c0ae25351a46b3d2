// Stand-in for Unity Channel's login (UnityEngine.Store): the service initialises, but every login is refused.

namespace UnityEngine.Store
{
	public class AppInfo
	{
		public string appId;

		public string appKey;

		public string clientId;

		public string clientKey;
	}

	public class UserInfo
	{
		public string channel;

		public string userId;
	}

	public interface ILoginListener
	{
		void OnInitialized();

		void OnInitializeFailed(string message);

		void OnLogin(UserInfo userInfo);

		void OnLoginFailed(string message);
	}

	public static class StoreService
	{
		public const string LoginRefused = "Unity Channel login is not available";

		/// <summary>
		/// Answers OnInitialized at once.
		/// </summary>
		public static void Initialize(AppInfo appInfo, ILoginListener listener)
		{
			listener.OnInitialized();
		}

		/// <summary>
		/// Always refuses: answers OnLoginFailed at once.
		/// </summary>
		public static void Login(ILoginListener listener)
		{
			listener.OnLoginFailed(LoginRefused);
		}
	}
}
