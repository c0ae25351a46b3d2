// Stand-in for the Google Play Games plug-in's GooglePlayGames.PlayGamesUserProfile: a player's name and id.
namespace GooglePlayGames
{
	public class PlayGamesUserProfile : UnityEngine.SocialPlatforms.IUserProfile
	{
		private readonly string displayName;
		private readonly string playerId;

		protected PlayGamesUserProfile(string displayName, string playerId, string avatarUrl)
		{
			this.displayName = displayName;
			this.playerId = playerId;
		}

		public string userName
		{
			get { return displayName; }
		}

		public string id
		{
			get { return playerId; }
		}
	}
}
