/*
 * Exercises the UI animation and application framework. It covers UIObject states tweened between
 * keyframes with their eases, repeats and index guards, MVC start-up, GameController settings and
 * events, transition sequences that combine camera, component and UIObject states, toggle panels
 * with their groups, and the screen tree. Helpers build a UIObject with one "open" state, stage
 * screens and panels under RectTransform parents, and read which state a screen is heading to.
 * Tests advance time with Host.Run or Host.Step, compare positions, colours, indices and raised
 * events, and finish by checking that Host.exceptions is empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SOLRIVEL;
using SOLRIVEL.MVC;
using SOLRIVEL.Architecture;
using ArchScreen = SOLRIVEL.Architecture.Screen;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Shared;

// J11 UIObject states, J12 transitions, J13 toggle panels, J14 screens, J15 MVC start, J19 settings and start
// events; then the ease, repeat and index rules.
public class FrameworkTests
{
	/// <summary>
	/// xUnit builds a new instance per test, so every test starts from a reset host.
	/// </summary>
	public FrameworkTests() { Host.Reset(); Debug.quiet = true; }

	/// <summary>
	/// Callbacks configured by method name on a GameObject reach Done here; got records each
	/// argument in order.
	/// </summary>
	public class Receiver : MonoBehaviour { public List<string> got = new List<string>(); void Done(string arg) { got.Add(arg); } }

	/// <summary>
	/// Only x is set, so y and z stay 0 and other key fields keep their defaults; the ease defaults
	/// to Lerp.
	/// </summary>
	static UIObjectKeyFrame Key(float x, float duration, UIObjectKeyFrame.EaseType ease = UIObjectKeyFrame.EaseType.Lerp)
	{
		return new UIObjectKeyFrame { position = new Vector3(x, 0f, 0f), duration = duration, ease = ease };
	}

	/// <summary>
	/// The 0.1 s step lets the new UIObject run a frame before the caller sets a state.
	/// </summary>
	static UIObject Tweened(GameObject go, UIObjectState.RepeatType repeat, params UIObjectKeyFrame[] keys)
	{
		UIObject ui = go.AddComponent<UIObject>();
		UIObjectState state = new UIObjectState { name = "open", repeat = repeat };
		state.keys.AddRange(keys);
		ui.m_states.Add(state);
		Host.Step(0.1f);
		return ui;
	}

	/// <summary>
	/// Every call gets a fresh temporary folder, so saves never collide.
	/// </summary>
	static string TempFile(string name) { return Path.Combine(TempDir(), name); }

	[Fact]
	public void UIObject_tweens_a_state_over_frames_calls_back_and_saves_its_states()
	{
		GameObject go = new GameObject("panel", typeof(RectTransform), typeof(Image));
		Receiver receiver = go.AddComponent<Receiver>();
		UIObjectKeyFrame end = Key(100f, 1f);
		end.color = Color.red;
		// The first key sets the start at x 0 over 0 s; the second moves to x 100 over 1 s and
		// turns the Image red.
		UIObject ui = Tweened(go, UIObjectState.RepeatType.None, Key(0f, 0f), end);
		// "OPEN" finds the state named "open", so name lookup ignores case.
		UIObjectState open = ui.GetState("OPEN");
		open.enable_callback = true;
		open.callback_target_obj = go;
		open.callback_function = "Done";
		open.callback_args = "opened";
		RectTransform rect = (RectTransform)go.transform;

		ui.SetState("open");
		// After 0.6 s of a 1 s tween, x lies between 30 and 70 and the callback has not fired.
		Host.Run(0.6f, 0.1f);
		Assert.InRange(rect.anchoredPosition.x, 30f, 70f);
		Assert.Empty(receiver.got);
		// By 1.3 s the last key is reached: x is 100, the Image is red, the callback ran once with
		// "opened", and current state becomes 0.
		Host.Run(0.7f, 0.1f);
		Assert.Equal(100f, rect.anchoredPosition.x, 3);
		Assert.Equal(Color.red, go.GetComponent<Image>().color);
		Assert.Equal(new[] { "opened" }, receiver.got);
		Assert.Equal(0, ui.m_currentState);

		ui.m_saveFilename = TempFile("ui.xml");
		Assert.StartsWith("Saved", ui.Save());
		// The list is emptied before Load, so the key position, colour and callback name must come
		// back from the file.
		ui.m_states = new List<UIObjectState>();
		Assert.StartsWith("Loaded", ui.Load());
		Assert.Equal(100f, ui.GetState("open").keys[1].position.x);
		Assert.Equal(Color.red, ui.m_states[0].keys[1].color);
		Assert.Equal("Done", ui.m_states[0].callback_function);
		// in the editor, not playing, a state goes straight to its last key
		UIObject edited = Tweened(new GameObject("edited"), UIObjectState.RepeatType.None, Key(0f, 0f), Key(100f, 1f));
		// The flags are restored at once so the rest of the run stays in play mode.
		Application.isEditor = true; Application.isPlaying = false;
		edited.SetState(0);
		Application.isEditor = false; Application.isPlaying = true;
		Assert.Equal(100f, edited.transform.localPosition.x);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Every_ease_runs_from_the_start_to_the_key_and_turns_the_short_way()
	{
		foreach (UIObjectKeyFrame.EaseType ease in Enum.GetValues(typeof(UIObjectKeyFrame.EaseType)))
		{
			// Each ease gets a clean host so objects from the previous ease cannot interfere.
			Host.Reset();
			GameObject go = new GameObject(ease.ToString());
			UIObjectKeyFrame start = Key(0f, 0f), end = Key(100f, 1f, ease);
			// Going from 350° to 10° is 20° the short way across 0°; the long way would pass
			// through 180°.
			start.eulerrotation = new Vector3(0f, 0f, 350f);
			end.eulerrotation = new Vector3(0f, 0f, 10f);
			start.rotation = Quaternion.Euler(start.eulerrotation);
			end.rotation = Quaternion.Euler(end.eulerrotation);
			UIObject ui = Tweened(go, UIObjectState.RepeatType.None, start, end);
			ui.SetState(0);
			Host.Run(0.2f, 0.1f);
			// After 0.2 s every ease has left the start but gone no more than halfway. The angle
			// stays within 10° of 0°, so the turn did not take the long way.
			Assert.InRange(go.transform.localPosition.x, 0.5f, 50f);
			Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(0f, go.transform.localEulerAngles.z)), 0f, 10.01f);
			Host.Run(1f, 0.1f);
			// After 1.2 s every ease rests exactly on the final key.
			Assert.Equal(100f, go.transform.localPosition.x, 3);
			Assert.Equal(10f, go.transform.localEulerAngles.z, 2);
		}
		// a UI element's bounce runs the same way
		GameObject element = new GameObject("element", typeof(RectTransform));
		// On a RectTransform the tween drives anchoredPosition rather than localPosition, so that
		// is what is checked.
		Tweened(element, UIObjectState.RepeatType.None, Key(0f, 0f), Key(100f, 1f, UIObjectKeyFrame.EaseType.Bounce)).SetState(0);
		Host.Run(0.2f, 0.1f);
		Assert.InRange(((RectTransform)element.transform).anchoredPosition.x, 0.5f, 50f);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void States_repeat_by_loop_or_ping_pong_and_ignore_bad_indices_and_replays()
	{
		GameObject looped = new GameObject("loop"), ponged = new GameObject("pingpong");
		UIObject loop = Tweened(looped, UIObjectState.RepeatType.Loop, Key(0f, 0f), Key(100f, 1f));
		UIObject pong = Tweened(ponged, UIObjectState.RepeatType.PingPong, Key(0f, 0f), Key(100f, 1f), Key(200f, 1f));
		loop.SetState("open");
		pong.SetState("open");
		// Each leg lasts 1 s. The looping state never finishes, so current state stays -1 and x is
		// mid-leg. The three-key ping-pong is at key index 1 with m_pingPong set, between 100 and
		// 200.
		Host.Run(2.6f, 0.1f);
		Assert.Equal(-1, loop.m_currentState);
		Assert.InRange(looped.transform.localPosition.x, 1f, 99f);
		Assert.InRange(ponged.transform.localPosition.x, 101f, 199f);
		Assert.Equal(1, pong.m_keyindex);
		Assert.True(pong.m_pingPong);
		// 1.2 s later the direction flag is clear again and x lies between the first two keys.
		Host.Run(1.2f, 0.1f);
		Assert.False(pong.m_pingPong);
		Assert.InRange(ponged.transform.localPosition.x, 1f, 99f);

		UIObject once = Tweened(new GameObject("once"), UIObjectState.RepeatType.None, Key(0f, 0f), Key(100f, 0.5f));
		once.SetState(0);
		// A 0.5 s state finishes within 1 s and records 0 as the current state.
		Host.Run(1f, 0.1f);
		Assert.Equal(0, once.m_currentState);
		// Repeating the current state, indices 3 and -1, and an unknown name are all ignored;
		// target and current both stay 0.
		once.SetState(0);
		once.SetState(3);
		once.SetState(-1);
		once.SetState("missing");
		Assert.Equal(0, once.m_targetState);
		Assert.Equal(0, once.m_currentState);
		Assert.Equal(-1, once.GetStateIndex("missing"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Main_starts_the_controller_which_ticks_data_once_per_dirty_tick()
	{
		Host.BeginScene();
		Data data = new GameObject("data").AddComponent<Data>();
		new GameObject("main").AddComponent<Main>();
		ViewerButton button = new GameObject("button").AddComponent<ViewerButton>();
		button.selectionButton = button.gameObject.AddComponent<Button>();
		Host.EndScene();
		int raised = 0;
		data.DataUpdated += () => raised++;
		Host.Step();
		// One step after the scene starts, the controller singleton lists the scene's Data.
		Assert.Contains(data, ViewerController.Instance.m_data);
		// Setting dirty raises DataUpdated on the next tick and clears the flag, so the second
		// tick raises nothing and the count is 1.
		data.dirty = true;
		Host.Step();
		Host.Step();
		Assert.Equal(1, raised);
		Assert.False(data.dirty);

		// SetInactive and SetActive switch both the button's active flag and its Button's
		// interactable together.
		button.SetInactive();
		Assert.False(button.active);
		Assert.False(button.selectionButton.interactable);
		button.SetActive();
		Assert.True(button.active && button.selectionButton.interactable);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void GameController_loads_the_settings_raises_its_events_and_the_version_shows()
	{
		string src = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(src, "src", "settings.xml"))) src = Path.GetDirectoryName(src);
		string data_path = Application.dataPath;
		// dataPath is pointed at that src folder for the controller to read; the old value is
		// restored in finally.
		Application.dataPath = Path.Combine(src, "src");
		List<string> raised = new List<string>();
		GameController.GameEvent started = () => raised.Add("start"), loaded = () => raised.Add("loaded"), resized = () => raised.Add("resized");
		// These events are static and outlive the test, so the handlers are removed in finally.
		GameController.onStart += started;
		GameController.onLoaded += loaded;
		GameController.onResolutionChange += resized;
		try
		{
			Host.BeginScene();
			GameObject target = new GameObject("target");
			target.SetActive(false);
			OnLoaded on_loaded = new GameObject("onloaded").AddComponent<OnLoaded>();
			on_loaded.m_autoDisableOnStart = true;
			// The target starts inactive and m_autoDisableOnStart is set; the load turns the
			// target on, checked below.
			on_loaded.m_target_objects = new[] { target };
			GameObject info = new GameObject("info", typeof(Text));
			info.SetActive(false);
			BuildVersion version = new GameObject("version", typeof(Text)).AddComponent<BuildVersion>();
			version.enable_build_info = true;
			version.build_info_obj_list = new[] { info };
			new GameObject("game").AddComponent<GameController>();
			Host.EndScene();
			Host.Step();
			// One step raises start before loaded. The settings give the server value, an empty
			// serverpath, and null for the absent key agent0.
			Assert.Equal(new[] { "start", "loaded" }, raised);
			Assert.Equal("http://127.0.0.1:8765", GameController.properties["server"]);
			Assert.Equal("", GameController.properties["serverpath"]);
			Assert.Null(GameController.properties["agent0"]);
			Assert.True(target.activeSelf);
			Assert.Equal("v1.0.0", version.GetComponent<Text>().text);
			Assert.Equal("v1.0.0", info.GetComponent<Text>().text);

			// Holding Alt, Shift and V shows the build-info object; releasing V hides it again.
			Input.SetKey(KeyCode.LeftAlt, true);
			Input.SetKey(KeyCode.LeftShift, true);
			Input.SetKey(KeyCode.V, true);
			Host.Step();
			Assert.True(info.activeSelf);
			Input.SetKey(KeyCode.V, false);
			Host.Step();
			Assert.False(info.activeSelf);

			// A width change raises onResolutionChange once, after start and loaded, by the second
			// step.
			UnityEngine.Screen.width = 1280;
			Host.Step();
			Host.Step();
			Assert.Equal(new[] { "start", "loaded", "resized" }, raised);
			Assert.Empty(Host.exceptions);
		}
		finally
		{
			Application.dataPath = data_path;
			GameController.onStart -= started;
			GameController.onLoaded -= loaded;
			GameController.onResolutionChange -= resized;
		}
	}

	[Fact]
	public void TransitionHandler_runs_a_delayed_sequence_of_camera_and_component_states_and_saves_it()
	{
		GameObject go = new GameObject("camera", typeof(Camera));
		Camera camera = go.GetComponent<Camera>();
		Receiver receiver = go.AddComponent<Receiver>();
		CameraTransitions cameras = go.AddComponent<CameraTransitions>();
		cameras.m_camera = camera;
		// Reset is sent here to fill CameraTransitions with its default states, among them
		// "Default Orthographic", read back after Load.
		go.SendMessage("Reset");
		ComponentTransitions comps = go.AddComponent<ComponentTransitions>();
		GameObject lamp = new GameObject("lamp");
		Receiver light = lamp.AddComponent<Receiver>();
		// hide's pre items turn the lamp object on and disable its Receiver; after the 0.5 s
		// duration, the post item turns the lamp object off.
		ComponentTransitionState hide = new ComponentTransitionState { name = "hide", duration = 0.5f };
		hide.pre.Add(new ComponentTransitionItem { gameobject = lamp, gameobject_toggle = true, component = light, toggle = false });
		hide.post.Add(new ComponentTransitionItem { gameobject = lamp, gameobject_toggle = false });
		comps.m_states.Add(hide);
		GameObject panel = new GameObject("panel");
		UIObject ui = Tweened(panel, UIObjectState.RepeatType.None, Key(0f, 0f), Key(5f, 0.3f));
		TransitionHandler handler = go.AddComponent<TransitionHandler>();
		handler.m_UIObject = ui;
		// Delay 0.5 s and duration 1.5 s put the pre callback at 0.5 s and the post callback at
		// 2.0 s after SetState. comp_index 1 selects hide and uiobject_index 1 sends the UIObject
		// to state 0, so these indices count from one.
		handler.m_states.Add(new TransitionState { name = "go", delay = 0.5f, duration = 1.5f, uiobject_index = 1, camera_index = 2, comp_index = 1,
			pre_callback_obj = go, pre_callback_method = "Done", pre_callback_args = "pre", post_callback_obj = go, post_callback_method = "Done", post_callback_args = "post" });
		Host.Step(0.1f);
		cameras.OnResolutionChange();

		handler.SetState(0);
		// At 0.3 s the delay has not passed and nothing has fired.
		Host.Run(0.3f, 0.1f);
		Assert.Empty(receiver.got);
		// At 0.6 s the pre callback has run and the component and UIObject states are applied.
		Host.Run(0.3f, 0.1f);
		Assert.Equal(new[] { "pre" }, receiver.got);
		Assert.Equal(0, handler.m_currentState);
		Assert.Same(hide, comps.GetCurrentState());
		Assert.Equal(0, ui.m_targetState);
		Assert.False(light.enabled);
		Assert.True(lamp.activeSelf);
		// At 1.2 s hide's 0.5 s has ended, so the lamp is off and the 0.3 s tween sits at 5; the
		// post callback is still pending.
		Host.Run(0.6f, 0.1f);
		Assert.False(lamp.activeSelf);
		Assert.Equal(5f, panel.transform.localPosition.x, 3);
		Assert.Equal(new[] { "pre" }, receiver.got);
		// At 2.2 s the post callback has run, but the camera is still perspective.
		Host.Run(1f, 0.1f);
		Assert.Equal(new[] { "pre", "post" }, receiver.got);
		Assert.False(camera.orthographic);
		// By 3.7 s the camera transition has finished: it is orthographic and in state 1.
		Host.Run(1.5f, 0.1f);
		Assert.True(camera.orthographic);
		Assert.Equal(1, cameras.m_currentState);
		Assert.Equal(0.2f, camera.projectionMatrix.m11, 4);

		// One file is reused by three Save and Load pairs, each overwriting the last.
		string file = TempFile("transitions.xml");
		handler.Save(file);
		handler.m_states = new List<TransitionState>();
		handler.Load(file);
		Assert.Equal(0.5f, handler.GetState("GO").delay);
		Assert.Equal(2, handler.m_states[0].camera_index);
		// The reloaded state keeps its delay and indices, and lookup ignores case, but callback
		// object references come back null.
		Assert.Null(handler.m_states[0].pre_callback_obj);
		cameras.Save(file);
		cameras.m_states = new List<CameraTransitionState>();
		cameras.Load(file);
		Assert.Equal(0.2f, cameras.GetState("Default Orthographic").projectionMatrix.m11, 4);
		comps.Save(file);
		comps.Load(file);
		Assert.True(comps.GetState(0).pre[0].gameobject_toggle);
		// cameras' handler is on the static resolution event, so it is removed to keep it from
		// firing in later tests.
		GameController.onResolutionChange -= cameras.OnResolutionChange;
		Assert.Empty(Host.exceptions);
	}

	static T Staged<T>(string name, Transform parent, params string[] states) where T : Component
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent);
		UIObject ui = go.AddComponent<UIObject>();
		foreach (string state in states) ui.m_states.Add(new UIObjectState { name = state });
		// T is added last, after the UIObject and its states exist on the same object.
		return go.AddComponent<T>();
	}

	static TogglePanel Panel(string name, Transform parent, TogglePanelGroup group)
	{
		TogglePanel panel = Staged<TogglePanel>(name, parent, "open", "close");
		panel.m_tabImage = new GameObject("tab", typeof(Image)).GetComponent<Image>();
		panel.m_tabOpenColor = Color.green;
		panel.m_tabCloseColor = Color.grey;
		panel.m_panelBody = new GameObject("body");
		panel.m_togglePanelGroup = group;
		// The lone panel sits on the left edge, which the swipe checks rely on; grouped panels use
		// the right.
		panel.m_edgeType = group == null ? RectTransform.Edge.Left : RectTransform.Edge.Right;
		return panel;
	}

	[Fact]
	public void TogglePanel_opens_closes_auto_closes_and_its_group_keeps_one_on_top()
	{
		GameObject root = new GameObject("canvas", typeof(RectTransform));
		GameObject group_go = new GameObject("group", typeof(RectTransform));
		group_go.transform.SetParent(root.transform);
		TogglePanelGroup group = group_go.AddComponent<TogglePanelGroup>();
		TogglePanel panel = Panel("lone", root.transform, null), a = Panel("a", group_go.transform, group), b = Panel("b", group_go.transform, group);
		panel.m_autoClose = true;
		panel.m_autoCloseDuration = 1f;
		Host.Step(0.1f);

		// Opening picks the "open" state and the open tab colour; with m_autoClose set, after 1.1
		// s it is closed with the close colour.
		panel.SetToggle();
		Assert.True(panel.m_panelState);
		Assert.Equal("open", panel.m_UIObject.m_states[panel.m_UIObject.m_targetState].name);
		Assert.Equal(Color.green, panel.m_tabImage.color);
		Host.Run(1.1f, 0.1f);
		Assert.False(panel.m_panelState);
		Assert.Equal(Color.grey, panel.m_tabImage.color);
		panel.SetToggle();
		Assert.Equal(Color.green, panel.m_tabImage.color);
		panel.SetToggle();
		Assert.False(panel.m_panelState);

		// A swipe starting at x 200 leaves the left-edge panel shut, while the same swipe from x 2
		// opens it; grouped panel a stays closed.
		Input_Touch.OnSwipe(new TouchItem { points2 = new List<Vector2> { new Vector2(200f, 500f) }, abs_delta = new Vector2(300f, 20f) });
		Assert.False(panel.m_panelState);
		Input_Touch.OnSwipe(new TouchItem { points2 = new List<Vector2> { new Vector2(2f, 500f) }, abs_delta = new Vector2(300f, 20f) });
		Assert.True(panel.m_panelState);
		Assert.False(a.m_panelState);

		// Opening a in the group leaves both a and b open but moves a to the last child slot and
		// shows only a's body.
		a.SetToggle();
		Assert.True(a.m_panelState && b.m_panelState);
		Assert.Equal(a.transform, group_go.transform.GetChild(1));
		Assert.True(a.m_panelBody.activeSelf);
		Assert.False(b.m_panelBody.activeSelf);
		b.SetToggle();
		Assert.Equal(b.transform, group_go.transform.GetChild(1));
		Assert.False(a.m_panelBody.activeSelf);
		// Toggling the front panel again closes both and clears m_currentPanel.
		b.SetToggle();
		Assert.False(a.m_panelState || b.m_panelState);
		Assert.Null(group.m_currentPanel);
		a.m_autoClose = true;
		a.SetToggle();
		// After 5.1 s auto-close has shut a, so the next toggle reopens it.
		Host.Run(5.1f, 0.1f);
		a.SetToggle();
		Assert.True(a.m_panelState);
		root.SetActive(false);
		Assert.Empty(Host.exceptions);
	}

	static T Node<T>(string name, Transform parent = null) where T : ArchScreen
	{
		// The lists start empty for each test to fill.
		T screen = Staged<T>(name, parent, "in", "out");
		screen.activeUIObjects = new List<UIObject>();
		screen.inactiveUIObjects = new List<UIObject>();
		screen.activeScreens = new List<ArchScreen>();
		screen.inactiveScreens = new List<ArchScreen>();
		return screen;
	}

	/// <summary>
	/// Returns null while the target state is -1, that is, before any state is set.
	/// </summary>
	static string Shown(ArchScreen screen) { UIObject ui = screen.uiObject; return ui.m_targetState < 0 ? null : ui.m_states[ui.m_targetState].name; }

	[Fact]
	public void A_screen_tree_switches_in_and_out_and_an_overlay_reports_its_close()
	{
		ArchScreen root = Node<ArchScreen>("root");
		StateScreen child = Node<StateScreen>("child", root.transform);
		OverlayScreen overlay = Node<OverlayScreen>("overlay", root.transform);
		ScreenPopout popout = Node<ScreenPopout>("popout", root.transform);
		root.activeScreens.Add(child);
		root.inactiveScreens.Add(overlay);
		int closed = 0;
		overlay.OnOverlayClose += () => closed++;
		Host.Step();

		// true sends root and its active child to "in" and leaves the inactive overlay alone.
		// false sends both lists to "out", and the overlay raises OnOverlayClose once.
		root.SetElements(true);
		Assert.Equal("in", Shown(root));
		Assert.Equal("in", Shown(child));
		Assert.Null(Shown(overlay));
		root.SetElements(false);
		Assert.Equal("out", Shown(child));
		Assert.Equal("out", Shown(overlay));
		Assert.Equal(1, closed);
		// GetScreen finds the listed overlay but not the popout, which is only a child.
		Assert.Same(overlay, root.GetScreen<OverlayScreen>());
		Assert.Null(root.GetScreen<ScreenPopout>());

		popout.transform.SetAsFirstSibling();
		// Selecting moves the popout from first to last of the three children and sends it "in".
		popout.SetSelected();
		Assert.Equal("in", Shown(popout));
		Assert.Equal(popout.transform, root.transform.GetChild(2));

		GameObject prefab = new GameObject("item", typeof(RectTransform));
		ScreenButton template = prefab.AddComponent<ScreenButton>();
		// AdjustList first makes three copies under child, then trims them to one, leaving a
		// single child.
		Assert.Equal(3, ArchScreen.AdjustList(template, child.transform, 3).Count);
		List<ScreenButton> buttons = ArchScreen.AdjustList(template, child.transform, 1);
		Assert.Single(buttons);
		Assert.Equal(1, child.transform.childCount);
		ScreenButton button = buttons[0];
		button.uiObjects = new List<UIObject>();
		button.selectionButton = button.gameObject.AddComponent<Button>();
		button.SetShow();
		// From shown, SelectToggle gives Selected; VisibilityToggle then hides the button and
		// makes it non-interactable; once disabled, VisibilityToggle leaves it Disabled.
		button.SelectToggle();
		Assert.Equal(ButtonState.Selected, button.buttonState);
		button.VisibilityToggle();
		Assert.Equal(ButtonState.Hide, button.buttonState);
		Assert.False(button.selectionButton.interactable);
		button.SetDisabled();
		button.VisibilityToggle();
		Assert.Equal(ButtonState.Disabled, button.buttonState);
		Assert.Empty(Host.exceptions);
	}
}
