namespace Crystal
{
	/// <summary>
	/// Kind of tween, for log text.
	/// </summary>
	public enum TweenStyle
	{
		Alpha,
		Color,
		Pos,
		Rot,
		Scale
	}
}
