namespace Crystal
{
	/// <summary>
	/// Audio category, muted separately through AudioWrap.MuteMusic and MuteSfx.
	/// </summary>
	public enum AudCat
	{
		Music,
		Sfx
	}
}
