using System.Collections.Generic;
using UnityEngine;

public static class GameObject_Extensions
{
	// The object itself and every object under it, inactive ones included, parents before children.
	public static GameObject[] GetAllChildren( this GameObject source )
	{
		return GetAllChildrenAsList( source ).ToArray();
	}

	public static List<GameObject> GetAllChildrenAsList( GameObject source )
	{
		List<GameObject> children = new List<GameObject>();
		foreach ( Transform child in source.GetComponentsInChildren<Transform>( true ) )
		{
			children.Add( child.gameObject );
		}
		return children;
	}

	// Puts the object and everything under it on the layer.
	public static void SetLayer( this GameObject source, int layer )
	{
		foreach ( GameObject child in source.GetAllChildren() )
		{
			child.layer = layer;
		}
	}

	public static void ResetLocalTransforms( this GameObject source )
	{
		source.transform.localPosition = Vector3.zero;
		source.transform.localRotation = Quaternion.identity;
		source.transform.localScale = Vector3.one;
	}

	public static T GetOrAddComponent<T>( this GameObject source ) where T : Component
	{
		T component = source.GetComponent<T>();
		return component != null ? component : source.AddComponent<T>();
	}

	// A value of the world-space box around the object's renderers (its colliders instead with collision_only, both with
	// include_colliders), and its children's with get_children. Inactive objects and disabled renderers or colliders
	// count only with include_inactive; the objects in ignore_objs, and all below them, are left out. With nothing to
	// measure the box is the object's position, of size zero.
	public static Vector3 GetBounds( this GameObject source, BoundsType type, bool get_children = true, bool collision_only = false, bool include_inactive = false, bool include_colliders = false, GameObject[] ignore_objs = null )
	{
		List<GameObject> ignored = new List<GameObject>();
		if ( ignore_objs != null )
		{
			foreach ( GameObject obj in ignore_objs )
			{
				if ( obj != null ) ignored.AddRange( obj.GetAllChildren() );
			}
		}

		Bounds bounds = new Bounds( source.transform.position, Vector3.zero );
		bool found = false;
		foreach ( GameObject obj in get_children ? source.GetAllChildren() : new GameObject[] { source } )
		{
			if ( ignored.Contains( obj ) || ( !include_inactive && !obj.activeInHierarchy ) ) continue;
			List<Bounds> parts = new List<Bounds>();
			if ( !collision_only )
			{
				foreach ( Renderer r in obj.GetComponents<Renderer>() ) if ( include_inactive || r.enabled ) parts.Add( r.bounds );
			}
			if ( collision_only || include_colliders )
			{
				foreach ( Collider c in obj.GetComponents<Collider>() ) if ( include_inactive || c.enabled ) parts.Add( c.bounds );
			}
			foreach ( Bounds b in parts )
			{
				if ( found ) bounds.Encapsulate( b );
				else bounds = b;
				found = true;
			}
		}

		switch ( type )
		{
			case BoundsType.center: return bounds.center;
			case BoundsType.minimum: return bounds.min;
			case BoundsType.maximum: return bounds.max;
			case BoundsType.extents: return bounds.extents;
			default: return bounds.size;
		}
	}
}

public enum BoundsType { center, size, minimum, maximum, extents }
