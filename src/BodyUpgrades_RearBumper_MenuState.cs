/*
 * Menu state for choosing the base or upgraded rear bumper. The single-click handler switches
 * MenuSystem to another state for the six top tabs, and for this state's two buttons calls
 * CarManager.rearBumperChangeEvent and sets both buttons' toggles. OnEnable subscribes the
 * handler, shows button_list, slides the selection arrow and highlights the body-upgrades tab;
 * OnDisable undoes each of these, fading the tab to black.
 */
using UnityEngine;

public class BodyUpgrades_RearBumper_MenuState : Menu_State {

    public GameObject baseButton;
    public GameObject upgradeButton;
    

    /// <summary>
    /// All branches are plain ifs, so each click is compared against every button in turn.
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
			// Clicking the body-upgrades tab from this sub-menu goes to Empty_MenuState.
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
            CarManager.rearBumperChangeEvent(false);

            // Both toggles are written on each click, so base and upgrade always end opposite; the
            // branch below mirrors this.
            ButtonManager.toggleButtonEvent(baseButton, true);
            ButtonManager.toggleButtonEvent(upgradeButton, false);
        }

        if (clickedObj == upgradeButton)
        {
            CarManager.rearBumperChangeEvent(true);

            ButtonManager.toggleButtonEvent(baseButton, false);
            ButtonManager.toggleButtonEvent(upgradeButton, true);
        }
    }

	public override void OnEnable ()
	{
        InputHandler4.singleClickEvent -= SingleClickEvent;
        // Removing before adding prevents a second subscription when OnEnable is called again
        // without OnDisable.
        InputHandler4.singleClickEvent += SingleClickEvent;


        SetGUIStates(button_list, true, true);
        
        
        //Arrow Moving
        iTween.MoveTo(GlobalRef.Instance.menuSelectionArrow, iTween.Hash("time",(0.5f),"x",(-0.09f),"isLocal",true));
        // Arrow position is local x -0.09; both tweens run 0.5 s, and OnDisable fades the tab back
        // to black.
        iTween.ColorTo(GlobalRef.Instance.bodyUpgradesMenuBtn, iTween.Hash("color", new Color(1, 0.91764f, 0), "time", 0.5f));


    }

	public override void OnDisable ()
	{
        InputHandler4.singleClickEvent -= SingleClickEvent;

        SetGUIStates(button_list,true,false);
        iTween.ColorTo(GlobalRef.Instance.bodyUpgradesMenuBtn, iTween.Hash("color", new Color(0, 0, 0), "time", 0.5f));
    }
}
