/*
 * Defines a player type that adds nothing to PlayGamesUserProfile except a constructor passing its
 * three values through.
 */
namespace GooglePlayGames.BasicApi.Multiplayer
{
	/// <summary>
	/// Represents a player
	/// </summary>
	public class Player : PlayGamesUserProfile
	{
        /// <summary>
        /// Internal, so only code in this assembly can create a Player.
        /// </summary>
        internal Player(string displayName, string playerId, string avatarUrl)
            : base(displayName, playerId, avatarUrl)
        {
		}
    }
}
