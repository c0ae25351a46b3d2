/// <summary>
/// Idle animation, cast to int for the Animator parameter.
/// </summary>
public enum IdleType
{
	Normal,
	Uneasy
}
