/*
 * Runs the wheel menu state: Start pairs each wheel button with the wheel object at the same
 * index, OnEnable and OnDisable hook the shared single-click event and tween the menu arrow and
 * the wheel tab's colour, and each click either switches to another menu state or shows one wheel
 * set. When the two lists differ in length, wheelDictionary stays empty, so no wheel button click
 * is handled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wheel picker; wheelButtons and wheelObjs pair by index, and a click shows that button's wheel set
/// only.
/// </summary>
public class Wheels_MenuState : Menu_State
{
	public List<GameObject> wheelButtons = new List<GameObject>();
	public List<GameObject> wheelObjs = new List<GameObject>();

	/// <summary>
	/// Filled once by Start; a button listed twice in wheelButtons makes Add throw there.
	/// </summary>
	Dictionary<GameObject, GameObject> wheelDictionary = new Dictionary<GameObject, GameObject>();


	void Start()
	{
		if(wheelButtons.Count != wheelObjs.Count)
		{
			Debug.LogError("List:wheelButtons and List:wheelObjs aren't the same length and should be!");
			return;
		}
		
		for(int i = 0; i < wheelButtons.Count; i ++)
		{
			GameObject wheelButton = wheelButtons[i];
			wheelDictionary.Add(wheelButton, wheelObjs[i]);
		}
	}


	public override void OnEnable()
	{
		// Removing first keeps a repeated OnEnable from subscribing the handler twice; removing a
		// handler that is not subscribed does nothing.
		InputHandler4.singleClickEvent -= SingleClickEvent;
		InputHandler4.singleClickEvent += SingleClickEvent;
		SetGUIStates(button_list, true, true);

		iTween.MoveTo(UnitySingleton<GlobalRef>.Instance.menuSelectionArrow, iTween.Hash(
			"time", 0.5f,
			"x", -0.2421f,
			"isLocal", true));
		
		iTween.ColorTo(UnitySingleton<GlobalRef>.Instance.wheelMenuBtn, iTween.Hash(
			"color", new Color(1f, 0.91764f, 0.0f),
			"time", 0.5f));
	}


	public override void OnDisable()
	{
		InputHandler4.singleClickEvent -= SingleClickEvent;
		
		iTween.ColorTo(UnitySingleton<GlobalRef>.Instance.wheelMenuBtn, iTween.Hash(
			"color", new Color(0f, 0f, 0f),
			"time", 0.5f));
		
		SetGUIStates(button_list, true, false);
	}


	void SingleClickEvent (GameObject clickedObj, RaycastHit hit)
	{
		if (clickedObj == UnitySingleton<GlobalRef>.Instance.paintMenuBtn)
		{
			MenuSystem.SetState("Paint_MenuState", 0, -1);
		}
		
		// Clicking the wheel tab while this state is shown switches to Empty_MenuState.
		if (clickedObj == UnitySingleton<GlobalRef>.Instance.wheelMenuBtn)
		{
			MenuSystem.SetState("Empty_MenuState", 0, -1);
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
		
		if (clickedObj == UnitySingleton<GlobalRef>.Instance.infoMenuBtn)
		{
			MenuSystem.SetState("Info_MenuState", 0, -1);
		}
		
		// A click on none of the tabs or wheel buttons does nothing.
		if(wheelDictionary.ContainsKey(clickedObj))
		{
			ChangeWheels(clickedObj);
		}
	}


	void ChangeWheels(GameObject clickedObj)
	{
		foreach(GameObject wheelButton in wheelButtons)
		{
			// Only the clicked button is toggled on; every other wheel button is toggled off.
			ButtonManager.toggleButtonEvent(wheelButton, wheelButton == clickedObj);
		}
		
		// Only the clicked button's set stays shown.
		foreach(GameObject wheelObj in wheelObjs)
		{
			wheelObj.SetActive(wheelObj == wheelDictionary[clickedObj]);
		}
	}
}
