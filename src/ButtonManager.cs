/*
 * Provides a static button-toggle event, preset to an empty delegate so raising it needs no null
 * check.
 */
using UnityEngine;


public class ButtonManager : MonoBehaviour {

	public delegate void ToggleOnDelegate(GameObject button, bool toggledOn);
	public static ToggleOnDelegate toggleButtonEvent = delegate(GameObject a, bool b) {};
}
