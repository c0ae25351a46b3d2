public class Boulder : Mover
{
	protected override void Awake()
	{
		base.Awake();
		base.tag = "Obstacle";
		// Layer 13 replaces the platform or obstacle layer that base.Awake just set.
		Layers.SetLayer(base.gameObject, 13, true);
	}
}
