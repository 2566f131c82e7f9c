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
}
