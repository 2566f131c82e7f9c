/*
 * Builds the car showroom with ShowroomScene.Build, clicks it through Program.Click, and checks
 * MenuSystem's current state, which panels and parts are active, and the materials and scales the
 * swatches set. Fresh resets Host and clears InputHandler4's static events before each test. Scene
 * builds the showroom and steps it once. Click asserts that the named object was clicked, then
 * runs time so that transitions and tweens settle before the next assert.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// J1-J6, J9, J10: the showroom as example/ builds it, clicked through InputHandler4 and MenuSystem.
public class ShowroomTests
{
	public ShowroomTests() { Fresh(); }

	// Shared with ScenesTests, which clicks through the same showroom.
	internal static void Fresh()
	{
		Host.Reset();
		Debug.quiet = true;
		// Static events outlive a scene, as in Unity: a fresh start has none of the last test's listeners.
		InputHandler4.singleClickEvent = null;
		InputHandler4.doubleClickEvent = null;
		InputHandler4.singleReleaseEvent = null;
		InputHandler4.whileMouseDownEvent = null;
		// Clicks may still be paused from an earlier test, and EnableClicks lifts that pause so
		// the first click counts.
		InputHandler4.EnableClicks();
	}

	internal static void Scene(bool with_start_state = true)
	{
		Host.BeginScene();
		ShowroomScene.Build();
		// start_state is cleared before EndScene so that MenuSystem's startup finds none and
		// enters its first state.
		if (!with_start_state) Object.FindObjectOfType<MenuSystem>().start_state = null;
		Host.EndScene();
		Host.Step();
	}

	internal static void Click(string name, float wait = 1f)
	{
		// The name is passed as the assertion message, so a failed click reports which object it
		// was.
		Assert.True(Program.Click(name), name);
		// The one second default lets state changes and tweens finish; shorter waits are used
		// where timing itself is checked.
		Host.Run(wait);
	}

	internal static string State() { return MenuSystem.GetCurrentState().GetType().Name; }
	internal static GameObject Find(string name) { return Program.Find(name); }
	internal static Material Mat(string name) { return Find(name).GetComponent<Renderer>().sharedMaterial; }

	[Fact]
	public void Tabs_switch_the_state_show_its_panel_slide_the_arrow_and_tint_the_tab()
	{
		Scene();
		// The menu starts in the empty state with its background hidden.
		Assert.Equal("Empty_MenuState", State());
		Assert.False(Find("MenuBackground").activeSelf);
		Click("PaintTab");
		Assert.Equal("Paint_MenuState", State());
		Assert.True(Find("PaintPanel").activeSelf);
		Assert.True(Find("MenuBackground").activeSelf);
		// Each tab moves the selection arrow to its own x and tints itself, and the previously
		// chosen tab drops back to a green channel of 0.
		Assert.Equal(-0.3942f, Find("MenuSelectionArrow").transform.localPosition.x, 3);
		Assert.Equal(0.9176f, Mat("PaintTab").color.g, 3);

		Click("InteriorTab");
		Assert.Equal("InteriorStyles_MenuState", State());
		Assert.False(Find("PaintPanel").activeSelf);
		// A hidden panel is left inactive and flattened to 0.01 on y.
		Assert.Equal(0.01f, Find("PaintPanel").transform.localScale.y, 3);
		Assert.True(Find("InteriorPanel").activeSelf);
		Assert.Equal(0.1026f, Find("MenuSelectionArrow").transform.localPosition.x, 3);
		Assert.Equal(0f, Mat("PaintTab").color.g, 3);
		Assert.Equal(0.9176f, Mat("InteriorTab").color.g, 3);

		// The idle state ("Menu_Idle") is Empty_MenuState.
		new GameObject("idle").AddComponent<Utilities>().StartIdle();
		Assert.Equal("Empty_MenuState", State());
	}

	[Fact]
	public void Clicks_raycast_from_each_camera_and_raise_click_release_and_drag_events()
	{
		Scene();
		List<string> seen = new List<string>();
		// Every handler records its event and the object hit, so the final list shows the order of
		// events: each click is followed by its release.
		InputHandler4.singleClickEvent += (obj, hit) => seen.Add("click " + obj.name);
		InputHandler4.singleReleaseEvent += (obj, hit) => seen.Add("release " + obj.name);
		InputHandler4.whileMouseDownEvent += (obj, hit) => seen.Add("down " + obj.name);
		Click("BodyUpgradesTab");
		Click("Hotspot_Hood");
		// Without drag, a held button is released only when it comes up.
		Input.SetMouseButton(0, true);
		Host.Run(3f / 60f);
		seen.Add("held");
		Input.SetMouseButton(0, false);
		Host.Run(1f);
		// With enable_drag on, a held button raises one down event before its release.
		InputHandler4.Instance.enable_drag = true;
		Input.SetMouseButton(0, true);
		Host.Run(2f / 60f);
		Input.SetMouseButton(0, false);
		Host.Step();
		Click("Hood_Base");
		// The last press, at the screen corner, hits nothing, so nothing is added after Hood_Base.
		Input.mousePosition = Vector3.zero;
		Input.SetMouseButton(0, true);
		Host.Step();
		Assert.Equal(new[] { "click BodyUpgradesTab", "release BodyUpgradesTab", "click Hotspot_Hood", "release Hotspot_Hood",
			"click Hotspot_Hood", "held", "release Hotspot_Hood", "click Hotspot_Hood", "down Hotspot_Hood", "release Hotspot_Hood", "click Hood_Base", "release Hood_Base" }, seen);

		// Camera names are matched ignoring case; index 1 is the car camera, whose mask starts as
		// layer 8.
		Assert.Equal(1, InputHandler4.FindCameraIndex("carcamera"));
		Assert.Equal("MenuCamera", InputHandler4.GetCamera(0).name);
		Assert.Equal(1 << 8, InputHandler4.GetMask(1).value);
		// SetMask adds the UI layer, Unity's layer 5, and keeps layer 8.
		InputHandler4.SetMask("CarCamera", "UI");
		Assert.True(InputHandler4.GetCameraItem("CarCamera").HasLayer(5));
		Assert.True(InputHandler4.GetCameraItem(1).HasLayer(8));
	}

	[Fact]
	public void Paint_swatches_recolour_the_body_and_the_stripe_swatches_the_hood()
	{
		Scene();
		Click("PaintTab");
		// The stock hood keeps its black stripe while the body and spoiler turn red. Choosing no
		// stripe paints the hood in the body colour, so the later blue reaches the hood too.
		Click("Paint_Red", 0.5f);
		Assert.Equal("Red", Mat("Body").name);
		Assert.Equal("Red", Mat("Spoiler_Upgraded").name);
		Assert.Equal("Black Stripe", Mat("Hood_Stock").name);
		Click("Stripe_White", 0.5f);
		Assert.Equal("White Stripe", Mat("Hood_Upgraded").name);
		Click("Stripe_No", 0.5f);
		Assert.Equal("Red", Mat("Hood_Stock").name);
		Click("Paint_Blue", 0.5f);
		Assert.Equal("Blue", Mat("Body").name);
		Assert.Equal("Blue", Mat("Hood_Stock").name);
		// A radio group: only the picked swatch is shown pressed (scaled down).
		Assert.Equal(0.14f, Find("Paint_Blue").transform.localScale.x, 3);
		Assert.Equal(0.2f, Find("Paint_Red").transform.localScale.x, 3);
		Assert.Equal(0.2f, Find("Paint_Yellow").transform.localScale.x, 3);
		Assert.Equal(0.14f, Find("Stripe_No").transform.localScale.x, 3);
	}

	[Fact]
	public void A_wheel_swatch_shows_its_wheel_set_only()
	{
		Scene();
		Click("WheelsTab");
		// Only the chosen wheel set is active, and its swatch shows pressed at 0.14.
		Click("Wheels_Chrome", 0.5f);
		Assert.True(Find("WheelSet_Chrome").activeSelf);
		Assert.False(Find("WheelSet_Sport").activeSelf);
		Assert.False(Find("WheelSet_Classic").activeSelf);
		Assert.Equal(0.14f, Find("Wheels_Chrome").transform.localScale.x, 3);
	}

	[Fact]
	public void Hotspots_open_each_part_and_its_buttons_swap_that_part_only()
	{
		Scene();
		Click("BodyUpgradesTab");
		string[] parts = { "FrontSplitter", "Hood", "Spoiler", "FuelLid", "RearBumper", "SideSkirt", "SunRoof" };
		// Each hotspot opens its part's state, compared ignoring case, and that part's upgrade
		// button swaps only that part, so the next part is still stock.
		for (int i = 0; i < parts.Length; i++) {
			Click("Hotspot_" + parts[i]);
			Assert.Equal("BodyUpgrades_" + parts[i] + "_MenuState", State(), ignoreCase: true);
			Click(parts[i] + "_Upgrade", 0.5f);
			Assert.True(Find(parts[i] + "_Upgraded").activeSelf);
			Assert.False(Find(parts[i] + "_Stock").activeSelf);
			if (i + 1 < parts.Length) Assert.True(Find(parts[i + 1] + "_Stock").activeSelf);
		}
		// SunRoof_Base returns only the sunroof to stock and keeps the earlier upgrades.
		Click("SunRoof_Base", 0.5f);
		Assert.True(Find("SunRoof_Stock").activeSelf);
		Assert.False(Find("SunRoof_Upgraded").activeSelf);
		Assert.True(Find("SideSkirt_Upgraded").activeSelf);
	}

	[Fact]
	public void Seat_and_dash_swatches_set_the_interior_materials()
	{
		Scene();
		Click("InteriorTab");
		Click("Seat_Tan", 0.5f);
		Click("Dash_Carbon", 0.5f);
		Assert.Equal("Tan Leather", Mat("Seats").name);
		Assert.Equal("Carbon Plastic", Mat("Dash").name);
		Assert.Equal(0.2f, Find("Seat_Black").transform.localScale.x, 3);
	}

	[Fact]
	public void Info_and_buy_tabs_open_their_panel_and_close_it_again()
	{
		Scene();
		Click("InfoTab");
		Assert.Equal("Info_MenuState", State());
		Assert.True(Find("InfoPanel").activeSelf);
		// While Info is open, a BuyTab click leaves the state unchanged; each tab clicked again
		// closes its own panel.
		Click("BuyTab");
		Assert.Equal("Info_MenuState", State());
		Click("InfoTab");
		Assert.Equal("Empty_MenuState", State());
		Assert.False(Find("InfoPanel").activeSelf);
		Click("BuyTab");
		Assert.Equal("Buy_MenuState", State());
		Assert.True(Find("BuyPanel").activeSelf);
		Click("BuyTab");
		Assert.Equal("Empty_MenuState", State());
		Assert.False(Find("BuyPanel").activeSelf);
	}

	[Fact]
	public void Menu_buttons_play_clips_callbacks_and_press_tweens_and_transitions_run_on_enable()
	{
		// This scene holds only these objects and is never stepped before the calls, so the button
		// and the transition act only through what is called below.
		Host.BeginScene();
		GameObject target = GameObject.CreatePrimitive(PrimitiveType.Cube);
		target.transform.position = Vector3.up;
		target.transform.localScale = Vector3.one * 2f;
		target.GetComponent<Renderer>().material.color = Color.red;
		GameObject button = GameObject.CreatePrimitive(PrimitiveType.Cube);
		AnimationClip clip = new AnimationClip { name = "Button_In", length = 0.5f };
		button.AddComponent<Animation>().AddClip(clip, clip.name);
		Menu_Button menuButton = button.AddComponent<Menu_Button>();
		menuButton.animation_in = "in";
		menuButton.animation_on = "iTween_PulseScale()";
		menuButton.button_clicked = target;
		button.AddComponent<Transition_Delayed_Animation>().inAnimation = clip;
		Transition transition = new GameObject("Panel").AddComponent<Transition>();
		transition.SendMessage("Reset");
		transition.posOnEnable.enabled = transition.posOnDisable.enabled = true;
		transition.posOnEnable.vector = Vector3.up * 2f;
		transition.posOnEnable.time = transition.posOnDisable.time = 0.2f;
		Host.EndScene();

		menuButton.Button_In();
		Assert.True(button.GetComponent<Animation>().IsPlaying("Button_In"));
		// FinishAnimation_In starts one tween on the button.
		menuButton.FinishAnimation_In();
		Assert.Equal(1, iTween.Count(button));
		// iTween_Activated pulls the button toward button_clicked's pose and colour: after 0.2
		// seconds it is at y 1, scale 2 and green 0, and 0.5 seconds later it is back at y 0,
		// scale 1 and green 1.
		menuButton.iTween_Activated();
		Host.Run(0.2f);
		Assert.Equal(1f, button.transform.position.y, 1);
		Assert.Equal(2f, button.transform.localScale.x, 1);
		Assert.Equal(0f, button.GetComponent<Renderer>().material.color.g, 1);
		Host.Run(0.5f);
		Assert.Equal(0f, button.transform.position.y, 2);
		Assert.Equal(1f, button.transform.localScale.x, 2);
		Assert.Equal(1f, button.GetComponent<Renderer>().material.color.g, 2);
		// The opacity pulse drops alpha to 0 at once and brings it back to 1 within 0.9 seconds.
		menuButton.iTween_PulseOpacity();
		Assert.Equal(0f, button.GetComponent<Renderer>().material.color.a, 2);
		Host.Run(0.9f);
		Assert.Equal(1f, button.GetComponent<Renderer>().material.color.a, 2);
		iTween.Stop(button);
		button.GetComponent<Animation>().Stop();
		// With the tweens and the animation stopped, the delayed call replays Button_In within 0.6
		// seconds.
		button.GetComponent<Transition_Delayed_Animation>().DelayedInAnimation();
		Host.Run(0.6f);
		Assert.True(button.GetComponent<Animation>().IsPlaying("Button_In"));

		// Enabling has moved the panel up by 2 over 0.2 seconds, and disabling brings it back to y
		// 0.
		Assert.Equal(2f, transition.transform.position.y, 2);
		transition.enabled = false;
		Host.Run(0.3f);
		Assert.Equal(0f, transition.transform.position.y, 2);
	}

	[Fact]
	public void The_same_tab_closes_its_menu_unknown_states_change_nothing_and_layers_stack()
	{
		Scene();
		foreach (string tab in new[] { "PaintTab", "WheelsTab", "BodyUpgradesTab", "InteriorTab" }) {
			Click(tab);
			Assert.NotEqual("Empty_MenuState", State());
			Click(tab);
			Assert.Equal("Empty_MenuState", State());
		}
		Click("BodyUpgradesTab");
		Click("Hotspot_Spoiler");
		// The parent tab also closes the menu from a hotspot sub-state.
		Click("BodyUpgradesTab");
		Assert.Equal("Empty_MenuState", State());

		List<string> errors = new List<string>();
		Application.LogCallback log = (text, trace, type) => { if (type == LogType.Error) errors.Add(text); };
		Click("PaintTab");
		Application.logMessageReceived += log;
		// An unknown name logs an error and leaves Paint as the current state; the log handler is
		// attached only around this call.
		MenuSystem.SetState("Missing_MenuState");
		Application.logMessageReceived -= log;
		Assert.Contains("State 'Missing_MenuState' not found", errors[0]);
		Assert.Equal("Paint_MenuState", State());
		new GameObject().AddComponent<Utilities>().StartIdle();
		Assert.Equal("Empty_MenuState", State());

		// An inserted state is the top layer over the one below; SetState may replace a lower layer.
		Empty_MenuState empty = (Empty_MenuState)MenuSystem.GetCurrentState();
		// InsertState pushes a layer: Info is on top and layer 0 still holds the empty state
		// beneath it.
		MenuSystem.InsertState("Info_MenuState");
		Assert.Equal("Info_MenuState", State());
		Assert.Same(empty, MenuSystem.GetCurrentState(0));
		// Setting layer 0 replaces the bottom state and disables the old one. Removing the top
		// layer leaves Paint current, and Info, found by a name compared ignoring case, is
		// disabled.
		MenuSystem.SetState("Paint_MenuState", 0f, 0);
		Assert.Equal("Paint_MenuState", MenuSystem.GetCurrentState(0).GetType().Name);
		Assert.False(empty.enabled);
		MenuSystem.RemoveState();
		Assert.Equal("Paint_MenuState", State());
		Assert.False(MenuSystem.GetStateByName("info_menustate").enabled);
	}

	[Fact]
	public void A_double_click_is_the_same_object_twice_within_the_time()
	{
		Scene();
		int doubles = 0;
		InputHandler4.doubleClickEvent += (obj, hit) => doubles++;
		// Two clicks on the same tab with no wait between them make one double click, and the
		// second click is not also handled as a single click, so the tab stays open.
		Click("PaintTab", 0f);
		Click("PaintTab", 0f);
		Assert.Equal(1, doubles);
		Assert.Equal("Paint_MenuState", State());
		// With 0.6 seconds between the two clicks, no double click is raised.
		Click("Paint_Red", 0.6f);
		Click("Paint_Red", 0f);
		Assert.Equal(1, doubles);
		// With no double click listener the second click comes as a single one: the tab opens and closes.
		InputHandler4.doubleClickEvent = null;
		Click("WheelsTab", 0f);
		Click("WheelsTab", 0f);
		Assert.Equal("Empty_MenuState", State());
	}

	[Fact]
	public void Paused_clicks_are_ignored_until_the_pause_ends()
	{
		Scene();
		// The shorter second pause does not cut the first short: clicks are still ignored at 0.4
		// seconds and work again once the full second has passed.
		InputHandler4.TimedDisableClicks(1f);
		InputHandler4.TimedDisableClicks(0.2f);
		Host.Run(0.4f);
		Click("PaintTab", 0.6f);
		Assert.Equal("Empty_MenuState", State());
		Click("PaintTab");
		Assert.Equal("Paint_MenuState", State());
		// DisableClicks has no time limit, so clicks stay ignored five seconds later until
		// EnableClicks.
		InputHandler4.DisableClicks();
		Host.Run(5f);
		Click("PaintTab");
		Assert.Equal("Paint_MenuState", State());
		InputHandler4.EnableClicks();
		Click("PaintTab");
		Assert.Equal("Empty_MenuState", State());
	}

	// SLIPS: MenuSystem.Start picked the first state without entering it, so the first click threw.
	[Fact]
	public void Without_a_start_state_the_menu_enters_its_first_state()
	{
		Scene(false);
		// The first state MenuSystem holds is entered and enabled, so the next click switches
		// state as usual.
		Assert.Equal("BodyUpgrades_FrontSplitter_MenuState", State());
		Assert.True(MenuSystem.GetCurrentState().enabled);
		Click("PaintTab");
		Assert.Equal("Paint_MenuState", State());
	}

	// A reload destroys the showroom and builds it anew; the static events outlive both.
	[Fact]
	public void A_showroom_built_again_hears_each_click_once_and_the_old_one_lets_go_of_the_events()
	{
		Scene();
		// The swatches and hotspots have started (and listen), and the menu is closed again.
		Click("PaintTab");
		Click("BodyUpgradesTab");
		Click("BodyUpgradesTab");
		// Every component of the first showroom is recorded before its roots are destroyed, and
		// the Step lets the destruction take effect before the rebuild.
		List<Object> old = new List<Object>(Resources.FindObjectsOfTypeAll(typeof(MonoBehaviour)));
		foreach (GameObject root in Object.FindObjectsOfType<GameObject>())
			if (root.transform.parent == null) Object.Destroy(root);
		Host.Step();
		Scene();
		Click("PaintTab");
		Click("Paint_Red", 0.5f);
		Click("BodyUpgradesTab");
		Click("Hotspot_Hood");
		Assert.Equal("BodyUpgrades_Hood_MenuState", State());
		Assert.Equal("Red", Mat("Body").name);
		// After the rebuild the release event has a single listener, and no click, toggle or
		// colour listener targets a component of the old showroom.
		Assert.Single(InputHandler4.singleReleaseEvent.GetInvocationList());
		foreach (Delegate e in new Delegate[] { InputHandler4.singleClickEvent, ButtonManager.toggleButtonEvent, CarManager.colorChangeEvent })
			foreach (Delegate d in e.GetInvocationList())
				Assert.DoesNotContain(old, o => ReferenceEquals(o, d.Target));
		Assert.Empty(Host.exceptions);
	}
}
