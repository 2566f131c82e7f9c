/*
 * Gives Vector2 the Vector3 eases: both points widen to Vector3 with z at 0, the Vector3 ease
 * runs, and its result narrows back to x and y.
 */
using UnityEngine;

public static class Vector2_Extensions
{
	// The Vector3 eases on x and y.
	public static Vector2 Hermite( this Vector2 from, Vector2 to, float t ) { return ( (Vector3)from ).Hermite( to, t ); }
	public static Vector2 Sinerp( this Vector2 from, Vector2 to, float t ) { return ( (Vector3)from ).Sinerp( to, t ); }
	public static Vector2 Coserp( this Vector2 from, Vector2 to, float t ) { return ( (Vector3)from ).Coserp( to, t ); }
	public static Vector2 Berp( this Vector2 from, Vector2 to, float t ) { return ( (Vector3)from ).Berp( to, t ); }
	public static Vector2 Bounce( this Vector2 from, Vector2 to, float t ) { return ( (Vector3)from ).Bounce( to, t ); }
}
