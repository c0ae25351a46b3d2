/// <summary>
/// Action a player trigger makes the player do.
/// </summary>
public enum PlayerAction
{
	Cheer,
	CheerFireworks,
	Climb,
	DiveRoll,
	Idle,
	IdleUneasy,
	Jump,
	Run,
	Sidestep
}
