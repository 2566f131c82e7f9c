using UnityEngine;

public static class GameObject_Extensions
{
	// The object itself and every object below it, active or not, parents before their children.
	public static GameObject[] GetAllChildren( this GameObject obj )
	{
		Transform[] all = obj.GetComponentsInChildren<Transform>( true );
		GameObject[] children = new GameObject[all.Length];
		for( int i = 0; i < all.Length; i++ )
		{
			children[i] = all[i].gameObject;
		}
		return children;
	}
}
