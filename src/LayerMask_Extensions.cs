using UnityEngine;

public static class LayerMask_Extensions
{
	// The mask's value with the bit of layer set: layer 8 adds 256.
	public static int AddLayerMask( this LayerMask mask, int layer )
	{
		return mask.value | ( 1 << layer );
	}
}
