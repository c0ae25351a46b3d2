namespace Crystal
{
	/// <summary>
	/// Logging category; each one has its own static switch in LogWrap.
	/// </summary>
	public enum LogCat
	{
		Audio,
		Capture,
		Crystal,
		Editor,
		Game,
		Input,
		PropAnim,
		Tween,
		Web
	}
}
