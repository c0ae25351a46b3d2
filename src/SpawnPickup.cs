/*
 * Pickup spawn point that resolves the pickup path before the base Awake may start spawning.
 */
using UnityEngine;

public class SpawnPickup : SpawnPoint
{
	[SerializeField] private PickupRsc Rsc;

	protected override void Awake()
	{
		if (ActivateOnLoad)
		{
			SetRsc(Rsc);
		}

		base.Awake();
	}

	public void SetRsc(PickupRsc rsc)
	{
		Rsc = rsc;

		if (ResourceNames.IsValid(Rsc, gameObject))
		{
			RscString = ResourceNames.Get(Rsc);
		}
	}
}
