/// <summary>
/// Art theme; its name is appended to resource paths.
/// </summary>
public enum ThemeRsc
{
	Default
}
