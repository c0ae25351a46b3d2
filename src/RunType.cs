/// <summary>
/// Run animation, cast to int for the Animator parameter.
/// </summary>
public enum RunType
{
	Normal,
	Sidestep
}
