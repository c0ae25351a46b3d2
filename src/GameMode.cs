/// <summary>
/// Game mode, stored as an int under "ffc41000".
/// </summary>
public enum GameMode
{
	Endless,
	Challenge,
	Scream,
	Versus
}
