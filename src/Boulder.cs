public class Boulder : Mover
{
	protected override void Awake()
	{
		base.Awake();
		base.tag = "Obstacle";
		// The Boulder layer replaces the platform or obstacle layer that base.Awake just set.
		Layers.SetLayer(base.gameObject, Layers.Boulder, true);
	}
}
