using UnityEngine;

public static class Vector3_Extensions
{
	// SOURCE: Mathfx. Each ease moves every axis by the same eased share of the way; the *Angle forms
	// go the short way round, so 350 to 10 passes through 0.
	public static Vector3 LerpAngle( this Vector3 from, Vector3 to, float t ) { return Ease( from, Turn( from, to ), Mathf.Clamp01( t ) ); }
	public static Vector3 Hermite( this Vector3 from, Vector3 to, float t ) { return Ease( from, to - from, Mathfx.Hermite( 0f, 1f, t ) ); }
	public static Vector3 HermiteAngle( this Vector3 from, Vector3 to, float t ) { return Ease( from, Turn( from, to ), Mathfx.Hermite( 0f, 1f, t ) ); }
	public static Vector3 Sinerp( this Vector3 from, Vector3 to, float t ) { return Ease( from, to - from, Mathfx.Sinerp( 0f, 1f, t ) ); }
	public static Vector3 SinerpAngle( this Vector3 from, Vector3 to, float t ) { return Ease( from, Turn( from, to ), Mathfx.Sinerp( 0f, 1f, t ) ); }
	public static Vector3 Coserp( this Vector3 from, Vector3 to, float t ) { return Ease( from, to - from, Mathfx.Coserp( 0f, 1f, t ) ); }
	public static Vector3 CoserpAngle( this Vector3 from, Vector3 to, float t ) { return Ease( from, Turn( from, to ), Mathfx.Coserp( 0f, 1f, t ) ); }
	public static Vector3 Berp( this Vector3 from, Vector3 to, float t ) { return Ease( from, to - from, Mathfx.Berp( 0f, 1f, t ) ); }
	public static Vector3 Bounce( this Vector3 from, Vector3 to, float t ) { return Ease( from, to - from, Mathfx.Bounce( t ) ); }
	public static Vector3 BounceAngle( this Vector3 from, Vector3 to, float t ) { return Ease( from, Turn( from, to ), Mathfx.Bounce( t ) ); }

	static Vector3 Ease( Vector3 from, Vector3 way, float share ) { return from + way * share; }

	static Vector3 Turn( Vector3 from, Vector3 to )
	{
		return new Vector3( Mathf.DeltaAngle( from.x, to.x ), Mathf.DeltaAngle( from.y, to.y ), Mathf.DeltaAngle( from.z, to.z ) );
	}
}
