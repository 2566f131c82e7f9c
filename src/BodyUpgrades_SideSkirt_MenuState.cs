/*
 * Menu state for picking the base or upgraded side skirt. Clicks on the six top tabs change the
 * menu state through MenuSystem, and clicks on this state's two buttons call
 * CarManager.sideSkirtChangeEvent with false or true and set the pair of toggles to opposite
 * values. OnEnable subscribes, shows button_list, moves the selection arrow and tints the
 * body-upgrades tab; OnDisable unsubscribes, hides the buttons and fades the tab to black.
 */
using UnityEngine;

public class BodyUpgrades_SideSkirt_MenuState : Menu_State {

    public GameObject baseButton;
    public GameObject upgradeButton;
    

    /// <summary>
    /// Independent ifs, not else-if, so every matching branch runs for a click.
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
			// Its own tab, clicked again from this sub-menu, leads to Empty_MenuState.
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
            CarManager.sideSkirtChangeEvent(false);

            // Writing both toggles on each click keeps them opposite; the upgrade branch below
            // reverses them.
            ButtonManager.toggleButtonEvent(baseButton, true);
            ButtonManager.toggleButtonEvent(upgradeButton, false);
        }

        if (clickedObj == upgradeButton)
        {
            CarManager.sideSkirtChangeEvent(true);

            ButtonManager.toggleButtonEvent(baseButton, false);
            ButtonManager.toggleButtonEvent(upgradeButton, true);
        }
    }

	public override void OnEnable ()
	{
        InputHandler4.singleClickEvent -= SingleClickEvent;
        // Remove-then-add leaves one subscription even if OnEnable repeats without OnDisable.
        InputHandler4.singleClickEvent += SingleClickEvent;
        
        
        SetGUIStates(button_list,true,true);
        
        
        //Arrow Moving
        iTween.MoveTo(GlobalRef.Instance.menuSelectionArrow, iTween.Hash("time",(0.5f),"x",(-0.09f),"isLocal",true));
        // The arrow goes to local x -0.09 and the tab is tinted, both over 0.5 s; OnDisable fades
        // the tab to black.
        iTween.ColorTo(GlobalRef.Instance.bodyUpgradesMenuBtn, iTween.Hash("color", new Color(1, 0.91764f, 0), "time", 0.5f));
	}

	public override void OnDisable ()
	{
        InputHandler4.singleClickEvent -= SingleClickEvent;
		
		SetGUIStates(button_list,true,false);
        iTween.ColorTo(GlobalRef.Instance.bodyUpgradesMenuBtn, iTween.Hash("color", new Color(0, 0, 0), "time", 0.5f));
    }
}
