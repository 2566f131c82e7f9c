/*
 * On wake, points this object's TBDragOrbit at the exterior target and registers its Camera with
 * CameraManager and InputHandler4's camera slot 1.
 */
using UnityEngine;


public class AutoConnectTBDragOrbitTarget : MonoBehaviour {

	void Awake () {
		GetComponent<TBDragOrbit>().target = UnitySingleton<CameraManager>.Instance.exteriorTarget;
		UnitySingleton<CameraManager>.Instance.mainCamera = GetComponent<Camera>();
		UnitySingleton<InputHandler4>.Instance.cameras[1].SetCamera(gameObject);
	}
}
