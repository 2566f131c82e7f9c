/*
 * Runs the paint page that sets the body colour and the hood stripe. Start builds
 * button-to-material dictionaries from paired lists and sets paintMaterials[8] as the starting
 * body material. Body clicks send the material to CarManager and remember it. Stripe clicks set
 * the hood material, where a null stripe material means the hood copies the body. The
 * usingHoodStripe flag links the two paths, so while no stripe is chosen, every body change also
 * repaints the hood.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Paint_MenuState : Menu_State
{
	public GameObject paintMenuParent;
	/// <summary>
	/// Holds the last body material sent, so a null stripe choice can copy it onto the hood.
	/// </summary>
	Material currentMaterial;
	public List<GameObject> paintButtons = new List<GameObject>();
	public List<Material> paintMaterials = new List<Material>();
	public List<GameObject> stripePaintButtons = new List<GameObject>();
	public List<Material> stripePaintMaterials = new List<Material>();
	
	Dictionary<GameObject, Material> paintDictionary = new Dictionary<GameObject, Material>();
	Dictionary<GameObject, Material> stripePaintDictionary = new Dictionary<GameObject, Material>();

	/// <summary>
	/// Set to true by a stripe click and cleared only when a null stripe material is applied. While
	/// it is false, SwitchColor also repaints the hood.
	/// </summary>
	[HideInInspector]
	public bool usingHoodStripe = true;


	public override void OnEnable()
	{
		InputHandler4.singleClickEvent -= SingleClickEvent;
		InputHandler4.singleClickEvent += SingleClickEvent;
		SetGUIStates(button_list, true, true);

		iTween.MoveTo(UnitySingleton<GlobalRef>.Instance.menuSelectionArrow, iTween.Hash(
			"time", 0.5f,
			"x", -0.3942069f,
			"isLocal", true));
		
		iTween.ColorTo(UnitySingleton<GlobalRef>.Instance.paintMenuBtn, iTween.Hash(
			"color", new Color(1f, 0.91764f, 0.0f),
			"time", 0.5f));
	}


	public override void OnDisable()
	{
		InputHandler4.singleClickEvent -= SingleClickEvent;
		
		iTween.ColorTo(UnitySingleton<GlobalRef>.Instance.paintMenuBtn, iTween.Hash(
			"color", new Color(0f, 0f, 0f),
			"time", 0.5f));
		
		SetGUIStates(button_list, true, false);
	}


	void Start()
	{
		if(paintButtons.Count != paintMaterials.Count)
		{
			Debug.LogError("List:paintButtons and List:paintMaterials aren't the same length and should be!");
			return;
		}
		
		if(stripePaintButtons.Count != stripePaintMaterials.Count)
		{
			Debug.LogError("List:stripePaintButtons and List:stripePaintMaterials aren't the same length and should be!");
			return;
		}
		
		for(int i = 0; i < paintButtons.Count; i ++)
		{
			// Null buttons are skipped rather than added, because Add rejects a null key. The
			// material at that index is simply left unused.
			if(paintButtons[i] == null)
			{
				continue;
			}
			GameObject paintButton = paintButtons[i];
			paintDictionary.Add(paintButton, paintMaterials[i]);
		}
		
		for(int i = 0; i < stripePaintButtons.Count; i ++)
		{
			if(stripePaintButtons[i] == null)
			{
				continue;
			}
			GameObject paintButton = stripePaintButtons[i];
			stripePaintDictionary.Add(paintButton, stripePaintMaterials[i]);
		}
		
		// Requires at least nine paint materials, or the index throws. Because the length checks
		// above return early, a mismatch leaves currentMaterial null.
		currentMaterial = paintMaterials[8];
	}
	

	void SingleClickEvent (GameObject clickedObj, RaycastHit hit)
	{
		if (clickedObj == UnitySingleton<GlobalRef>.Instance.paintMenuBtn)
		{
			MenuSystem.SetState("Empty_MenuState", 0, -1);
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
		
		if (clickedObj == UnitySingleton<GlobalRef>.Instance.infoMenuBtn)
		{
			MenuSystem.SetState("Info_MenuState", 0, -1);
		}
		
		if(paintDictionary.ContainsKey(clickedObj))
		{
			SwitchColor(clickedObj);
		}
		
		// The flag is set to true before the hood change, so a null stripe material can then clear
		// it inside HoodSwitchColor.
		if(stripePaintDictionary.ContainsKey(clickedObj))
		{
			usingHoodStripe = true;
			HoodSwitchColor(clickedObj);
		}
	}


	void SwitchColor(GameObject clickedObj)
	{
		SwitchColor(paintDictionary[clickedObj]);
		foreach(GameObject paintButton in paintButtons)
		{
			if(paintButton == clickedObj)
			{
				ButtonManager.toggleButtonEvent(paintButton, true);
			}
			else
			{
				ButtonManager.toggleButtonEvent(paintButton, false);
			}
		}
	}
	
	
	/// <summary>
	/// CarManager gets the material before it is stored, and the hood follows only while
	/// usingHoodStripe is false.
	/// </summary>
	void SwitchColor(Material material)
	{	
		CarManager.colorChangeEvent(material);
		currentMaterial = material;
		
		// Example: the player picks the stripe mapped to null, then picks a red body. The flag is
		// false, so the hood also turns red.
		if(!usingHoodStripe)
		{
			HoodSwitchColor(material);
		}
	}
	
	
	void HoodSwitchColor(GameObject clickedObj)
	{
		// A stripe button may map to a null material. That null is passed on and means "no
		// stripe".
		Material mat = stripePaintDictionary[clickedObj];
		HoodSwitchColor(mat);
		
		foreach(GameObject stripePaintButton in stripePaintButtons)
		{
			if(stripePaintButton == clickedObj)
			{
				ButtonManager.toggleButtonEvent(stripePaintButton, true);
			}
			else
			{
				ButtonManager.toggleButtonEvent(stripePaintButton, false);
			}
		}
	}
	
	
	/// <summary>
	/// A null material applies the remembered body material to the hood and drops stripe mode. Any
	/// other material is applied to the hood unchanged.
	/// </summary>
	void HoodSwitchColor(Material material)
	{
		if(material == null)
		{
			CarManager.hoodColorChangeEvent(currentMaterial);
			usingHoodStripe = false;
		}
		else
		{
			CarManager.hoodColorChangeEvent(material);
		}
	}
}
