/*
 * Runs the interior page that recolours the seats and the dashboard. Start pairs each button list
 * with its material list by index into two lookup dictionaries. A click on a mapped button sends
 * that material to CarManager and highlights only that button within its own group. Top-bar tab
 * clicks switch state, and the interior tab itself returns to Empty_MenuState. Enabling and
 * disabling move the selection arrow, tint the tab, and show or hide the GUI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InteriorStyles_MenuState : Menu_State
{
	public GameObject interiorStylesMenuParent;
	/// <summary>
	/// Must match seatColorMaterials entry for entry. For example, seatColorButtons[2] maps to
	/// seatColorMaterials[2].
	/// </summary>
	public List<GameObject> seatColorButtons = new List<GameObject>();
	public List<Material> seatColorMaterials = new List<Material>();
	public List<GameObject> dashColorButtons = new List<GameObject>();
	public List<Material> dashColorMaterials = new List<Material>();
	
	/// <summary>
	/// Built once in Start and used to test whether a clicked object is a seat button and to find
	/// its material.
	/// </summary>
	Dictionary<GameObject, Material> seatColorDictionary = new Dictionary<GameObject, Material>();
	Dictionary<GameObject, Material> dashColorDictionary = new Dictionary<GameObject, Material>();


	public override void OnEnable()
	{
		InputHandler4.singleClickEvent -= SingleClickEvent;
		InputHandler4.singleClickEvent += SingleClickEvent;
		SetGUIStates(button_list, true, true);
		
		iTween.MoveTo(UnitySingleton<GlobalRef>.Instance.menuSelectionArrow, iTween.Hash(
			"time", 0.5f,
			"x", 0.1026f,
			"isLocal", true));
		
		iTween.ColorTo(UnitySingleton<GlobalRef>.Instance.interiorStylesMenuBtn, iTween.Hash(
			"color", new Color(1f, 0.91764f, 0.0f),
			"time", 0.5f));
	}


	public override void OnDisable()
	{
		InputHandler4.singleClickEvent -= SingleClickEvent;
		
		iTween.ColorTo(UnitySingleton<GlobalRef>.Instance.interiorStylesMenuBtn, iTween.Hash(
			"color", new Color(0f, 0f, 0f),
			"time", 0.5f));
		
		SetGUIStates(button_list, true, false);
	}
	

	void Start()
	{
		// On a length mismatch Start returns before filling either dictionary, so no seat or dash
		// button responds to clicks.
		if(seatColorButtons.Count != seatColorMaterials.Count)
		{
			Debug.LogError("List:seatColorButtons and List:seatColorMaterials aren't the same length and should be!");
			return;
		}
		
		if(dashColorButtons.Count != dashColorMaterials.Count)
		{
			Debug.LogError("List:dashColorButtons and List:dashColorMaterials aren't the same length and should be!");
			return;
		}
		
		for(int i = 0; i < seatColorButtons.Count; i ++)
		{
			GameObject seatColorButton = seatColorButtons[i];
			// Add throws on a duplicate key, so listing the same button twice stops Start partway
			// through and leaves later buttons unmapped.
			seatColorDictionary.Add(seatColorButton, seatColorMaterials[i]);
		}
		
		for(int i = 0; i < dashColorButtons.Count; i ++)
		{
			GameObject dashColorButton = dashColorButtons[i];
			dashColorDictionary.Add(dashColorButton, dashColorMaterials[i]);
		}
	}


	/// <summary>
	/// The seat and dash lookups run after the tab checks. A button that is a key in both
	/// dictionaries would change both colours on one click.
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
			MenuSystem.SetState("Empty_MenuState", 0, -1);
		}
		
		if (clickedObj == UnitySingleton<GlobalRef>.Instance.scenesMenuBtn)
		{
			MenuSystem.SetState("Scenes_MenuState", 0, -1);
		}
		
		if (clickedObj == UnitySingleton<GlobalRef>.Instance.infoMenuBtn)
		{
			MenuSystem.SetState("Info_MenuState", 0, -1);
		}
		
		if(seatColorDictionary.ContainsKey(clickedObj))
		{
			ChangeSeatColor(clickedObj);
		}
		
		if(dashColorDictionary.ContainsKey(clickedObj))
		{
			ChangeDashColor(clickedObj);
		}
	}


	/// <summary>
	/// The material is looked up and sent first, and then the highlights are updated across the
	/// whole seat group. Dash highlights are not touched.
	/// </summary>
	void ChangeSeatColor(GameObject clickedObj)
	{
		ChangeSeatColor(seatColorDictionary[clickedObj]);
		foreach(GameObject seatColorButton in seatColorButtons)
		{
			if(seatColorButton == clickedObj)
			{
				// Only the button equal to the clicked object is set on, and every other seat
				// button is set off, so at most one stays highlighted.
				ButtonManager.toggleButtonEvent(seatColorButton, true);
			}
			else
			{
				ButtonManager.toggleButtonEvent(seatColorButton, false);
			}
		}
	}
	
	
	void ChangeSeatColor(Material material)
	{
		CarManager.seatColorChangeEvent(material);
	}
	
	
	/// <summary>
	/// This mirrors the seat path but uses the dash dictionary and list, so the dash and seat
	/// selections stay independent.
	/// </summary>
	void ChangeDashColor(GameObject clickedObj)
	{
		ChangeDashColor(dashColorDictionary[clickedObj]);
		foreach(GameObject dashColorButton in dashColorButtons)
		{
			if(dashColorButton == clickedObj)
			{
				ButtonManager.toggleButtonEvent(dashColorButton, true);
			}
			else
			{
				ButtonManager.toggleButtonEvent(dashColorButton, false);
			}
		}
	}
	
	
	void ChangeDashColor(Material material)
	{
		CarManager.dashColorChangeEvent(material);
	}
}
