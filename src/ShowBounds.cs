/*
 * Draws editor gizmos for the combined bounds of this object. The bounds can include children, be
 * limited to colliders, and skip the objects in ignore_objs. InitializeBounds caches min, max,
 * center, size and extents. OnDrawGizmos recomputes them only on the first pass or when
 * constant_update is set, then draws a wire box, an enclosing sphere, and lines from the center.
 */
using UnityEngine;

public class ShowBounds : MonoBehaviour {

	public bool display_bounds;
	/// <summary>
	/// False until InitializeBounds has run. It is private and not serialized, so a fresh instance
	/// always recomputes.
	/// </summary>
	private bool init_bounds;

	public bool constant_update;
	public bool collision_only;
	public GameObject[] ignore_objs;

	public bool show_bounds = true;
	public Color wire_colour = new Color( 0, 1, 0, 0.5f );
	public bool show_spherebounds = true;
	public Color sphere_colour = new Color( 0, 0.5f, 0.5f, 0.5f );
	public bool show_min = true;
	public Color min_colour = new Color ( 0, 1, 1, 0.5f );
	public bool show_max = true;
	public Color max_colour = new Color ( 0, 0, 1, 0.5f );
	public bool show_extents = true;
	public Color extents_colour = new Color( 1, 1, 0, 0.5f ); 

	public bool get_children = true;

	public Vector3 min = Vector3.zero;
	public Vector3 max = Vector3.zero;
	public Vector3 center = Vector3.zero;
	public Vector3 size = Vector3.zero;
	public Vector3 extents = Vector3.zero;

	[ContextMenu("Help")]
	public void Context_Help() { HelpSystem.OpenURL(GetType().Name); }

	void OnDrawGizmos() {
		if ( display_bounds == false ) { return; }

		// Without constant_update, moving or resizing the object leaves the cached bounds stale
		// until InitializeBounds runs again.
		if ( init_bounds == false || constant_update == true ) { InitializeBounds(); }

		// Show bounds
		if ( show_bounds == true ) {
			Gizmos.color = wire_colour;
			Gizmos.DrawWireCube( center, size );
		}

		// Show spherebounds
		if ( show_spherebounds == true ) {
			Gizmos.color = sphere_colour;
			// The radius is the distance from center to the max corner: with center at the origin
			// and max at (1,1,1), it is about 1.73, which encloses the box.
			Gizmos.DrawWireSphere( center, (max - center).magnitude );
		}
		
		// Show min
		if ( show_min == true ) {
			Vector3_Extensions.DrawNormal( center, (min - center), min_colour, 0.0f, 0.2f );
		}

		// Show max
		if ( show_max == true ) {
			Vector3_Extensions.DrawNormal( center, (max - center), max_colour, 0.0f, 0.2f );
		}
			
		// Show extents
		if ( show_extents == true ) {
			// (center+v)-center is just v, so these six lines run from the center along plus and
			// minus x, y and z, each by that axis's extent.
			Vector3_Extensions.DrawNormal( center, (center+new Vector3(extents.x,0,0))-center, Vector3.up, extents_colour, 0.0f, 0.2f );
			Vector3_Extensions.DrawNormal( center, (center-new Vector3(extents.x,0,0))-center, Vector3.up, extents_colour, 0.0f, 0.2f );
			Vector3_Extensions.DrawNormal( center, (center+new Vector3(0,extents.y,0))-center, Vector3.forward, extents_colour, 0.0f, 0.2f );
			Vector3_Extensions.DrawNormal( center, (center-new Vector3(0,extents.y,0))-center, Vector3.forward, extents_colour, 0.0f, 0.2f );
			Vector3_Extensions.DrawNormal( center, (center+new Vector3(0,0,extents.z))-center, Vector3.up, extents_colour, 0.0f, 0.2f );
			Vector3_Extensions.DrawNormal( center, (center-new Vector3(0,0,extents.z))-center, Vector3.up, extents_colour, 0.0f, 0.2f );
		}
	}

	public void InitializeBounds() {
		// Each value comes from a separate GetBounds call with identical options, so all five
		// follow the same child, collider and ignore rules.
		min = gameObject.GetBounds( BoundsType.minimum, get_children, collision_only, false, false, ignore_objs );
		max = gameObject.GetBounds( BoundsType.maximum, get_children, collision_only, false, false, ignore_objs );
		center = gameObject.GetBounds( BoundsType.center, get_children, collision_only, false, false, ignore_objs );
		size = gameObject.GetBounds( BoundsType.size, get_children, collision_only, false, false, ignore_objs );
		extents = gameObject.GetBounds( BoundsType.extents, get_children, collision_only, false, false, ignore_objs );
		init_bounds = true;
	}
}
