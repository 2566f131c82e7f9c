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
}
