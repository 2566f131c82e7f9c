/*
 * Turns a click on this object into a menu-state change for one body part. Start subscribes to the
 * shared single-click event. Each click is checked against this object and an enabled GUI_Object
 * before part picks the menu state name.
 */
using UnityEngine;

public class HotSpotButton : MonoBehaviour {

	public UpgradeableParts part;
	
	void Start () {
		// Removing before adding keeps the handler from being registered twice if Start runs
		// again.
		InputHandler4.singleClickEvent -= SingleClickEvent; 
		InputHandler4.singleClickEvent += SingleClickEvent; 
	}

	// The static event outlives this object, so it lets go of the handler when the object goes.
	void OnDestroy () {
		InputHandler4.singleClickEvent -= SingleClickEvent;
	}

	void SingleClickEvent(GameObject clickedObj, RaycastHit hit)
	{
		// The static event reaches every listener on any click, so clicks on other objects are
		// ignored here.
		if (clickedObj != gameObject) {
			return;
		}

		GUI_Object gui = gameObject.GetComponent <GUI_Object> ();
		Debug.LogFormat (gameObject, "[ {0} ] {1}( {2} ): {3}", gameObject.name, System.Reflection.MethodBase.GetCurrentMethod ().Name, clickedObj.name, gui == null ? "<null>" : "gui");
		if (gui == null) {
			return;
		}

		if (!gui.enabled) {
			return;
		}
		
		// A part value matched by none of the checks below leaves the menu state unchanged.
		if (part == UpgradeableParts.fuelLid) {
			MenuSystem.SetState("BodyUpgrades_FuelLid_MenuState");
		}
		
		if (part == UpgradeableParts.hood) {
			MenuSystem.SetState("BodyUpgrades_Hood_MenuState");
		}
		
		if (part == UpgradeableParts.frontSplitter) {
			MenuSystem.SetState("BodyUpgrades_FrontSplitter_MenuState");
		}
		
		if (part == UpgradeableParts.spoiler) {
			MenuSystem.SetState("BodyUpgrades_Spoiler_MenuState");
		}
		
		if (part == UpgradeableParts.rearBumper) {
			MenuSystem.SetState("BodyUpgrades_RearBumper_MenuState");
		}
		
		if (part == UpgradeableParts.sunRoof) {
			MenuSystem.SetState("BodyUpgrades_SunRoof_MenuState");
		}
		
		if (part ==  UpgradeableParts.sideSkirt) {
			MenuSystem.SetState("BodyUpgrades_SideSkirt_MenuState");
		}
	}
}
