/*
 * Shows either a stock or an upgraded object for one car part, switching when CarManager raises
 * the matching static change event. Start subscribes to seven static events. Each handler compares
 * the event with the part field and acts only on a match, then TogglePart activates one object and
 * deactivates the other. Many instances can listen to the same events, each filtering by its own
 * part.
 */
using UnityEngine;


public class BodyUpgrades : MonoBehaviour {

	public GameObject stockObj;
	public GameObject upgradedObj;
	/// <summary>
	/// Selects which of the seven events this instance reacts to; events for any other part are
	/// ignored.
	/// </summary>
	public UpgradeableParts part;
	
	void Start () {

		// Removing before adding keeps each handler registered at most once on the static event,
		// even if it is already there.
		CarManager.frontSplitterChangeEvent -= FrontSplitterChangeEvent;
		CarManager.frontSplitterChangeEvent += FrontSplitterChangeEvent;

		CarManager.hoodChangeEvent -= HoodChangeEvent;
		CarManager.hoodChangeEvent += HoodChangeEvent;

		CarManager.spoilerChangeEvent -= SpoilerChangeEvent;
		CarManager.spoilerChangeEvent += SpoilerChangeEvent;

		CarManager.fuelLidChangeEvent -= FuelLidChangeEvent;
		CarManager.fuelLidChangeEvent += FuelLidChangeEvent;

		CarManager.rearBumperChangeEvent -= RearBumperChangeEvent;
		CarManager.rearBumperChangeEvent += RearBumperChangeEvent;

		CarManager.sideSkirtChangeEvent -= SideSkirtChangeEvent;
		CarManager.sideSkirtChangeEvent += SideSkirtChangeEvent;

		CarManager.sunRoofChangeEvent -= SunRoofChangeEvent;
		CarManager.sunRoofChangeEvent += SunRoofChangeEvent;
	}

	// The static events outlive this object, so it lets go of its handlers when the object goes.
	void OnDestroy () {
		CarManager.frontSplitterChangeEvent -= FrontSplitterChangeEvent;
		CarManager.hoodChangeEvent -= HoodChangeEvent;
		CarManager.spoilerChangeEvent -= SpoilerChangeEvent;
		CarManager.fuelLidChangeEvent -= FuelLidChangeEvent;
		CarManager.rearBumperChangeEvent -= RearBumperChangeEvent;
		CarManager.sideSkirtChangeEvent -= SideSkirtChangeEvent;
		CarManager.sunRoofChangeEvent -= SunRoofChangeEvent;
	}

	/// <summary>
	/// Either object may be left unassigned, and a missing one is skipped. With upgraded true,
	/// stock is hidden and upgraded shown; with false, the reverse.
	/// </summary>
	void TogglePart(bool upgraded){

		if (stockObj) {
			stockObj.SetActive (!upgraded);
		}
		if (upgradedObj) {
			upgradedObj.SetActive (upgraded);
		}
	}

	void FrontSplitterChangeEvent(bool upgraded){
		if (part == UpgradeableParts.frontSplitter) {
			TogglePart (upgraded);
		}
	}

	void HoodChangeEvent(bool upgraded){
		if (part == UpgradeableParts.hood) {
			TogglePart (upgraded);
		}
	}

	void SpoilerChangeEvent(bool upgraded){
		if (part == UpgradeableParts.spoiler) {
			TogglePart (upgraded);
		}
	}

	void FuelLidChangeEvent(bool upgraded){
		if (part == UpgradeableParts.fuelLid) {
			TogglePart (upgraded);
		}
	}

	void RearBumperChangeEvent(bool upgraded){
		if (part == UpgradeableParts.rearBumper) {
			TogglePart (upgraded);
		}
	}

	void SideSkirtChangeEvent(bool upgraded){
		if (part == UpgradeableParts.sideSkirt) {
			TogglePart (upgraded);
		}
	}

	void SunRoofChangeEvent(bool upgraded){
		if (part == UpgradeableParts.sunRoof) {
			TogglePart (upgraded);
		}
	}
}
