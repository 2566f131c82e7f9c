using UnityEngine;


public class ButtonScale : MonoBehaviour {


	public float toggledScaleMultiplier = 0.7f;
	public bool toggledOnStart = false; // this is if we need to initialize the component to show it toggled on

	Vector3 savedScale;
	
	void Start () {
		
		// Captured once, so both states scale from the original. With 0.7, a scale of 1 goes to
		// 0.7 and back to 1 without compounding.
		savedScale = gameObject.transform.localScale;
		
		ButtonManager.toggleButtonEvent -= ToggleEvent;
		ButtonManager.toggleButtonEvent += ToggleEvent;

		if (toggledOnStart){
			Vector3 toggledScale = savedScale * toggledScaleMultiplier;
			gameObject.transform.localScale = toggledScale;
		}
	}

	// The static event outlives this object, so it lets go of the handler when the object goes.
	void OnDestroy () {
		ButtonManager.toggleButtonEvent -= ToggleEvent;
	}

	void ToggleEvent(GameObject button, bool toggledOn){

		// Every ButtonScale receives every toggle, so only the named button reacts.
		if (button == gameObject) {

			if (toggledOn) {
				
				Vector3 toggledScale = savedScale * toggledScaleMultiplier;
				gameObject.ScaleTo (toggledScale, 0.2f, 0f); // animate it

			} else {

				gameObject.ScaleTo (savedScale, 0.2f, 0f); // animate it
			}
		}
	}
}
