/*
 * Converts a Rect between world space and screen space through the given Camera. Two opposite
 * corners are mapped with z of 0, and the rect is rebuilt from their edges; ToScreen and ToWorld
 * pair the corners the same way, top-left and bottom-right.
 */
using UnityEngine;

public static class Camera_Extensions
{
	/// SOURCE:
	/// http://forum.unity3d.com/threads/92453-Extension-methods-in-C
	//Converts the current Rect's world-space values into into screen-space values.
	public static Rect ToScreen( this Rect source_rect, Camera camera )
	{
		//Copy the rect
		Rect new_rect = new Rect( source_rect );

		//Transform the Vectors
		Vector3 min_position = new Vector3( source_rect.x, source_rect.y, 0 );
		min_position = camera.WorldToScreenPoint( min_position );
		new_rect.xMin = min_position.x;
		new_rect.yMax = min_position.y;

		// The source y is taken as the top edge, so the bottom corner lies height below it, as in
		// world space where y grows upward.
		Vector3 max_position = new Vector3( source_rect.x + source_rect.width, source_rect.y - source_rect.height, 0 );
		max_position = camera.WorldToScreenPoint( max_position );
		new_rect.xMax = max_position.x;
		new_rect.yMin = max_position.y;

		return new_rect;
	}


	public static Rect ToWorld( this Rect source_rect, Camera camera )
	{
		Rect new_rect = new Rect();

		Vector3 left_top = new Vector3( source_rect.xMin, source_rect.yMax, 0 );
		// Screen top-left becomes world xMin and yMax, mirroring how ToScreen fills those edges.
		left_top = camera.ScreenToWorldPoint( left_top );
		new_rect.xMin = left_top.x;
		new_rect.yMax = left_top.y;

		Vector3 right_bottom = new Vector3( source_rect.xMax, source_rect.yMin, 0 );
		right_bottom = camera.ScreenToWorldPoint( right_bottom );
		new_rect.xMax = right_bottom.x;
		new_rect.yMin = right_bottom.y;

		return new_rect;
	}
}
