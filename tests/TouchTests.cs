/*
 * Drives Input_Touch, DisplayTouches, Input_Camera and the walkers through scripted mouse, wheel,
 * touch and key frames, then checks the gesture events raised, the items displayed, the camera
 * pose and the player's position. Each test starts from Host.Reset with the static gesture events
 * cleared. It builds a scene by adding components and stepping one frame, then feeds input frame
 * by frame through Mouse, Fingers and the Input setters. Record's handlers append event names to a
 * shared list that Events reads and empties, so each assertion sees only the events since the one
 * before. Every test ends by checking that Host.exceptions is empty.
 */
using System.Collections.Generic;
using SOLRIVEL;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Shared;

// J16 gestures and J17 the orbit camera, through Input_Touch as a scene holds it.
public class TouchTests
{
	/// <summary>
	/// Event names in the order the handlers added by Record heard them. It is emptied by Events.
	/// </summary>
	List<string> events = new List<string>();

	public TouchTests()
	{
		// Host.Reset runs first so that no objects or input from an earlier test reach this one.
		Host.Reset(); Debug.quiet = true;
		// the gesture events are static: drop the handlers of earlier tests' objects
		Input_Touch.OnDown = Input_Touch.OnUp = Input_Touch.OnTap = Input_Touch.OnLongTapStart = Input_Touch.OnLongTapCancel = null;
		Input_Touch.OnLongTap = Input_Touch.OnDoubleTapDown = Input_Touch.OnDoubleTapUp = Input_Touch.OnSwipe = null;
		Input_Touch.OnPinch = Input_Touch.OnDrag = Input_Touch.OnTwist = null;
	}

	/// <summary>
	/// Builds the input object with mouse emulation on, so Mouse presses act as a pointer, and adds
	/// a DisplayTouches beside it. The single Host.Step lets the components start before any input
	/// arrives.
	/// </summary>
	Input_Touch Scene()
	{
		GameObject go = new GameObject("Input");
		Input_Touch input = go.AddComponent<Input_Touch>();
		input.m_emulateMouse = true;
		go.AddComponent<DisplayTouches>();
		Host.Step();
		return input;
	}

	void Record()
	{
		Input_Touch.OnDown += t => events.Add("down");
		Input_Touch.OnUp += t => events.Add("up");
		Input_Touch.OnTap += t => events.Add("tap");
		Input_Touch.OnLongTapStart += t => events.Add("longstart");
		Input_Touch.OnLongTap += t => events.Add("long");
		Input_Touch.OnLongTapCancel += t => events.Add("cancel");
		Input_Touch.OnDoubleTapDown += t => events.Add("double");
		Input_Touch.OnDoubleTapUp += t => events.Add("doubleup");
		Input_Touch.OnSwipe += t => events.Add("swipe");
		Input_Touch.OnPinch += (a, b) => events.Add("pinch");
		Input_Touch.OnDrag += (a, b) => events.Add("drag");
	}

	/// <summary>
	/// Returns the recorded names joined by spaces and clears the list, so the next assertion
	/// starts empty.
	/// </summary>
	string Events() { string s = string.Join(" ", events); events.Clear(); return s; }

	/// <summary>
	/// Takes x,y pairs and gives finger i the i-th pair, all in one phase. For example, (800, 540,
	/// 1100, 540) makes fingers 0 and 1, and an odd trailing value is dropped by the integer
	/// division. After an Ended frame the touches are cleared so lifted fingers are absent in the
	/// next frame. A Canceled frame is not cleared here, so callers clear it themselves.
	/// </summary>
	static void Fingers(TouchPhase phase, params float[] xy)
	{
		Touch[] touches = new Touch[xy.Length / 2];
		for (int i = 0; i < touches.Length; i++)
			touches[i] = new Touch { fingerId = i, position = new Vector2(xy[2 * i], xy[2 * i + 1]), phase = phase };
		Input.SetTouches(touches);
		Host.Step();
		if (phase == TouchPhase.Ended) Input.SetTouches();
	}

	// The camera 10 in front of a car at the origin, looking at it.
	Input_Camera Orbit(out Camera cam)
	{
		// The camera sits at (0,0,-10) and the target cube at the origin, so the orbit distance
		// starts at 10 and the yaw at 0.
		Scene();
		cam = new GameObject("Camera").AddComponent<Camera>();
		cam.transform.position = new Vector3(0, 0, -10);
		Input_Camera orbit = new GameObject("Orbit").AddComponent<Input_Camera>();
		orbit.m_targetCamera = cam;
		orbit.m_targetObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
		Host.Step();
		return orbit;
	}

	[Fact]
	public void J16_taps_swipes_wheel_and_pinch_raise_their_events_and_are_displayed()
	{
		DisplayTouches display = Scene().GetComponent<DisplayTouches>();
		Record();
		Mouse(300, 300, true);
		Assert.Single(display.m_displayTouchItems);
		Mouse(300, 300, false);
		Assert.Empty(display.m_displayTouchItems);
		// The pause keeps the next press from pairing with the tap above into a double tap.
		Host.Run(1f);
		Mouse(300, 300, true); Mouse(330, 300, true); Mouse(330, 300, false);
		Input.mouseScrollDelta = new Vector2(0, 1); Host.Step();
		Fingers(TouchPhase.Began, 800, 540, 1100, 540);
		Fingers(TouchPhase.Moved, 760, 540, 1140, 540);
		Fingers(TouchPhase.Ended, 760, 540, 1140, 540);
		// The order covers the quick press and release, the 30 px mouse drag, the wheel step,
		// which is heard as a pinch, and the two fingers spreading from 300 to 380 px apart.
		Assert.Equal("down tap down swipe up pinch up down down swipe pinch swipe up up", Events());
		Assert.Empty(display.m_displayTouchItems);
		// the left button let go as the right goes down: the right is pressed too; a finger the system cancels ends
		Host.Run(1f);
		Mouse(300, 300, true);
		// Both buttons change in the same frame: the left is released while the right is pressed.
		// The expected events show the right press counted as its own down and tap.
		Input.SetMouseButton(0, false); Input.SetMouseButton(1, true); Host.Step();
		Input.SetMouseButton(1, false); Host.Step();
		Fingers(TouchPhase.Began, 800, 540);
		// The canceled finger must still end its item, which the empty m_touchItems below
		// confirms.
		Fingers(TouchPhase.Canceled, 800, 540); Input.SetTouches();
		Assert.Equal("down tap down tap down tap", Events());
		Assert.Empty(display.GetComponent<Input_Touch>().m_touchItems);
		// a destroyed display hears no more presses
		Object.Destroy(display); Host.Run(1f);
		Mouse(300, 300, true);
		Assert.Empty(display.m_displayTouchItems);
		Mouse(300, 300, false);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Tap_long_tap_and_double_tap_follow_their_timings()
	{
		Scene();
		Record();
		// The second press comes right after the first tap, so it raises double and doubleup
		// instead of a second tap.
		Mouse(300, 300, true); Mouse(300, 300, false); Mouse(300, 300, true); Mouse(300, 300, false);
		Assert.Equal("down tap down double doubleup", Events());
		Host.Run(1f);
		Mouse(300, 300, true); Host.Run(0.6f); Mouse(300, 300, false);
		Mouse(300, 300, true); Host.Run(1.2f); Mouse(300, 300, false);
		Mouse(300, 300, true); Host.Run(2.1f); Mouse(300, 300, false);
		// Held 0.6 s gives only down and up. Held 1.2 s starts a long tap that is cancelled on
		// release. Held 2.1 s completes it. So the long tap starts between 0.6 and 1.2 s and
		// completes between 1.2 and 2.1 s.
		Assert.Equal("down up down longstart cancel up down longstart long up", Events());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Swipes_need_the_threshold_and_two_pointers_pinch_or_drag_by_direction()
	{
		Scene();
		Record();
		// 15 px of travel from 300 raises no swipe, but 20 px does (next lines), so the swipe
		// threshold lies between the two.
		Mouse(300, 300, true); Mouse(315, 300, true);
		Assert.Equal("down", Events());
		Mouse(320, 300, true); Mouse(320, 300, false);
		Assert.Equal("swipe up", Events());
		Input_Touch.OnSwipe = null; Input_Touch.OnDown = Input_Touch.OnUp = null;
		// Each row moves fingers that begin at 800 and 1100. The first moves them apart, 300 to
		// 380 px. The second moves both +40 in x. The third moves finger 0 up 40 while finger 1
		// moves right 40.
		float[][] moves = { new float[] { 760, 540, 1140, 540 }, new float[] { 840, 540, 1140, 540 }, new float[] { 800, 580, 1140, 540 } };
		foreach (float[] move in moves)
		{
			Fingers(TouchPhase.Began, 800, 540, 1100, 540);
			Fingers(TouchPhase.Moved, move);
			Fingers(TouchPhase.Ended, move);
		}
		// apart: pinch; the same way: drag; across: neither
		Assert.Equal("pinch drag", Events());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Presses_on_ui_of_listed_canvases_are_over_ui_and_give_the_control()
	{
		Scene();
		TouchItem pressed = null;
		Input_Touch.OnDown += t => pressed = t;
		GameObject canvas = new GameObject("Canvas");
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<GraphicRaycaster>();
		GameObject button = new GameObject("Button");
		button.AddComponent<RectTransform>();
		button.AddComponent<Button>();
		button.transform.SetParent(canvas.transform, false);
		GameObject image = new GameObject("Image");
		image.AddComponent<Image>();
		image.transform.SetParent(button.transform, false);
		image.layer = LayerMask.NameToLayer("UI");
		Mouse(960, 540, true); Mouse(960, 540, false);
		// Without CanvasUpdate on the canvas, a press over the button is not counted as over UI.
		Assert.False(pressed.over_ui);
		canvas.AddComponent<CanvasUpdate>();
		Mouse(960, 540, true); Mouse(960, 540, false);
		Assert.True(pressed.over_ui);
		// The control reported is the Button, not the Image child that received the hit.
		Assert.Same(button, pressed.target_object);
		// A press outside the button's rect at the screen centre clears over_ui again.
		Mouse(100, 100, true); Mouse(100, 100, false);
		Assert.False(pressed.over_ui);
		// With the image off the UI layer, the same press is no longer over UI.
		image.layer = 0;
		Mouse(960, 540, true); Mouse(960, 540, false);
		Assert.False(pressed.over_ui);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void J17_swipe_orbits_wheel_zooms_in_limits_preset_applies_and_target_walks()
	{
		Camera cam;
		Input_Camera orbit = Orbit(out cam);
		// Five presses from 500 to 600 in 25 px steps give four moves of 25 px. At 10 px per
		// degree the camera turns 20 degrees.
		for (int x = 500; x <= 600; x += 25) Mouse(x, 500, true);
		Mouse(600, 500, false);
		Host.Run(3f);
		// four moves of 25 px at sensitivity 10; the same 100 px in 5 px frames turns as far
		Assert.Equal(20f, cam.transform.eulerAngles.y, 2);
		for (int x = 600; x <= 700; x += 5) Mouse(x, 500, true);
		Mouse(700, 500, false);
		Host.Run(3f);
		Assert.Equal(40f, cam.transform.eulerAngles.y, 2);
		Assert.Equal(10f, cam.transform.position.magnitude, 2);
		// A wheel step of 5 halves the distance from 10 to 5.
		Input.mouseScrollDelta = new Vector2(0, 5); Host.Step(); Host.Run(3f);
		Assert.Equal(5f, cam.transform.position.magnitude, 2);
		// A large negative wheel step would push the distance far out, but it stops at 20, the
		// upper limit.
		Input.mouseScrollDelta = new Vector2(0, -100); Host.Step(); Host.Run(3f);
		Assert.Equal(20f, cam.transform.position.magnitude, 2);

		GameObject other = new GameObject("Other");
		other.transform.position = new Vector3(4, 0, 0);
		ZTarget preset = new GameObject("ZTarget").AddComponent<ZTarget>();
		preset.button = preset.gameObject.AddComponent<Button>();
		// The preset targets Other at (4,0,0) with distance 6, yaw 90, pitch 30 and an upward pan
		// of 1.
		preset.cameraData = new CameraData { inputReference = orbit, m_targetObject = other, m_targetDistance = 6, m_targetYaw = 90, m_targetPitch = 30, m_targetPanOffset = Vector3.up, m_updateSpeed = 5 };
		Host.Step();
		preset.button.onClick.Invoke();
		Host.Run(3f);
		// The offset (0,0,-6), pitched 30 degrees, becomes (0,3,-5.196), and yawed 90 degrees
		// becomes (-5.196,3,0). Added to (4,1,0), this puts the camera near (-1.196,4,0).
		Vector3 expected = new Vector3(4, 1, 0) + Quaternion.Euler(30, 90, 0) * new Vector3(0, 0, -6);
		Assert.True(Vector3.Distance(expected, cam.transform.position) < 0.01f);

		GameObject player = new GameObject("Player");
		player.transform.position = new Vector3(0, 0, -3);
		player.AddComponent<CharacterController>();
		player.AddComponent<MoveTarget>().m_inputCamera = orbit;
		// W walks along the camera's forward flattened onto the ground, so x grows while z stays
		// at -3.
		Input.SetKey(KeyCode.W, true); Host.Run(1f);
		// the camera now looks along +x: forward walks that way on the ground
		Assert.True(player.transform.position.x > 0.3f);
		Assert.Equal(-3f, player.transform.position.z, 3);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Finger_pinch_zooms_by_the_spread_and_drag_pans_the_target_under_the_fingers()
	{
		Camera cam;
		Orbit(out cam);
		Fingers(TouchPhase.Began, 800, 540, 1100, 540);
		// The spread doubles from 300 to 600 px, so the distance halves from 10 to 5 and the yaw
		// does not change.
		Fingers(TouchPhase.Moved, 650, 540, 1250, 540);
		Fingers(TouchPhase.Ended, 650, 540, 1250, 540);
		Host.Run(3f);
		Assert.Equal(5f, cam.transform.position.magnitude, 2);
		Assert.Equal(0f, cam.transform.eulerAngles.y, 2);
		Fingers(TouchPhase.Began, 800, 540, 1100, 540);
		// leftward: a new finger's first move is no pinch
		Fingers(TouchPhase.Moved, 700, 600, 1000, 600);
		Fingers(TouchPhase.Ended, 700, 600, 1000, 600);
		Host.Run(3f);
		Vector3 car = cam.WorldToScreenPoint(Vector3.zero);
		// The fingers' midpoint moves from (950,540) to (850,600). The car, first at the screen
		// centre (960,540), follows by the same (-100,+60) to (860,600).
		Assert.Equal(860f, car.x, 1);
		Assert.Equal(600f, car.y, 1);
		Assert.Equal(0f, cam.transform.eulerAngles.y, 2);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void A_walker_started_before_the_rig_finds_its_camera_and_a_negative_yaw_keeps_within_the_clamp()
	{
		GameObject player = new GameObject("Player");
		player.transform.position = new Vector3(0, 0, -3);
		player.AddComponent<CharacterController>();
		MoveTarget walk = player.AddComponent<MoveTarget>();
		Camera cam = new GameObject("Camera").AddComponent<Camera>();
		cam.tag = "MainCamera";
		// No Host.Step has run before the walker looks up its camera. The camera is found by the
		// MainCamera tag, not handed over.
		cam.transform.rotation = Quaternion.Euler(0, -20, 0);
		cam.transform.position = cam.transform.rotation * new Vector3(0, 0, -10);
		walk.m_inputCamera = new GameObject("Orbit").AddComponent<Input_Camera>();
		walk.m_inputCamera.m_clampYawAxis = true; walk.m_inputCamera.m_minYaw = -45; walk.m_inputCamera.m_maxYaw = 45;
		Input.SetKey(KeyCode.W, true); Host.Run(1f);
		// A yaw of -20 reads back as 340 from eulerAngles, and it lies inside the -45..45 clamp.
		Assert.Equal(340f, cam.transform.eulerAngles.y, 2);
		// forward at yaw -20 is +z and a little -x
		Assert.True(player.transform.position.z > -2.7f && player.transform.position.x < -0.1f);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Display_lines_follow_the_pointer_in_their_colours_and_go_on_release()
	{
		Scene();
		Camera cam = new GameObject("Camera").AddComponent<Camera>();
		cam.tag = "MainCamera";
		Mouse(300, 300, true); Mouse(325, 300, true); Mouse(330, 300, true); Mouse(340, 300, true);
		System.Func<string, Vector2[]> line = type => System.Array.ConvertAll(GameObject.Find("DisplayItem -1 " + type).GetComponent<LineRenderer>().positions, p => (Vector2)cam.WorldToScreenPoint(p));
		// The Touch line is a ring of radius 32 px around the current pointer at (340,300).
		foreach (Vector2 p in line("Touch")) Assert.Equal(32f, Vector2.Distance(p, new Vector2(340, 300)), 2);
		// stored points 300 and 325; the tail on from the last of them, the delta from the frame before
		Assert.Equal("(300.0, 300.0) (325.0, 300.0)|(325.0, 300.0) (340.0, 300.0)|(330.0, 300.0) (340.0, 300.0)",
			string.Join("|", System.Array.ConvertAll(new[] { "Gesture", "Tail", "Delta" }, t => string.Join(" ", line(t)))));
		// The tail line starts in green.
		Assert.Equal(Color.green, GameObject.Find("DisplayItem -1 Tail").GetComponent<LineRenderer>().startColor);
		// Releasing the pointer removes every display line.
		Mouse(340, 300, false);
		Assert.Empty(GameObject.FindObjectsOfType<LineRenderer>());
		// a double tap held half the ping's time: the ping halfway to the size set on the display
		Host.Run(1f);
		GameObject.FindObjectOfType<DisplayTouches>().m_pingEndSize = 40;
		Mouse(300, 300, true); Mouse(300, 300, false); Mouse(300, 300, true); Host.Run(0.5f);
		// m_pingEndSize is 40. Half the ping's time gives a ring of radius 20 around the press.
		foreach (Vector2 p in line("Ping")) Assert.Equal(20f, Vector2.Distance(p, new Vector2(300, 300)), 0);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Double_tap_on_an_object_targets_it_and_reset_recentres()
	{
		Camera cam;
		Input_Camera orbit = Orbit(out cam);
		GameObject box = GameObject.CreatePrimitive(PrimitiveType.Cube);
		box.transform.position = new Vector3(3, 0, 0);
		Input_Testing testing = new GameObject("Testing").AddComponent<Input_Testing>();
		testing.m_targetCamera = orbit;
		testing.m_targetObjects = new[] { orbit.m_targetObject, box };
		testing.gameObject.AddComponent<ResetButton>().inputCamReference = orbit;
		Host.Step();
		Vector3 p = cam.WorldToScreenPoint(box.transform.position);
		// A double tap on the box's screen point selects entry 1 of m_targetObjects and moves the
		// orbit target to the box.
		Mouse(p.x, p.y, true); Mouse(p.x, p.y, false); Mouse(p.x, p.y, true); Mouse(p.x, p.y, false);
		Assert.Equal(1, testing.m_targetIndex);
		Assert.Equal(box.transform.position, orbit.m_targetPosition);
		Host.Run(1f);
		// A double tap on empty screen hits nothing, so the selection stays at the box.
		Mouse(10, 10, true); Mouse(10, 10, false); Mouse(10, 10, true); Mouse(10, 10, false);
		Assert.Equal(1, testing.m_targetIndex);
		orbit.targetYaw = 45;
		orbit.targetPanOffset = Vector3.one;
		// R sets the yaw and the pan offset back to zero in a single frame.
		Input.SetKey(KeyCode.R, true); Host.Step();
		Assert.Equal(0f, orbit.targetYaw);
		Assert.Equal(Vector3.zero, orbit.targetPanOffset);
		// once destroyed, the selector no longer retargets on a double tap
		Object.Destroy(testing); Host.Run(3f);
		p = cam.WorldToScreenPoint(Vector3.zero);
		Mouse(p.x, p.y, true); Mouse(p.x, p.y, false); Mouse(p.x, p.y, true); Mouse(p.x, p.y, false);
		Assert.Equal(box.transform.position, orbit.m_targetPosition);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Releasing_one_of_two_move_buttons_or_keys_walks_along_the_other()
	{
		Camera cam;
		Input_Camera orbit = Orbit(out cam);
		GameObject player = new GameObject("Player");
		player.transform.position = new Vector3(0, 0, -3);
		player.AddComponent<CharacterController>();
		MoveTarget walk = player.AddComponent<MoveTarget>();
		walk.m_inputCamera = orbit;
		Host.Step();
		// With forward and right both held, releasing forward alone must leave the right movement
		// active, so the player moves only in x.
		walk.Button_Forward_OnDown(); walk.Button_Right_OnDown();
		Host.Run(0.5f);
		walk.Button_Forward_OnUp();
		Host.Step();
		Vector3 from = player.transform.position;
		Host.Run(1f);
		Assert.True(player.transform.position.x - from.x > 0.3f);
		Assert.Equal(from.z, player.transform.position.z, 3);
		walk.Button_Right_OnUp(); Host.Step();
		// Keys behave the same way: after D is released, S alone walks back along -z and x stays
		// put.
		Input.SetKey(KeyCode.S, true); Input.SetKey(KeyCode.D, true); Host.Run(0.5f);
		Input.SetKey(KeyCode.D, false); Host.Step();
		from = player.transform.position;
		Host.Run(1f);
		Assert.Equal(from.x, player.transform.position.x, 3);
		Assert.True(from.z - player.transform.position.z > 0.3f);
		Assert.Empty(Host.exceptions);
	}
}
