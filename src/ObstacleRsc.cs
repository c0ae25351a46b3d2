/// <summary>
/// Obstacle resources; the name is the path under "Obstacles/".
/// </summary>
public enum ObstacleRsc
{
	None,
	BigBall,
	Crusher
}
