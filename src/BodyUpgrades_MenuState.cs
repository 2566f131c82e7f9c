/*
 * Top-level body-upgrades menu state with no part options of its own. While enabled it listens for
 * single clicks and, when one of the six top tabs is clicked, calls MenuSystem.SetState with that
 * tab's state name, 0 and HelpState.CurrentState. OnEnable also shows button_list, slides the
 * selection arrow to local x -0.09 and tints the body-upgrades tab over 0.5 s; OnDisable
 * unsubscribes, hides the buttons and fades the tab to black.
 */
using UnityEngine;

public class BodyUpgrades_MenuState : Menu_State {
	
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
			// Clicking this state's own tab again leaves it for Empty_MenuState.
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
	}

	public override void OnEnable ()
	{
		InputHandler4.singleClickEvent -= SingleClickEvent;
		// Removing before adding leaves a single subscription even if OnEnable runs twice in a
		// row.
		InputHandler4.singleClickEvent += SingleClickEvent;


        SetGUIStates(button_list, true, true);
        
        
        //Arrow Moving
        iTween.MoveTo(GlobalRef.Instance.menuSelectionArrow, iTween.Hash("time",(0.5f),"x",(-0.09f),"isLocal",true));
        iTween.ColorTo(GlobalRef.Instance.bodyUpgradesMenuBtn, iTween.Hash("color", new Color(1, 0.91764f, 0), "time", 0.5f));


    }

	public override void OnDisable ()
	{
		InputHandler4.singleClickEvent -= SingleClickEvent;

        SetGUIStates(button_list,true,false);
        iTween.ColorTo(GlobalRef.Instance.bodyUpgradesMenuBtn, iTween.Hash("color", new Color(0, 0, 0), "time", 0.5f));
    }
}
