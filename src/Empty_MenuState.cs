/*
 * Serves as the idle state with no page open. It routes top-bar clicks to the matching page and is
 * the only state here that also handles the buy button. Its GUI flags are the reverse of the other
 * pages: it passes false on enable and true on disable. On its first enable it starts a coroutine
 * that waits one second and then asks ReflectionProbeManager to render the probes.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Empty_MenuState : Menu_State
{
	/// <summary>
	/// Cleared on the first OnEnable, so the delayed probe render starts only once per component
	/// instance, not on every return to this state.
	/// </summary>
	private bool firstLoad = true;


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
		
		// From the idle state, the body-upgrades tab opens BodyUpgrades_MenuState. The spoiler and
		// sunroof pages send the same tab to Empty_MenuState instead.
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
		
		if (clickedObj == UnitySingleton<GlobalRef>.Instance.buyMenuBtn)
		{
			MenuSystem.SetState("Buy_MenuState", 0, -1);
		}
		
		if (clickedObj == UnitySingleton<GlobalRef>.Instance.infoMenuBtn)
		{
			MenuSystem.SetState("Info_MenuState", 0, -1);
		}
	}


	public override void OnEnable()
	{
		InputHandler4.singleClickEvent -= SingleClickEvent;
		InputHandler4.singleClickEvent += SingleClickEvent;
		
		if(firstLoad) 
		{
			firstLoad = false;
			StartCoroutine(FirstLoad());
		}

		// The GUI call comes after the subscription and the one-time coroutine start, with the
		// last flag false, the opposite of the content pages.
		SetGUIStates(button_list, true, false);
	}


	public override void OnDisable()
	{
		InputHandler4.singleClickEvent -= SingleClickEvent;
		SetGUIStates(button_list, true, true);
	}

	/// <summary>
	/// The one-second delay runs before RenderProbes, so the probes render one second after the
	/// first enable rather than immediately.
	/// </summary>
	IEnumerator FirstLoad() {
		yield return new WaitForSeconds(1.0f);
		UnitySingleton<ReflectionProbeManager>.Instance.RenderProbes();
	}
}
