/*
 * Menu state for choosing between the stock and upgraded front splitter. While enabled it handles
 * single clicks: the top tabs switch MenuSystem to another state, and the two option buttons call
 * CarManager.frontSplitterChangeEvent and set both buttons' toggle display. OnEnable subscribes
 * the handler, shows the state's buttons, slides the selection arrow and tints the body-upgrades
 * tab; OnDisable reverses the subscription, the buttons and the tint.
 */
using UnityEngine;

public class BodyUpgrades_FrontSplitter_MenuState : Menu_State {

	public GameObject baseButton;
    public GameObject upgradeButton;


    /// <summary>
    /// The checks are separate ifs rather than else-ifs, so every branch whose object matches the
    /// click runs; each tab branch passes 0 and HelpState.CurrentState.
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
			// Clicking the body-upgrades tab from inside this sub-menu goes to Empty_MenuState
			// rather than staying here.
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
            CarManager.frontSplitterChangeEvent(false);

            // Both buttons are set on every click, always to opposite values, here the base one on
            // and the upgrade one off.
            ButtonManager.toggleButtonEvent(baseButton, true);
            ButtonManager.toggleButtonEvent(upgradeButton, false);
        }

        if (clickedObj == upgradeButton)
        {
            CarManager.frontSplitterChangeEvent(true);

            ButtonManager.toggleButtonEvent(baseButton, false);
            ButtonManager.toggleButtonEvent(upgradeButton, true);
        }


    }

	public override void OnEnable ()
	{
		// Removing first keeps the handler from being subscribed twice if OnEnable runs again
		// without an OnDisable in between.
		InputHandler4.singleClickEvent -= SingleClickEvent;
        InputHandler4.singleClickEvent += SingleClickEvent;
        
        
        SetGUIStates(button_list,true,true);
        
        
        //Arrow Moving
        iTween.MoveTo(GlobalRef.Instance.menuSelectionArrow, iTween.Hash("time",(0.5f),"x",(-0.09f),"isLocal",true));
        // Moves the arrow to local x -0.09 and tints the tab over the same 0.5 s; OnDisable fades
        // the tab back to black.
        iTween.ColorTo(GlobalRef.Instance.bodyUpgradesMenuBtn, iTween.Hash("color", new Color(1, 0.91764f, 0), "time", 0.5f));
	}

	public override void OnDisable ()
	{
		InputHandler4.singleClickEvent -= SingleClickEvent;
		
		SetGUIStates(button_list,true,false);
        iTween.ColorTo(GlobalRef.Instance.bodyUpgradesMenuBtn, iTween.Hash("color", new Color(0, 0, 0), "time", 0.5f));
    }
}
