/*
 * Themed static prop whose Awake sets the mesh path before the base loads it.
 */
using UnityEngine;

public class Prop : ThemedAsset
{
	[SerializeField] private PropRsc RscMesh;

	protected override void Awake()
	{
		if (ResourceNames.IsValid(RscMesh, gameObject))
		{
			RscBase = ResourceNames.Get(RscMesh);
		}

		base.Awake();
	}
}
