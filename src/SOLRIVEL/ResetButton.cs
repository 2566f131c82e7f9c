using UnityEngine;

namespace SOLRIVEL{
	public class ResetButton : MonoBehaviour {

		public Input_Camera inputCamReference;
		/// <summary>
		/// Makes the same two calls as the R key in Update, so the button and the key give the same
		/// reset.
		/// </summary>
		public void Reset() {
			// Unity also calls Reset when the component is added, before the camera is assigned.
			if (inputCamReference == null) { return; }
			inputCamReference.ResetPanOffset ();
			inputCamReference.ResetTransforms ();
		}
		
		void Update() {
			//Pan Recenter
			if (Input.GetKeyDown (KeyCode.R) ) {
				inputCamReference.ResetPanOffset ();
				inputCamReference.ResetTransforms ();
			}
		}
	}
}
