// Stand-in for the Google Play Games plug-in's GooglePlayGames.PlayGamesUserProfile: a player's name, id and avatar address.
namespace GooglePlayGames
{
	public class PlayGamesUserProfile : UnityEngine.SocialPlatforms.IUserProfile
	{
		private readonly string displayName;
		private readonly string playerId;
		private readonly string avatarUrl;

		protected PlayGamesUserProfile(string displayName, string playerId, string avatarUrl)
		{
			this.displayName = displayName;
			this.playerId = playerId;
			this.avatarUrl = avatarUrl;
		}

		public string userName
		{
			get { return displayName; }
		}

		public string id
		{
			get { return playerId; }
		}

		public string AvatarURL
		{
			get { return avatarUrl; }
		}
	}
}
