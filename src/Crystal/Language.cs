namespace Crystal
{
	/// <summary>
	/// Game language. Names are the LocTable element names and sprite suffixes.
	/// Stored as an int under PlayerPrefs "Loc": 0 stays undefined, meaning not chosen yet.
	/// </summary>
	public enum Language
	{
		arSA = 1,
		deDE,
		enUS,
		esES,
		frFR,
		idID,
		itIT,
		jaJP,
		koKR,
		ptBR,
		ruRU,
		zhCHS
	}
}
