/*
 * Menu state that lets the user pick the base or the upgraded hood. Single clicks on the six top
 * tabs change MenuSystem's state, while clicks on this state's two buttons call
 * CarManager.hoodChangeEvent with false or true and set the buttons' toggles to opposite values.
 * Enabling subscribes the handler, shows button_list, moves the selection arrow and tints the
 * body-upgrades tab; disabling unsubscribes, hides the buttons and fades the tab to black.
 */
using UnityEngine;

public class BodyUpgrades_Hood_MenuState : Menu_State {

    public GameObject baseButton;
    public GameObject upgradeButton;
    

    /// <summary>
    /// Tab checks and option checks are all independent ifs, evaluated in order for every click.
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
			// Leaving through the body-upgrades tab goes to Empty_MenuState, not back to a
			// body-upgrades state.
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
            CarManager.hoodChangeEvent(false);

            // Setting both toggles on each click keeps them opposite: base on, upgrade off here,
            // reversed below.
            ButtonManager.toggleButtonEvent(baseButton, true);
            ButtonManager.toggleButtonEvent(upgradeButton, false);
        }

        if (clickedObj == upgradeButton)
        {
            CarManager.hoodChangeEvent(true);

            ButtonManager.toggleButtonEvent(baseButton, false);
            ButtonManager.toggleButtonEvent(upgradeButton, true);
        }
    }

	public override void OnEnable ()
	{
        InputHandler4.singleClickEvent -= SingleClickEvent;
        // The remove-then-add pair guards against a double subscription when OnEnable runs twice.
        InputHandler4.singleClickEvent += SingleClickEvent;


        SetGUIStates(button_list, true, true);
        
        
        //Arrow Moving
        iTween.MoveTo(GlobalRef.Instance.menuSelectionArrow, iTween.Hash("time",(0.5f),"x",(-0.09f),"isLocal",true));
        // Both tweens last 0.5 s; OnDisable tweens the same tab back to black.
        iTween.ColorTo(GlobalRef.Instance.bodyUpgradesMenuBtn, iTween.Hash("color", new Color(1, 0.91764f, 0), "time", 0.5f));


    }

	public override void OnDisable ()
	{
        InputHandler4.singleClickEvent -= SingleClickEvent;

        SetGUIStates(button_list,true,false);
        iTween.ColorTo(GlobalRef.Instance.bodyUpgradesMenuBtn, iTween.Hash("color", new Color(0, 0, 0), "time", 0.5f));
    }
}
