namespace Crystal
{
	/// <summary>
	/// How a tween group starts: Automatic (the default) runs it when enabled, Scripted waits for a call.
	/// </summary>
	public enum TweenInit
	{
		Automatic,
		Scripted
	}
}
