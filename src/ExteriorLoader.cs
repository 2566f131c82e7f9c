/*
 * Shows the first pooled instance of the prefab at index, placed at startPosition. Left and Right
 * cycle through models. Up and Down, only while a model is loaded, run ActivateLoader and then
 * unload this loader's model.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class ExteriorLoader : BaseLoader {
	public override void Start () {
		base.Start();
	}

	public override void Load (){
		if (objectPrefabs.Any()) {
			// The instance stays in its pool list, so the same object is reused on every load.
			lastLoadedObject = pooledObjects[index].objects[0].obj;
			lastLoadedObject.transform.position = startPosition;
			lastLoadedObject.SetActive (true);
			recentlyLoaded = true;
		}
		base.Load();
	}

	void Update () {
		//Exterior keymaps
		//Left
		if (Input.GetKeyDown (KeyCode.LeftArrow)) {
			MoveIndex(-1);
			ActivateLoader();
		}
		//Right
		if (Input.GetKeyDown (KeyCode.RightArrow)) {
			MoveIndex(1);
			ActivateLoader();
		}
		//Up
		if (Input.GetKeyDown (KeyCode.UpArrow) && recentlyLoaded) {
			ActivateLoader();
			Unload();
		}
		//Down
		if (Input.GetKeyDown (KeyCode.DownArrow) && recentlyLoaded) {
			ActivateLoader();
			Unload();
		}
	}
}
