using UnityEngine;

public static class Quaternion_Extensions
{
	// SOURCE: Mathfx. A spring turn that swings past the target and settles on it.
	public static Quaternion Berp( this Quaternion from, Quaternion to, float t )
	{
		return Quaternion.SlerpUnclamped( from, to, Mathfx.Berp( 0f, 1f, t ) );
	}
}
