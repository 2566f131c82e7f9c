/*
 * Asks Input_Touch to rebuild its canvas list each time this object is enabled or disabled, and
 * logs the object's name each time.
 */
using UnityEngine;
using UnityEngine.UI;
using SOLRIVEL;

public class CanvasUpdate : MonoBehaviour {

	void OnEnable(){
		Debug.Log ("[ " + gameObject.name + " ] CanvasUpdate()");

		Input_Touch.UpdateCanvasList ();
	}

	void OnDisable() {
		Debug.Log ("[ " + gameObject.name + " ] CanvasUpdate()");

		Input_Touch.UpdateCanvasList ();
	}
}
