/*
InputHandler
------------
Manages clicks inside Unity.
*/

using UnityEngine;

/// <summary>
/// Singleton that each frame raycasts the mouse from every configured camera and raises static
/// click events.
/// </summary>
public class InputHandler4 : UnitySingleton<InputHandler4> {
	
	// messages
	public delegate void doubleClickDelegate(GameObject obj,RaycastHit hit);
	public delegate void singleClickDelegate(GameObject obj,RaycastHit hit);
	public delegate void singleReleaseDelegate(GameObject obj,RaycastHit hit);
	public delegate void whileMouseDownDelegate(GameObject obj,RaycastHit hit);
	
	// messages
	public static singleClickDelegate singleClickEvent;
	public static doubleClickDelegate doubleClickEvent;
	public static singleReleaseDelegate singleReleaseEvent;
	public static whileMouseDownDelegate whileMouseDownEvent;

	// editor variables
	[InputCamera]
	public InputCameraItem[] 	cameras;
	public float 				doubleClickMaxTime = 0.5f;
	public bool 				debugClickedObject;
	public bool 				enable_drag;
	public bool 				was_clicked;
	
	// locals
	GameObject 					lastClickedObj;
	float 						lastClickTime;
	[HideInInspector]
	public static bool 			canClick = true;
	static float 				canClickAgainTime;
	
	[ContextMenu("Help")]
	void Context_Help() {	Application.OpenURL("http://guiwiki.example/wiki/index.php/" + GetType().Name );	}
	
	// system functions
	void Start() { }
	// main function
	void Update () {  checkForClick();  }
	
	// check the unity input system for a click
	void checkForClick() {

		// While clicks are paused, this is where the timer can lift the pause.
		if( canClick == false ) {
			if( CheckForAbilityToClick() == false ) {
				was_clicked = false;
				return;
			}
		}
		
		
		// was_clicked is set only when the press hit something, so drag and release events only
		// follow a press that did.
		if (Input.GetMouseButtonDown(0))
		{
			if( sendRaycast() == true ) {
				 was_clicked = true;
			}
		} else if( Input.GetMouseButton(0) ) {
			if( enable_drag == true && was_clicked == true ) {
				if( sendRaycast( false, true ) == true ) { }
			}
			
		} else {
			// The release raycast runs on the first frame the button is up. It fires only if the
			// pointer is over something then, which may be a different object.
			if( was_clicked == true ) {
				sendRaycast( true );
			}
			was_clicked = false;
		}
	}
	
	// determine if last click was a double or single
	bool checkDoubleClick(GameObject clickedObj)
	{
		// diff will be time between last two clicks
		float diff = Time.time - lastClickTime;
			
		// check to see if that time is within limit constraint
		if (diff <= doubleClickMaxTime) {
			lastClickTime = Time.time;
			
			if (lastClickedObj == null) {
				lastClickedObj = clickedObj;
				return false;
			} else if (lastClickedObj == clickedObj) {
				lastClickedObj = clickedObj;
				return true;
			} else {
				lastClickedObj = clickedObj;
				return false;
			}
		} else {
			lastClickTime = Time.time;
			lastClickedObj = clickedObj;
		}
		
		return false;
	}
	
	// send a raycast in the direction of the mouse to detect what buttons were clicked
	bool sendRaycast(bool is_release = false, bool while_down = false) {
		
		// loop through available cameras to detect where mouse is being clicked
		for( int i = 0; i < cameras.Length; i++ ) {
			
			// locals
			Camera myCam = cameras[i].GetCamera();
			LayerMask myMask = cameras[i].GetMask();
			float myDist = cameras[i].GetDistance();
				
			// Do the detection based on the ray cast from the camera
			Ray ray = myCam.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if( Physics.Raycast(ray, out hit, myDist, myMask) ) {
				
				if( debugClickedObject == true ) {
					Debug.Log("InputHandler Click Debug: " + hit.collider.gameObject.name);
				}
				
				if(while_down == true) {
					if( whileMouseDownEvent != null ) { whileMouseDownEvent(hit.collider.gameObject,hit); }
					
				} else if(is_release == true) {
					if( singleReleaseEvent != null ) { singleReleaseEvent(hit.collider.gameObject,hit); }
					
				} else {
					// determine if double or single click before sending out message
					if(checkDoubleClick(hit.collider.gameObject) == false ) {
						if( singleClickEvent != null ) { singleClickEvent(hit.collider.gameObject,hit); }
					} else {
						if( doubleClickEvent != null ) { doubleClickEvent(hit.collider.gameObject,hit); }
						else {  if( singleClickEvent != null ) { singleClickEvent(hit.collider.gameObject,hit); }  }
					}
				}

				return true;
			}
		}
		
		return false;
	}
	
	
	
	// function to disable clicks for particular amount of time
	public static void TimedDisableClicks( float time = 1.0f ) {

		// A pending longer pause is never shortened. If the pause lasts until 12 s, a 1 s pause
		// requested at 10 s is ignored.
		if( (Time.time + time) < canClickAgainTime ) { return; }
		
		canClick = false;
		
		canClickAgainTime = Time.time + time;
	}

	public static void DisableClicks() {
		// a little hack to disable the 'internal timer' from enabling clicks ;)
		canClick = false;
		// Time.time will not reach this value, so only EnableClicks lifts the pause.
		canClickAgainTime = 10000000000.0f;
	}

	public static void EnableClicks() {
		canClick = true;
		canClickAgainTime = 0.0f;
	}
	
	// check to see if enough time has elapsed to actually enable clicking
	bool CheckForAbilityToClick() {
		
		if( canClickAgainTime < Time.time ) {
			canClick = true;
			canClickAgainTime = 0.0f;
			return true;
		}
		
		return false;
	}

	//
	// Static Functions
	//
	
	public static void SetDoubleClickTime( float new_doubleClickMaxTime ) { UnitySingleton<InputHandler4>.Instance.doubleClickMaxTime = new_doubleClickMaxTime; }
	public static float GetDoubleClickTime() { return UnitySingleton<InputHandler4>.Instance.doubleClickMaxTime; }
	
	public static Camera GetCamera( int index ) { return UnitySingleton<InputHandler4>.Instance.cameras[index].GetCamera(); }
	public static void SetCamera( int index, Camera new_camera ) { UnitySingleton<InputHandler4>.Instance.cameras[index].SetCamera(new_camera); }
	public static InputCameraItem GetCameraItem( int index ) { return UnitySingleton<InputHandler4>.Instance.cameras[index]; }
	public static InputCameraItem GetCameraItem( string camera_name ) { return UnitySingleton<InputHandler4>.Instance.cameras[FindCameraIndex(camera_name)]; }
	
	/// <summary>
	/// Case-insensitive name match. nth counts matches from zero. Returns -1 when there is no
	/// match.
	/// </summary>
	public static int FindCameraIndex( string camera_name, int nth = 0 ) {
		int count = 0;
		for( int i = 0; i < UnitySingleton<InputHandler4>.Instance.cameras.Length; ++i ) {
			
			if( UnitySingleton<InputHandler4>.Instance.cameras[i].GetCamera().name.ToLower() == camera_name.ToLower() ) {
				if( count == nth ) { return i; }
				++count;
			}
		}
		
		return -1;
	}
	
	public static LayerMask GetMask( int index ) { return UnitySingleton<InputHandler4>.Instance.cameras[index].GetMask(); }
	
	public static void SetMask( string camera_name, string new_mask_name ) {
		
		int index = FindCameraIndex( camera_name );
		
		if( index != -1 ) {
			UnitySingleton<InputHandler4>.Instance.cameras[index].SetMask( LayerMask.NameToLayer(new_mask_name) );
		}
	}
	
	
}
