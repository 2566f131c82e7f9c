using UnityEngine;

public static class Vector3_Extensions
{
	// The point with its height dropped to the ground plane.
	public static Vector3 ZeroY( this Vector3 source )
	{
		return new Vector3( source.x, 0f, source.z );
	}

	// Debug arrow from source along direction, with a head of the given size; drawn in the scene view only.
	public static void DrawNormal( this Vector3 source, Vector3 direction, Color colour, float duration = 0f, float size = 0.2f )
	{
		DrawNormal( source, direction, Vector3.up, colour, duration, size );
	}

	public static void DrawNormal( this Vector3 source, Vector3 direction, Vector3 up, Color colour, float duration = 0f, float size = 0.2f )
	{
		Vector3 tip = source + direction;
		Vector3 side = Vector3.Cross( direction.normalized, up ).normalized * size;
		Vector3 back = -direction.normalized * size;
		Debug.DrawLine( source, tip, colour, duration );
		Debug.DrawLine( tip, tip + back + side, colour, duration );
		Debug.DrawLine( tip, tip + back - side, colour, duration );
	}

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
