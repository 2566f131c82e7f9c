/*
 * Works as one of a group of camera-mode buttons. Clicking one switches the camera manager to
 * interior or exterior view and fades that button yellow. Every other button in the group sees the
 * same click and fades back to black.
 */
using UnityEngine;

public class InteriorExteriorButton : MonoBehaviour
{
	public bool isActive;
	public CameraModes cameraMode = CameraModes.exterior;

	public enum CameraModes
	{
		interior,
		exterior
	}

	void Start ()
	{
		InputHandler4.singleClickEvent -= SingleClickEvent; 
		InputHandler4.singleClickEvent += SingleClickEvent; 
	}

	// The static event outlives this object, so it lets go of the handler when the object goes.
	void OnDestroy ()
	{
		InputHandler4.singleClickEvent -= SingleClickEvent;
	}

	void SingleClickEvent (GameObject clickedObj, RaycastHit hit)
	{

		if (clickedObj != gameObject) {
			// Clicks on objects that are not camera buttons leave this button's state alone.
			InteriorExteriorButton otherButton = clickedObj.GetComponent<InteriorExteriorButton> ();
			if (otherButton) {
				isActive = false;
				iTween.ColorTo (gameObject, iTween.Hash ("color", new Color (0, 0, 0), "time", 0.5f));
			}
			return;
		}

		// An already active button ignores repeat clicks, so the camera is not switched again.
		if (isActive) {
			return;
		}

		if (cameraMode == CameraModes.exterior) 
		{
			UnitySingleton<CameraManager>.Instance.SwitchToExterior ();
		} else if (cameraMode == CameraModes.interior) 
		{
			UnitySingleton<CameraManager>.Instance.SwitchToInterior ();
		}

		isActive = true;
		// Colour channels run from 0 to 1, so 234f / 255f gives the green channel as a byte
		// fraction.
		iTween.ColorTo (gameObject, iTween.Hash ("color", new Color (1, 234f / 255f, 0), "time", 0.5f));
	}

	/// <summary>
	/// Sets the colour at once rather than fading, and switches no camera.
	/// </summary>
	public void ToggleButton (bool active)
	{
		isActive = active;

		if (active) {
			GetComponent<Renderer> ().material.color = new Color (1f, 234f / 255f, 0f);
		} else {
			GetComponent<Renderer> ().material.color = new Color (0f, 0f, 0f);
		}
	}
}
