/*
 * Runs scripted camera moves into and out of the car by driving the main camera's TBDragOrbit,
 * door and camera animations, and click blocking on InputHandler4. SwitchToInterior eases the
 * orbit's ideal distance, yaw and pitch toward the entering pose, opens the door, plays a camera
 * clip, closes the door, then ResetInterior re-targets the orbit to the driver. SwitchToExterior
 * runs the reverse and ends with ResetExterior. Each public method fetches TBDragOrbit from
 * mainCamera, so mainCamera must be set first, as AutoConnectTBDragOrbitTarget does.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraManager : UnitySingleton<CameraManager> {

	public Camera mainCamera;
	public Transform exteriorTarget;
	public Transform interiorDriverTarget;
	public Transform interiorPassengerTarget;
	public float transitionSpeed = 1f; // 1, 2
	/// <summary>
	/// Pose vectors are read as x distance, y yaw, z pitch wherever they are used below.
	/// </summary>
	public Vector3 defaultExteriorDistYawPitch;
	public Vector3 defaultInteriorDistYawPitch;
	public Vector3 driverInteriorDistYawPitch;
	public Vector3 enteringCarDistYawPitch;
	public Vector3 exitingCarDistYawPitch;
	TBDragOrbit tbdrag;

	
	public void SwitchToExterior(){
		tbdrag = mainCamera.GetComponent<TBDragOrbit>();
		StartCoroutine(_SwitchToExterior() );
	}
	
	IEnumerator _SwitchToExterior(){
		
		// Clicks stay disabled through all the waits, 5.2 seconds in total, until EnableClicks at
		// the end.
		InputHandler4.DisableClicks();
		
		float lerpIndex = 0;
		Vector3 currentValues = new Vector3(tbdrag.idealDistance, tbdrag.idealYaw, tbdrag.idealPitch);

		UnitySingleton<CarManager>.Instance.leftDoor.GetComponent<Animation>().Play("Left Door Open");

		tbdrag.idealDistance = driverInteriorDistYawPitch.x;
		tbdrag.idealYaw = driverInteriorDistYawPitch.y;
		tbdrag.idealPitch = driverInteriorDistYawPitch.z;

		yield return new WaitForSeconds(1.2f);

		// With the orbit script disabled it stops updating, so the camera clip alone moves the
		// camera.
		tbdrag.enabled = false;
		mainCamera.GetComponent<Animation>().Play("Camera Exit Car");
		
		yield return new WaitForSeconds(2f);

		UnitySingleton<CarManager>.Instance.leftDoor.GetComponent<Animation>().Play("Left Door Close");

		yield return new WaitForSeconds(2f);
		
		ResetExterior();
		tbdrag.enabled = true;
		// Sets only the ideal distance to 4; the current distance stays at the entering pose's x.
		tbdrag.idealDistance = 4f;
		
		InputHandler4.EnableClicks ();
	}

	public void SwitchToInterior(){
		tbdrag = mainCamera.GetComponent<TBDragOrbit>();
		StartCoroutine(_SwitchToInterior() );
	}

	IEnumerator _SwitchToInterior(){

		InputHandler4.DisableClicks();

		float buffer = 0.01f;
		float lerpIndex = 0;
		bool openingDoor = false;
		Vector3 currentValues = new Vector3(tbdrag.idealDistance, tbdrag.idealYaw, tbdrag.idealPitch);

		while (lerpIndex < 1) {
			
			// At transitionSpeed 1 the ease takes about one second; at 2, about half a second.
			lerpIndex += Time.deltaTime * transitionSpeed;
			
			// The loop ends early once the actual distance, yaw and pitch are all within 0.01 of
			// the entering pose.
			if (tbdrag.distance > enteringCarDistYawPitch.x - buffer
			    && tbdrag.distance < enteringCarDistYawPitch.x + buffer
			    && tbdrag.yaw > enteringCarDistYawPitch.y - buffer
			    && tbdrag.yaw < enteringCarDistYawPitch.y + buffer
			    && tbdrag.pitch > enteringCarDistYawPitch.z - buffer
			    && tbdrag.pitch < enteringCarDistYawPitch.z + buffer) {

				lerpIndex = 1;
			}
				
			// Vector3.Slerp treats the packed values as a direction and length, so the components
			// do not move linearly, but at lerpIndex 1 the result is the entering pose.
			Vector3 newValues = Vector3.Slerp(currentValues, enteringCarDistYawPitch, lerpIndex);
			tbdrag.idealDistance = newValues.x;
			tbdrag.idealYaw = newValues.y;
			tbdrag.idealPitch = newValues.z;
			
			yield return new WaitForEndOfFrame();
		}

		UnitySingleton<CarManager>.Instance.leftDoor.GetComponent<Animation>().Play("Left Door Open");

		yield return new WaitForSeconds(1.2f);
		
		tbdrag.enabled = false;
		mainCamera.GetComponent<Animation>().Play("Camera Enter Car");
		
		yield return new WaitForSeconds(3f);
		
		UnitySingleton<CarManager>.Instance.leftDoor.GetComponent<Animation>().Play("Left Door Close");
		
		yield return new WaitForSeconds(3f);
		
		// Reached 7.2 seconds after the ease finishes.
		ResetInterior();
		tbdrag.enabled = true;
		
		InputHandler4.EnableClicks ();
	}

	/// <summary>
	/// Snaps both the current and the ideal values to the entering pose, so the orbit does not
	/// ease, and sets minPitch to 10 and the distance limits to 3 and 8.
	/// </summary>
	public void ResetExterior(){
		tbdrag = mainCamera.GetComponent<TBDragOrbit>();
		tbdrag.target = exteriorTarget;
		tbdrag.minPitch = 10;
		tbdrag.minDistance = 3;
		tbdrag.maxDistance = 8;
		tbdrag.distance = enteringCarDistYawPitch.x;
		tbdrag.yaw = enteringCarDistYawPitch.y;
		tbdrag.pitch = enteringCarDistYawPitch.z;
		tbdrag.idealDistance = enteringCarDistYawPitch.x;
		tbdrag.idealYaw = enteringCarDistYawPitch.y;
		tbdrag.idealPitch = enteringCarDistYawPitch.z;
	}

	/// <summary>
	/// minDistance and maxDistance are both the driver pose's x, which leaves no distance range.
	/// </summary>
	public void ResetInterior(){
		tbdrag = mainCamera.GetComponent<TBDragOrbit>();
		tbdrag.target = interiorDriverTarget;
		tbdrag.minPitch = -10;
		tbdrag.minDistance = driverInteriorDistYawPitch.x;
		tbdrag.maxDistance = driverInteriorDistYawPitch.x;
		tbdrag.distance = driverInteriorDistYawPitch.x;
		tbdrag.yaw = driverInteriorDistYawPitch.y;
		tbdrag.pitch = driverInteriorDistYawPitch.z;
		tbdrag.idealDistance = driverInteriorDistYawPitch.x;
		tbdrag.idealYaw = driverInteriorDistYawPitch.y;
		tbdrag.idealPitch = driverInteriorDistYawPitch.z;
	}
}
