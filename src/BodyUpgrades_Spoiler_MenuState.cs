/*
 * Runs the menu page that switches the car's spoiler between base and upgrade. While enabled, it
 * listens for InputHandler4 clicks. Top-bar tab clicks hand control to another named state through
 * MenuSystem.SetState. The two local buttons raise CarManager.spoilerChangeEvent and set
 * ButtonManager highlights so only the clicked one reads as selected. OnEnable slides the shared
 * selection arrow and tints the body-upgrades tab yellow, and OnDisable fades that tab back to
 * black.
 */
using UnityEngine;

public class BodyUpgrades_Spoiler_MenuState : Menu_State
{
	public GameObject baseButton;
	public GameObject upgradeButton;


	/// <summary>
	/// The checks are separate ifs, so a click is tested against every button. Clicking the
	/// body-upgrades tab again goes to Empty_MenuState, which closes this page.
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
			// Passing false picks the base spoiler, then the highlights are set so base shows on
			// and upgrade shows off.
			CarManager.spoilerChangeEvent(false);
			ButtonManager.toggleButtonEvent(baseButton, true);
			ButtonManager.toggleButtonEvent(upgradeButton, false);
		}
		
		if (clickedObj == upgradeButton) 
		{
			CarManager.spoilerChangeEvent(true);
			ButtonManager.toggleButtonEvent(baseButton, false);
			ButtonManager.toggleButtonEvent(upgradeButton, true);
		}
	}


	public override void OnEnable()
	{
		// Removing before adding means a repeated OnEnable cannot register the handler twice,
		// which would otherwise run each click twice.
		InputHandler4.singleClickEvent -= SingleClickEvent;
		InputHandler4.singleClickEvent += SingleClickEvent;
		SetGUIStates(button_list, true, true);
	
		// Local x -0.09 is where the arrow sits for this tab, reached over 0.5 seconds.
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
		// Unsubscribing stops this hidden page from reacting to clicks meant for the next active
		// state.
		InputHandler4.singleClickEvent -= SingleClickEvent;
		SetGUIStates(button_list, true, false);
		
		iTween.ColorTo(UnitySingleton<GlobalRef>.Instance.bodyUpgradesMenuBtn, iTween.Hash(
			"color", new Color(0f, 0f, 0f),
			"time", 0.5f));
	}
}
