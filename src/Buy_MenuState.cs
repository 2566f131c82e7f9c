/*
 * While the buy menu is the enabled state, it listens to InputHandler4's single clicks and turns
 * clicks on the top-bar tabs into MenuSystem.SetState calls. Enabling slides the selection arrow,
 * tints the buy tab yellow and shows the state's panels. Disabling unhooks the handler, fades the
 * tab back to black and hides the panels.
 */
using UnityEngine;

/// <summary>
/// Buy panel; clicking the buy tab again returns to the empty state.
/// </summary>
public class Buy_MenuState : Menu_State
{
	public override void OnEnable()
	{
		// Removing before adding leaves a single subscription even if OnEnable runs twice without
		// OnDisable, so a click is not handled twice.
		InputHandler4.singleClickEvent -= SingleClickEvent;
		InputHandler4.singleClickEvent += SingleClickEvent;
		
		iTween.MoveTo(UnitySingleton<GlobalRef>.Instance.menuSelectionArrow, iTween.Hash(
			"time", 0.5f,
			"x", 0.4324f,
			"isLocal", true));
			
		iTween.ColorTo(UnitySingleton<GlobalRef>.Instance.buyMenuBtn, iTween.Hash(
			"color", new Color(1f, 0.91764f, 0.0f),
			"time", 0.5f));
		
		SetGUIStates(button_list, true, true);
	}

	
	public override void OnDisable()
	{
		// The static event outlives this state, so the handler must be unhooked here.
		InputHandler4.singleClickEvent -= SingleClickEvent;
		
		iTween.ColorTo(UnitySingleton<GlobalRef>.Instance.buyMenuBtn, iTween.Hash(
			"color", new Color(0f, 0f, 0f),
			"time", 0.5f));
		
		SetGUIStates(button_list, true, false);
	}


	/// <summary>
	/// States are picked by their class names, so renaming a state class breaks its tab. A click on
	/// any object that is not a tab changes nothing.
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
			MenuSystem.SetState("BodyUpgrades_MenuState", 0, -1);
		}
		
		if (clickedObj == UnitySingleton<GlobalRef>.Instance.interiorStylesMenuBtn)
		{
			MenuSystem.SetState("InteriorStyles_MenuState", 0, -1);
		}
		
		if (clickedObj == UnitySingleton<GlobalRef>.Instance.scenesMenuBtn)
		{
			MenuSystem.SetState("Scenes_MenuState", 0, -1);
		}
		
		if (clickedObj == UnitySingleton<GlobalRef>.Instance.buyMenuBtn)
		{
			// Clicking the buy tab while its menu is open closes the menu.
			MenuSystem.SetState("Empty_MenuState", 0, -1);
		}
		
		if (clickedObj == UnitySingleton<GlobalRef>.Instance.infoMenuBtn)
		{
			MenuSystem.SetState("Info_MenuState", 0, -1);
		}
	}
}
