/// <summary>
/// Prop resources; the name is the path under "Props/".
/// </summary>
public enum PropRsc
{
	None,
	Foe
}
