/*
 * Keeps its GameObject alive across scene loads. FindPersistentObjects collects the GameObjects of
 * the active PersistentObject components it finds, logs one line for each, and returns them as an
 * array.
 */
using UnityEngine;
using System.Collections.Generic;

public class PersistentObject : MonoBehaviour {

	public bool DEBUG = false;

	//Used by HelpSystem
	[ContextMenu("Help")]
	void	Context_Help()
	{
		HelpSystem.OpenURL( this.GetType().Name );
	}

	void Awake()
	{
		DontDestroyOnLoad( this.gameObject );
	}

	public GameObject[] FindPersistentObjects()
	{
		Object[] p_objects = GameObject.FindObjectsOfType<PersistentObject>();

		List<GameObject> p_list = new List<GameObject>();


		string return_str = "FindPersistentObjects( " + p_objects.Length + " ):\n";

		for( int i = 0; i < p_objects.Length; ++i )
		{
			PersistentObject p_object = p_objects[i] as PersistentObject; 

			// Entries that fail the cast are logged and left out of the result.
			if( p_object != null )
			{
				return_str += "- " + p_object + ": " + p_object.gameObject.name;
				p_list.Add( p_object.gameObject );
			}
			else
			{
				return_str += "- " + p_objects[i] + ": " + "Unable to convert to PersistentObjcet, skipping.";
			}

			return_str += "\n";
		}

		Debug.Log( return_str, this.gameObject );

		return p_list.ToArray();
	}
}
