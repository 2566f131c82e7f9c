/*
 * Runs the menu page that switches the car's sunroof between base and upgrade. While enabled, it
 * handles InputHandler4 clicks. Top-bar tabs move to another named state through
 * MenuSystem.SetState, and the body-upgrades tab goes to Empty_MenuState. The two local buttons
 * raise CarManager.sunRoofChangeEvent with false or true and set ButtonManager highlights so only
 * the clicked button shows selected. Enabling moves the selection arrow and tints the
 * body-upgrades tab yellow, and disabling tints it black.
 */
using UnityEngine;

public class BodyUpgrades_SunRoof_MenuState : Menu_State
{
	public GameObject baseButton;
	public GameObject upgradeButton;


	/// <summary>
	/// Every if is checked in turn, so one click can reach both a state switch and a local action
	/// only if one object is assigned to both roles.
	/// </summary>
	void SingleClickEvent (GameObject clickedObj, RaycastHit hit)
	{
		if (clickedObj == UnitySingleton<GlobalRef>.Instance.paintMenuBtn)
		{
			MenuSystem.SetState("Paint_MenuState", 0, -1);
		}
		
		if (clickedObj == UnitySingleton<GlobalRef>.Instance.wheelMenuBtn)
		{
			MenuSystem.SetState("Wheels_MenuState", 0, -1);
		}
		
		if (clickedObj == UnitySingleton<GlobalRef>.Instance.bodyUpgradesMenuBtn)
		{
			MenuSystem.SetState("Empty_MenuState", 0, -1);
		}
		
		if (clickedObj == UnitySingleton<GlobalRef>.Instance.interiorStylesMenuBtn)
		{
			MenuSystem.SetState("InteriorStyles_MenuState", 0, -1);
		}
		
		if (clickedObj == UnitySingleton<GlobalRef>.Instance.scenesMenuBtn)
		{
			MenuSystem.SetState("Scenes_MenuState", 0, -1);
		}
		
		if (clickedObj == UnitySingleton<GlobalRef>.Instance.infoMenuBtn)
		{
			MenuSystem.SetState("Info_MenuState", 0, -1);
		}

		if (clickedObj == baseButton) 
		{
			// False selects the base sunroof, and true in the next block selects the upgrade.
			CarManager.sunRoofChangeEvent(false);
			ButtonManager.toggleButtonEvent(baseButton, true);
			ButtonManager.toggleButtonEvent(upgradeButton, false);
		}
		
		if (clickedObj == upgradeButton) 
		{
			CarManager.sunRoofChangeEvent(true);
			ButtonManager.toggleButtonEvent(baseButton, false);
			ButtonManager.toggleButtonEvent(upgradeButton, true);
		}
	}


	public override void OnEnable()
	{
		// The handler is detached first so repeated enables leave exactly one subscription.
		InputHandler4.singleClickEvent -= SingleClickEvent;
		InputHandler4.singleClickEvent += SingleClickEvent;
		SetGUIStates(button_list, true, true);
	
		// The arrow eases to the same local x as the spoiler page, because both sit under the
		// body-upgrades tab.
		iTween.MoveTo(UnitySingleton<GlobalRef>.Instance.menuSelectionArrow, iTween.Hash(
			"time", 0.5f,
			"x", -0.09f,
			"isLocal", true));
		
		iTween.ColorTo(UnitySingleton<GlobalRef>.Instance.bodyUpgradesMenuBtn, iTween.Hash(
			"color", new Color(1f, 0.91764f, 0.0f),
			"time", 0.5f));
	}


	public override void OnDisable()
	{
		// The handler is detached before the GUI is hidden, so later clicks do not reach this
		// page.
		InputHandler4.singleClickEvent -= SingleClickEvent;
		SetGUIStates(button_list, true, false);
		
		iTween.ColorTo(UnitySingleton<GlobalRef>.Instance.bodyUpgradesMenuBtn, iTween.Hash(
			"color", new Color(0f, 0f, 0f),
			"time", 0.5f));
	}
}
