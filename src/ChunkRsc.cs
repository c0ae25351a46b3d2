/// <summary>
/// Level chunk resources; the name is the path under "Chunks/", so spell it exactly.
/// </summary>
public enum ChunkRsc
{
	None,
	ErrorNotSet,
	Background,
	BigBalls,
	ChallengeWin,
	Crushers,
	Dreadmill,
	Goalposts,
	PendulumHop,
	PendulumRun,
	Sliders,
	SpikePit,
	SpinCycle,
	SuckerPunch,
	SweeperAlley,
	SweeperRush,
	TotemCascade,
	TotemConga
}
