/*
 * Runs the scenes page that loads a different Unity scene. Start maps each scene button to a scene
 * name by index. Clicking a mapped button highlights it and starts a coroutine that shows the
 * overlay objects, waits 1.5 seconds, and loads the named level. The coroutine then resets the
 * interior/exterior buttons, waits for loading to finish, renders the reflection probes, and hides
 * the overlays. Tab clicks switch state, and the scenes tab returns to Empty_MenuState.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Scenes_MenuState : Menu_State
{
	/// <summary>
	/// These are switched to exterior after each scene load.
	/// </summary>
	public GameObject interiorBtn, exteriorBtn;
	public List<GameObject> sceneButtons = new List<GameObject>();
	public List<string> sceneNames = new List<string>();
	/// <summary>
	/// Each entry must carry a GUI_Object component, whose enabled flag is toggled around the load.
	/// </summary>
	public List<GameObject> screenOverlayObjs = new List<GameObject>();

	/// <summary>
	/// Filled in Start from sceneButtons and sceneNames by matching index.
	/// </summary>
	Dictionary<GameObject, string> sceneDictionary = new Dictionary<GameObject, string>();


	void Start()
	{
		if(sceneButtons.Count != sceneNames.Count)
		{
			// On a count mismatch the dictionary stays empty, so no scene button reacts.
			Debug.LogError("List:wheelButtons and List:wheelObjs aren't the same length and should be!");
			return;
		}
		
		for(int i = 0; i < sceneButtons.Count; i ++)
		{
			GameObject sceneButton = sceneButtons[i];
			sceneDictionary.Add(sceneButton, sceneNames[i]);
		}
	}


	public override void OnEnable()
	{
		InputHandler4.singleClickEvent -= SingleClickEvent;
		InputHandler4.singleClickEvent += SingleClickEvent;

		iTween.MoveTo(UnitySingleton<GlobalRef>.Instance.menuSelectionArrow, iTween.Hash(
			"time", 0.5f,
			"x", 0.2675f,
			"isLocal", true));

		iTween.ColorTo(UnitySingleton<GlobalRef>.Instance.scenesMenuBtn, iTween.Hash(
			"color", new Color(1f, 0.91764f, 0.0f),
			"time", 0.5f));
		
		SetGUIStates(button_list, true, true);
	}


	public override void OnDisable()
	{
		InputHandler4.singleClickEvent -= SingleClickEvent;

		iTween.ColorTo(UnitySingleton<GlobalRef>.Instance.scenesMenuBtn, iTween.Hash(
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
			MenuSystem.SetState("Empty_MenuState", 0, -1);
		}
		
		if (clickedObj == UnitySingleton<GlobalRef>.Instance.infoMenuBtn)
		{
			MenuSystem.SetState("Info_MenuState", 0, -1);
		}
		
		// This runs after the tab checks, so a scene button starts a load without changing the
		// menu state.
		if(sceneDictionary.ContainsKey(clickedObj))
		{
			ChangeScene(clickedObj);
		}
	}


	/// <summary>
	/// The highlights update immediately, while the load waits inside the coroutine.
	/// </summary>
	void ChangeScene(GameObject clickedObj)
	{
		foreach(GameObject sceneButton in sceneButtons)
		{
			if(sceneButton == clickedObj)
			{
				ButtonManager.toggleButtonEvent(sceneButton, true);
			}
			else
			{
				ButtonManager.toggleButtonEvent(sceneButton, false);
			}
		}
		
		StartCoroutine(_ChangeScene(clickedObj));
	}


	IEnumerator _ChangeScene(GameObject clickedObj)
	{
		foreach(GameObject obj in screenOverlayObjs)
		{
			// The overlays are enabled first, so they are showing during the 1.5-second delay
			// before the load.
			obj.GetComponent<GUI_Object>().enabled = true;
		}
		
		yield return new WaitForSeconds(1.5f);
		
		// The name is looked up only after the wait, using the dictionary built in Start.
		string sceneName = sceneDictionary[clickedObj];
		Application.LoadLevel(sceneName);
		// Both buttons are reset right after LoadLevel is called, so the exterior button is the
		// one selected.
		interiorBtn.GetComponent<InteriorExteriorButton>().ToggleButton(false);
		exteriorBtn.GetComponent<InteriorExteriorButton>().ToggleButton(true);
		
		// The loop polls once per frame until Unity reports the level has finished loading, so the
		// probes render against the new scene.
		while(Application.isLoadingLevel) {
			yield return new WaitForEndOfFrame();
		}
		UnitySingleton<ReflectionProbeManager>.Instance.RenderProbes();
				
		// The overlays are hidden only after the probes have rendered.
		foreach(GameObject obj in screenOverlayObjs)
		{
			obj.GetComponent<GUI_Object>().enabled = false;
		}
	}
}
