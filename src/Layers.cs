using UnityEngine;

public static class Layers {
	
	public const int Water 			= 4;	// Unity's built-in layer
	public const int Environment 	= 8;
	public const int Obstacle 		= 9;
	public const int Player 		= 10;
	public const int Trigger 		= 11;
	public const int Foe 			= 12;
	public const int Boulder        = 13;
	public const int FX 			= 14;

	// Used for object raycasting passthrough
	public static int GetLayerMask (int layerId) {
		// Layer ids must be 0 to 31 to fit one bit of the mask.
		return 1 << layerId;
	}

    // Used for object raycasting passthrough
    public static int GetLayerMask(int[] layerIds) {
        int mask = 0;
        for (int i = 0; i < layerIds.Length; i++) {
            // Bits are added, so a layer listed twice carries into the next bit; pass each id
            // once.
            mask += 1 << layerIds[i];
        }
        return mask;
    }

	public static void SetLayer (GameObject obj, int layerId, bool recurseChildren) {
		// Set the layer on the object and all its children
		if(recurseChildren) {
			// GetComponentsInChildren includes the root and only active children by default.
			Transform[] objs = obj.GetComponentsInChildren<Transform>();
			foreach(Transform childTfm in objs) {
				childTfm.gameObject.layer = layerId;
			}
		}
		// Otherwise, set the layer on the object itself only
		else {
			obj.layer = layerId;
		}
	}
}
