/*
 * Sets the themed asset's resource name from the chunk resource, when valid, before the base Awake
 * runs.
 */
using UnityEngine;

public class Chunk : ThemedAsset {
    [SerializeField] ChunkRsc RscMesh;
	public Transform Endpoint;

    protected override void Awake() {
		if(ResourceNames.IsValid(RscMesh, this.gameObject)) {
        	RscBase = ResourceNames.Get(RscMesh);
		}

        base.Awake();
    }
}
