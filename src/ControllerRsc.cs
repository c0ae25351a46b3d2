/// <summary>
/// Animator controller resources; the name is the path under "Avatars/Controllers/".
/// </summary>
public enum ControllerRsc
{
	None,
	Robot,
	RobotIntro,
	RobotPrize
}
