/*
 * Menu state for switching the fuel lid between its base and upgraded version. The click handler
 * sends the six top tabs to their menu states and routes the two option buttons to
 * CarManager.fuelLidChangeEvent, then sets the pair of toggles. OnEnable and OnDisable pair up:
 * one subscribes, shows button_list, slides the selection arrow and highlights the body-upgrades
 * tab, the other unsubscribes, hides the buttons and fades the tab to black.
 */
using UnityEngine;

public class BodyUpgrades_FuelLid_MenuState : Menu_State {

    public GameObject baseButton;
    public GameObject upgradeButton;
    

    /// <summary>
    /// Every comparison is its own if, so nothing stops later branches from running after an
    /// earlier one matched.
    /// </summary>
    void SingleClickEvent(GameObject clickedObj, RaycastHit hit)
	{
		if(clickedObj == GlobalRef.Instance.paintMenuBtn)
		{
			MenuSystem.SetState("Paint_MenuState",0,HelpState.CurrentState);
		}

		if (clickedObj == GlobalRef.Instance.wheelMenuBtn)
		{
			MenuSystem.SetState("Wheels_MenuState",0,HelpState.CurrentState);
		}
		
		if (clickedObj == GlobalRef.Instance.bodyUpgradesMenuBtn)
		{
			// The body-upgrades tab, clicked while this sub-menu is open, leads to
			// Empty_MenuState.
			MenuSystem.SetState("Empty_MenuState",0,HelpState.CurrentState);
		}
		
		if (clickedObj == GlobalRef.Instance.interiorStylesMenuBtn)
		{
			MenuSystem.SetState("InteriorStyles_MenuState",0,HelpState.CurrentState);
		}
		
		if (clickedObj == GlobalRef.Instance.scenesMenuBtn)
		{
			MenuSystem.SetState("Scenes_MenuState",0,HelpState.CurrentState);
		}
		
		if (clickedObj == GlobalRef.Instance.infoMenuBtn)
		{
			MenuSystem.SetState("Info_MenuState",0,HelpState.CurrentState);
        }


        if (clickedObj == baseButton)
        {
            // false selects the base part; the upgrade branch below passes true and flips both
            // toggles the other way.
            CarManager.fuelLidChangeEvent(false);

            ButtonManager.toggleButtonEvent(baseButton, true);
            ButtonManager.toggleButtonEvent(upgradeButton, false);
        }

        if (clickedObj == upgradeButton)
        {
            CarManager.fuelLidChangeEvent(true);

            ButtonManager.toggleButtonEvent(baseButton, false);
            ButtonManager.toggleButtonEvent(upgradeButton, true);
        }
    }

	public override void OnEnable ()
	{
        InputHandler4.singleClickEvent -= SingleClickEvent;
        // Unsubscribing before subscribing means a repeated OnEnable still leaves exactly one
        // subscription of this handler.
        InputHandler4.singleClickEvent += SingleClickEvent;


        SetGUIStates(button_list, true, true);
        
        
        //Arrow Moving
        iTween.MoveTo(GlobalRef.Instance.menuSelectionArrow, iTween.Hash("time",(0.5f),"x",(-0.09f),"isLocal",true));
        // Arrow and tab tint both animate over 0.5 s; the arrow's x is set in local space.
        iTween.ColorTo(GlobalRef.Instance.bodyUpgradesMenuBtn, iTween.Hash("color", new Color(1, 0.91764f, 0), "time", 0.5f));


    }

	public override void OnDisable ()
	{
        InputHandler4.singleClickEvent -= SingleClickEvent;

        SetGUIStates(button_list,true,false);
        iTween.ColorTo(GlobalRef.Instance.bodyUpgradesMenuBtn, iTween.Hash("color", new Color(0, 0, 0), "time", 0.5f));
    }
}
