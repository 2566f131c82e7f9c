/*
 * Resets the camera by calling cameraData.ApplyInput when the button is clicked, and on every
 * frame that Z or R is held, because GetKey stays true while a key is down.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZTarget : MonoBehaviour {

	public Button button;
	public CameraData cameraData;
	void Start () {
		button.onClick.AddListener (()=>{Reset();});
	}

	public void Reset () {
		ResetCamera ();
	}
	
	void Update () {
		if(Input.GetKey (KeyCode.Z) || Input.GetKey(KeyCode.R)){
			ResetCamera();
		}
	}
	public void ResetCamera(){
		cameraData.ApplyInput();
	}
}
