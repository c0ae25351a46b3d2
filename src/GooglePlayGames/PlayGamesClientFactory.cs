using UnityEngine;

namespace GooglePlayGames
{
    using Android;
    using BasicApi;
    using OurUtils;
    using Native;

    class PlayGamesClientFactory
    {
        /// <summary>
        /// Gets the platform specific PlayGamesClient implementation for Android.
        /// </summary>
        /// <returns>The platform PlayGames client new.</returns>
        internal static IPlayGamesClient GetPlatformPlayGamesClient(
            PlayGamesClientConfiguration config)
        {
            // In the editor a DummyClient stands in; every other run gets the native client built
            // over AndroidClient.
            if (Application.isEditor)
            {
                Logger.d("Creating IPlayGamesClient in editor, using DummyClient.");
                return new DummyClient();
            }

            Logger.d("Creating Android IPlayGamesClient Client");
            return new NativeClient(config, new AndroidClient());
        }
    }
}
