// Stand-in for the Google Play Games plug-in's client types (IPlayGamesClient, PlayGamesClientConfiguration, DummyClient, NativeClient, AndroidClient): plain, they do nothing.
namespace GooglePlayGames.BasicApi
{
	public interface IPlayGamesClient
	{
	}

	public struct PlayGamesClientConfiguration
	{
	}

	/// <summary>The editor's client: no Play Games service behind it.</summary>
	public class DummyClient : IPlayGamesClient
	{
	}
}

namespace GooglePlayGames.Android
{
	public class AndroidClient
	{
	}
}

namespace GooglePlayGames.Native
{
	public class NativeClient : GooglePlayGames.BasicApi.IPlayGamesClient
	{
		private readonly GooglePlayGames.BasicApi.PlayGamesClientConfiguration config;
		private readonly GooglePlayGames.Android.AndroidClient clientImpl;

		public NativeClient(GooglePlayGames.BasicApi.PlayGamesClientConfiguration configuration, GooglePlayGames.Android.AndroidClient clientImpl)
		{
			config = configuration;
			this.clientImpl = clientImpl;
		}
	}
}
