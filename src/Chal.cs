/// <summary>
/// Stage of a challenge, sent with challenge events.
/// </summary>
public enum Chal
{
	Start,
	Complete,
	End
}
