/*
 * Builds a small scene by hand for each loader, placement, interactable, UI helper, utility and
 * pool behaviour, then runs it with Host and feeds it keys and mouse presses through Input and the
 * shared Mouse helper. Each test asserts what the components changed in transforms, texts,
 * materials and pools. The constructor resets Host and silences Debug before every test, so
 * objects and time start fresh. Static events that survive a reset are cleared inside the tests
 * that use them. Every test ends by asserting that Host collected no exceptions, which catches
 * failures inside updates or callbacks that would otherwise pass unnoticed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SOLRIVEL;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Shared;

// J22 model loaders, J23 item placement, J24 interactables, J28 Utilities and Camera rects, J34 UI helpers.
public class LoaderTests
{
	public LoaderTests() { Host.Reset(); Debug.quiet = true; }

	/// <summary>
	/// Every GameObject already has a Transform, which AddComponent cannot add again, so asking for
	/// Transform returns the existing one and any other type is added new. The optional parent is
	/// set before the component is added.
	/// </summary>
	static T Make<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent);
		return typeof(T) == typeof(Transform) ? go.transform as T : go.AddComponent<T>();
	}

	/// <summary>
	/// Creates a template with empty named children and leaves it inactive, so the template itself
	/// never shows or runs; the floorplan test later checks those children by index as levels.
	/// </summary>
	static GameObject Prefab(string name, params string[] children)
	{
		GameObject go = new GameObject(name);
		foreach (string c in children) new GameObject(c).transform.SetParent(go.transform);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Holds the key for exactly one Host step and releases it on the next, so a component polling
	/// in Update sees a single press; without the release step the key would stay down into the
	/// next Press.
	/// </summary>
	static void Press(KeyCode key)
	{
		Input.SetKey(key, true);
		Host.Step();
		Input.SetKey(key, false);
		Host.Step();
	}

	/// <summary>
	/// Returns the name of the loader's last loaded object only while that object is active, so a
	/// loader that has hidden its model reads as null.
	/// </summary>
	static string Shown(BaseLoader l) { return l.lastLoadedObject != null && l.lastLoadedObject.activeSelf ? l.lastLoadedObject.name : null; }

	[Fact]
	public void Loaders_page_with_arrows_and_buttons_change_floors_and_hand_over()
	{
		// The Step after EndScene runs the loaders' startup, after which the first model and its
		// buttons are asserted.
		Host.BeginScene();
		ScrollRect scroll = Make<ScrollRect>("Scroll");
		Transform content = new GameObject("Content").transform;
		content.SetParent(Make<Transform>("Viewport", scroll.transform));
		Button ext_tab = Make<Button>("ExteriorTab", Make<Transform>("Tabs"));
		Button plan_tab = Make<Button>("FloorplanTab", ext_tab.transform.parent);
		Button template = Make<Button>("Button");
		Make<Text>("Label", template.transform);
		// The template's click calls ButtonLoader.OnClick; the later clicks on content children
		// rely on each model's button copy carrying that call.
		template.onClick.AddListener(template.gameObject.AddComponent<ButtonLoader>().OnClick);
		Text model_text = Make<Text>("Model");

		ExteriorLoader ext = Make<ExteriorLoader>("Exterior");
		ext.objectPrefabs = new[] { Prefab("Coupe"), Prefab("Cabrio"), Prefab("Estate") };
		ext.amountToBuffer = new int[0]; // the default: three pooled copies of each model
		FloorplanLoader plan = Make<FloorplanLoader>("Floorplan");
		plan.objectPrefabs = new[] { Prefab("House", "L0 Cellar", "L1 Ground", "L2 Attic") };
		plan.amountToBuffer = new[] { 1 };
		plan.startActive = false;
		// The house starts hidden until the exterior hands over, with one buffered copy placed at
		// y 1; the MoveLevel heights asserted below are measured from that level-one height.
		plan.startPosition = new Vector3(0f, 1f, 0f);
		plan.arrowParent = new GameObject("Arrows");
		plan.upArrow = Make<Transform>("Up", plan.arrowParent.transform).gameObject;
		plan.downArrow = Make<Transform>("Down", plan.arrowParent.transform).gameObject;
		// Both loaders share one button list, template and model label, so each rebuilds the list
		// when it takes over; the button counts of 3 and 1 show which loader owns it.
		foreach (BaseLoader l in new BaseLoader[] { ext, plan }) {
			l.buttonParent = content;
			l.baseButton = template;
			l.modelText = model_text;
		}
		// Each loader points at the other for the hand-over and holds its own tab as button1 and
		// the other's as button2; after paging, the active loader's tab is non-interactable and
		// the other tab is usable.
		ext.loaderReference = plan; ext.button1 = ext_tab; ext.button2 = plan_tab;
		plan.loaderReference = ext; plan.button1 = plan_tab; plan.button2 = ext_tab;
		Host.EndScene();
		Host.Step();

		// Sorted by name in Awake, the first shown with a button per model.
		Assert.Equal("Cabrio", Shown(ext));
		Assert.Equal("Cabrio", model_text.text);
		// Button labels follow the sorted model order, so content child 1 is Coupe, which the
		// click below relies on.
		Assert.Equal(new[] { "Cabrio", "Coupe", "Estate" }, Array.ConvertAll(content.GetComponentsInChildren<Text>(), t => t.text));
		Assert.False(plan.arrowParent.activeSelf);

		Press(KeyCode.RightArrow);
		Assert.Equal("Coupe", Shown(ext));
		// The copy shown before paging is the loader's first child, and it is hidden rather than
		// destroyed.
		Assert.False(ext.transform.GetChild(0).gameObject.activeSelf);
		Assert.False(ext_tab.interactable);
		Assert.True(plan_tab.interactable);
		Assert.Equal(3, content.childCount);
		// From Coupe, the first Left goes back to Cabrio and the second wraps round to the last
		// model.
		Press(KeyCode.LeftArrow);
		Press(KeyCode.LeftArrow);
		Assert.Equal("Estate", Shown(ext)); // wrapped round from the first

		content.GetChild(1).GetComponent<Button>().onClick.Invoke();
		Assert.Equal("Coupe", Shown(ext));
		// Clicking the second of three buttons also sets the scroll position to two thirds,
		// checked to four places.
		Assert.Equal(1f / 3f * 2f, scroll.verticalNormalizedPosition, 4);

		// Down hands over to the floorplans: the exterior hides, the house shows on level one.
		Press(KeyCode.DownArrow);
		Assert.Null(Shown(ext));
		Assert.Equal("House", Shown(plan));
		Assert.Equal("House", model_text.text);
		Transform house = plan.lastLoadedObject.transform;
		// Level one shows its own level and every level below it, so children 0 and 1 are active
		// and the attic, child 2, is hidden.
		Assert.Equal(new[] { true, true, false }, new[] { house.GetChild(0).gameObject.activeSelf, house.GetChild(1).gameObject.activeSelf, house.GetChild(2).gameObject.activeSelf });
		Assert.True(plan.arrowParent.activeSelf && plan.upArrow.activeSelf && plan.downArrow.activeSelf);
		// The shared list now holds only the floorplan's button, and clicking it reloads the same
		// house without hiding it.
		Assert.Equal(1, content.childCount);
		content.GetChild(0).GetComponent<Button>().onClick.Invoke();
		Assert.Equal("House", Shown(plan));

		// Moving up from level one shows the attic and lowers the house by 3.5, from 1 to -2.5;
		// the up arrow hides because no level is above.
		plan.MoveLevelUp();
		Assert.True(house.GetChild(2).gameObject.activeSelf);
		Assert.Equal(-2.5f, house.position.y, 4);
		Assert.False(plan.upArrow.activeSelf);
		// Two steps down reach level 0: only the cellar stays shown, the house rises to 1 + 3.5 =
		// 4.5, the down arrow hides and the up arrow returns.
		plan.MoveLevelDown();
		plan.MoveLevelDown();
		Assert.Equal(new[] { true, false, false }, new[] { house.GetChild(0).gameObject.activeSelf, house.GetChild(1).gameObject.activeSelf, house.GetChild(2).gameObject.activeSelf });
		Assert.Equal(4.5f, house.position.y, 4);
		Assert.False(plan.downArrow.activeSelf);
		Assert.True(plan.upArrow.activeSelf);

		// Left hands back: the exterior pages one down from where it was.
		Press(KeyCode.LeftArrow);
		Assert.Null(Shown(plan));
		Assert.False(plan.arrowParent.activeSelf);
		Assert.Equal("Cabrio", Shown(ext));
		Assert.Equal(3, content.childCount);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Item_is_carried_on_the_ground_before_the_camera_dropped_saved_and_loaded()
	{
		// Points persistent data at a fresh temporary folder, so the saved position goes to a new
		// PlayerPrefs.txt that is checked at the end.
		Application.persistentDataPath = TempDir();
		GameObject ground = new GameObject("Ground");
		// The ground is a 100 by 1 box centred half a unit down, so its top lies at y 0, and it
		// sits on layer 8, the only layer the placer's collision_layer accepts.
		ground.layer = 8;
		ground.AddComponent<BoxCollider>().size = new Vector3(100f, 1f, 100f);
		ground.transform.position = new Vector3(0f, -0.5f, 0f);
		Camera cam = Make<Camera>("Camera");
		cam.transform.position = new Vector3(0f, 1.6f, 0f);
		GameObject car = new GameObject("Car");
		car.transform.position = new Vector3(0f, 0f, 4f);
		Image button = Make<Image>("PickUp");
		Text label = Make<Text>("Label", button.transform);
		ItemPlacement placer = Make<ItemPlacement>("Placement");
		placer.target_obj = car;
		placer.camera_obj = cam.gameObject;
		placer.collision_layer = 1 << 8;
		placer.button_obj = button.gameObject;
		placer.pickup_image = new Sprite();
		placer.drop_image = new Sprite();
		// The car starts 4 units in front of the camera along +z, resting on the ground.
		Host.Step();

		placer.PickupDropTarget();
		Assert.Equal("Drop Item", label.text); // slip: the text was never shown
		Assert.Same(placer.drop_image, button.sprite);
		// While carried, the car follows the camera: after a 90 degree turn it sits 4 units away
		// along +x on the ground, facing the same way as the camera.
		cam.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		Host.Step();
		Assert.True(Vector3.Distance(new Vector3(4f, 0f, 0f), car.transform.position) < 1e-4f);
		Assert.True(Vector3.Distance(Vector3.right, car.transform.forward) < 1e-4f);

		placer.PickupDropTarget();
		Assert.Equal("PickUp Item", label.text);
		Assert.Same(placer.pickup_image, button.sprite);
		// Once dropped, turning the camera back leaves the car where it was.
		cam.transform.rotation = Quaternion.identity;
		Host.Step();
		Assert.True(Vector3.Distance(new Vector3(4f, 0f, 0f), car.transform.position) < 1e-4f);

		// SavePosition stores the dropped pose, ResetTargetPosition returns the car to its start,
		// and LoadPosition restores both the position and the 90 degree yaw.
		placer.SavePosition();
		placer.ResetTargetPosition();
		Assert.Equal(new Vector3(0f, 0f, 4f), car.transform.position);
		placer.LoadPosition();
		Assert.True(Vector3.Distance(new Vector3(4f, 0f, 0f), car.transform.position) < 1e-4f);
		Assert.Equal(90f, car.transform.eulerAngles.y, 3);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Double_tap_opens_and_closes_an_interactable_and_a_tap_shows_its_tooltip()
	{
		// the click events are static: drop the handlers of earlier tests' objects
		InputHandler4.singleClickEvent = null;
		InputHandler4.doubleClickEvent = null;
		InputHandler4.singleReleaseEvent = null;
		// Any click pause left by an earlier test is lifted so the first tap counts.
		InputHandler4.EnableClicks();
		Camera cam = Make<Camera>("Camera");
		cam.transform.position = new Vector3(0f, 1f, -5f);
		// The handler raycasts from this camera against layer 8 only, the lid's layer, and a press
		// at 960,540 hits the lid straight ahead at (0,1,0).
		Make<InputHandler4>("Input").cameras = new[] { new InputCameraItem(cam, 1 << 8) };
		InteractableObject chest = Make<InteractableObject>("Chest");
		GameObject lid = GameObject.CreatePrimitive(PrimitiveType.Cube);
		lid.layer = 8;
		lid.transform.SetParent(chest.transform);
		lid.transform.position = new Vector3(0f, 1f, 0f);
		// The chest has just one clip; with closeAnimIsOpenReversed set, it closes by playing Open
		// at speed -1, as the final asserts show.
		chest.openAnim = new AnimationClip { name = "Open", length = 1f };
		chest.GetComponent<Animation>().AddClip(chest.openAnim, "Open");
		chest.closeAnimIsOpenReversed = true;
		chest.m_objectName = "Chest";
		chest.m_infoMessage = Make<Text>("Tooltip");
		chest.m_panel = Make<TogglePanel>("Info");
		Host.Step();
		Animation anim = chest.GetComponent<Animation>();

		// The double tap cancels the tooltip its first tap started.
		Mouse(960f, 540f, true); Mouse(960f, 540f, false);
		Mouse(960f, 540f, true); Mouse(960f, 540f, false);
		// The double tap plays Open forwards and switches clicks off; 2.5 seconds later clicks are
		// back on and the tooltip is still empty.
		Assert.True(anim.IsPlaying("Open"));
		Assert.Equal(1f, anim["Open"].speed);
		Assert.False(InputHandler4.canClick);
		Host.Run(2.5f);
		Assert.Equal("", chest.m_infoMessage.text);
		Assert.True(InputHandler4.canClick);

		// A single tap writes the close hint, built from m_objectName, after 2.1 seconds and opens
		// the info panel.
		Mouse(960f, 540f, true); Mouse(960f, 540f, false);
		Host.Run(2.1f);
		Assert.Equal("Double tap to Close the Chest.", chest.m_infoMessage.text);
		Assert.True(chest.m_panel.m_panelState);

		Mouse(960f, 540f, true); Mouse(960f, 540f, false);
		Mouse(960f, 540f, true); Mouse(960f, 540f, false);
		Assert.True(anim.IsPlaying("Open"));
		Assert.Equal(-1f, anim["Open"].speed);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Tap_through_CameraHit_toggles_an_item_and_balls_are_tossed_in_turn()
	{
		// OnTap is static, so handlers from earlier tests are dropped first; m_emulateMouse lets
		// the mouse presses count as taps.
		Input_Touch.OnTap = null;
		new GameObject("Input").AddComponent<Input_Touch>().m_emulateMouse = true;
		GameObject door = GameObject.CreatePrimitive(PrimitiveType.Cube);
		door.layer = 8;
		InteractiveItem item = door.AddComponent<InteractiveItem>();
		item.m_OffPosition = new Vector3(0f, 1f, 0f);
		item.m_OnPosition = new Vector3(2f, 1f, 0f);
		item.m_OnRotation = Quaternion.Euler(0f, 90f, 0f);
		GameObject ball = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		ball.AddComponent<Rigidbody>().useGravity = false;
		// The ball is registered with Resources as Ball, and its gravity is off so tossed balls
		// fly straight and their z can be asserted.
		Resources.Register("Ball", ball);
		CameraHit hitter = Make<Camera>("Camera").gameObject.AddComponent<CameraHit>();
		hitter.transform.position = new Vector3(0f, 1f, -5f);
		hitter.m_layerMaskView = hitter.m_layerMaskTap = 1 << 8;
		hitter.m_ballPrefab = ball;
		hitter.m_maxBalls = 2;
		Host.Step();
		Assert.Equal(new Vector3(0f, 1f, 0f), door.transform.position);
		Assert.False(hitter.m_hitNormal2.activeSelf);
		// The view ray from z -5 hits the cube's near face at z -0.5, and the hit marker sits
		// 0.125 in front of it at -0.625; the tap marker m_hitNormal2 stays hidden until a tap.
		Assert.True(Vector3.Distance(new Vector3(0f, 1f, -0.625f), hitter.m_hitNormal.transform.position) < 1e-3f);

		Mouse(960f, 540f, true);
		Mouse(960f, 540f, false);
		Assert.True(hitter.m_hitNormal2.activeSelf);
		// The door moves from off to on in about a second: partway at 0.5 seconds, and exactly at
		// the on position and 90 degree yaw by 1.1.
		Host.Run(0.5f);
		Assert.InRange(door.transform.position.x, 0.5f, 1.5f);
		Host.Run(0.6f);
		Assert.Equal(new Vector3(2f, 1f, 0f), door.transform.position);
		Assert.Equal(90f, door.transform.eulerAngles.y, 3);
		Assert.True(item.m_currentState);

		// Toggled again halfway back, it turns round from where it is.
		item.ToggleState();
		Host.Run(0.5f);
		// The second toggle, made half a second into the return, turns the door round from where
		// it is, and it reaches the on position again within 1.1 seconds.
		item.ToggleState();
		Host.Run(1.1f);
		Assert.Equal(new Vector3(2f, 1f, 0f), door.transform.position);

		// With m_maxBalls at 2, the third toss reuses a ball instead of making a third; the names
		// carry their index and m_ballIndex ends at 1.
		hitter.TossBall();
		hitter.TossBall();
		hitter.TossBall();
		Assert.Equal(new[] { "Ball 0", "Ball 1" }, hitter.m_balls.ConvertAll(b => b.name));
		Assert.Equal(1, hitter.m_ballIndex);
		Host.Run(0.5f);
		Assert.Equal(-4.5f, hitter.m_balls[1].transform.position.z, 1);
		Assert.Equal(-4f, hitter.m_balls[0].transform.position.z, 1);

		// A destroyed one leaves a tap to the new one alone: the item toggles once.
		UnityEngine.Object.Destroy(hitter.gameObject);
		CameraHit next = Make<Camera>("Camera").gameObject.AddComponent<CameraHit>();
		next.transform.position = new Vector3(0f, 1f, -5f);
		next.m_layerMaskView = next.m_layerMaskTap = 1 << 8;
		Host.Step();
		// The tap is aimed at the door through the new camera. If the destroyed CameraHit still
		// reacted, the door would toggle twice and stay at its on position.
		Vector3 at = next.GetComponent<Camera>().WorldToScreenPoint(door.transform.position);
		Mouse(at.x, at.y, true);
		Mouse(at.x, at.y, false);
		Host.Run(1.1f);
		Assert.Equal(new Vector3(0f, 1f, 0f), door.transform.position);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Ui_helpers_show_their_effect()
	{
		Camera cam = Make<Camera>("Camera");
		cam.transform.position = new Vector3(960f, 540f, -1000f);
		UIDepthSort sorter = Make<UIDepthSort>("Canvas");
		sorter.m_camera = cam;
		// With m_reorderHierarchy set, the children are reordered by depth from the camera,
		// farthest first: Far at z 500, Mid at 100, Near at -200.
		sorter.m_reorderHierarchy = true;
		sorter.m_disabledCanvas = Make<Canvas>("Hidden");
		foreach (string n in new[] { "Near", "Far", "Mid" })
			Make<RectTransform>(n, sorter.transform).localPosition = new Vector3(960f, 540f, n == "Near" ? -200f : n == "Far" ? 500f : 100f);

		Slider slider = Make<Slider>("Slider");
		slider.value = 0.5f;
		// The reset button sits under the slider and brings back the value the slider had at
		// start, 0.5.
		SliderResetButton reset = Make<SliderResetButton>("Reset", slider.transform);
		SliderTextMatch match = Make<Text>("Value", slider.transform).gameObject.AddComponent<SliderTextMatch>();
		match.m_enableSteps = true;
		// Values snap to steps of 0.25 and the label adds the suffix: 0.9 is 3.6 steps, rounded to
		// 4, which gives 1 and the label "1 m".
		match.m_valueSteps = 0.25f;
		match.m_suffix = " m";
		slider.onValueChanged.AddListener(match.UpdateValue);

		Camera ortho = Make<Camera>("Ortho");
		ortho.orthographic = true;
		ortho.transform.position = new Vector3(0f, 0f, -10f);
		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(8.8889f / 2f, 2.5f, 0f);
		// The asserted anchored position 480,270 matches the target's 4.4444 and 2.5 world units
		// at 108 pixels per unit, the same scale the Rect conversions imply; moving the target to
		// the origin brings the tag back to 0,0.
		UIFollowObject follow = Make<UIFollowObject>("Tag", Make<Canvas>("Hud").transform);
		follow.gameObject.AddComponent<RectTransform>();
		follow.m_camera = ortho;
		follow.m_targetObject = target;

		// SortChildren orders the children by name.
		SortHierarchy sort = Make<SortHierarchy>("Parts");
		foreach (string n in new[] { "Wheel", "Body", "Axle" }) Make<Transform>(n, sort.transform);

		GameObject lamp = new GameObject("Lamp");
		lamp.AddComponent<Light>();
		lamp.transform.SetParent(new GameObject("Stand").transform);
		// The stand is turned 90 degrees and the lamp 40 degrees in world space, so the lamp's
		// local yaw is -50; the rotation Y slider reads the world angle, 40.
		lamp.transform.parent.rotation = Quaternion.Euler(0f, 90f, 0f);
		lamp.transform.rotation = Quaternion.Euler(0f, 40f, 0f);
		TransformController tc = Make<TransformController>("Controller");
		tc.m_targetObject = lamp;
		tc.m_targetObjectName = Make<Text>("Name");
		Slider[] sliders = new Slider[12];
		for (int i = 0; i < sliders.Length; i++) sliders[i] = Make<Slider>("S" + i);
		tc.m_positionX = sliders[0]; tc.m_positionY = sliders[1]; tc.m_positionZ = sliders[2];
		tc.m_rotationX = sliders[3]; tc.m_rotationY = sliders[4]; tc.m_rotationZ = sliders[5];
		tc.m_scaleX = sliders[6]; tc.m_scaleY = sliders[7]; tc.m_scaleZ = sliders[8];
		tc.m_intensity = sliders[9]; tc.m_spotAngle = sliders[10]; tc.m_lightRange = sliders[11];
		// A Slider's default maximum is 1, which would clamp 40 degrees or an intensity of 4, so
		// every maximum is raised to 360.
		foreach (Slider sl in sliders) sl.maxValue = 360f;
		Host.Step();

		// Nearest last, drawn on top.
		Assert.Equal(new[] { "Far", "Mid", "Near" }, new[] { sorter.transform.GetChild(0).name, sorter.transform.GetChild(1).name, sorter.transform.GetChild(2).name });

		Assert.Equal("0.5 m", match.m_labelText.text);
		slider.value = 0.9f;
		Assert.Equal(1f, slider.value);
		Assert.Equal("1 m", match.m_labelText.text);
		reset.OnResetButtonClick();
		Assert.Equal(0.5f, slider.value);
		Assert.Equal("0.5 m", match.m_labelText.text);

		Assert.True(Vector2.Distance(new Vector2(480f, 270f), ((RectTransform)follow.transform).anchoredPosition) < 0.1f);
		target.transform.position = Vector3.zero;
		Host.Step();
		Assert.True(((RectTransform)follow.transform).anchoredPosition.magnitude < 0.1f);

		sort.SortChildren();
		Assert.Equal(new[] { "Axle", "Body", "Wheel" }, new[] { sort.transform.GetChild(0).name, sort.transform.GetChild(1).name, sort.transform.GetChild(2).name });

		Assert.Equal("Lamp", tc.m_targetObjectName.text);
		Assert.Equal(40f, tc.m_rotationY.value, 3);
		tc.PositionX(3f);
		// With the scale lock on, ScaleY sets all three axes to 2.
		tc.SetScaleLock(true);
		tc.ScaleY(2f);
		tc.SetIntensity(4f);
		tc.RotationX(30f); // slip: wrote the world angles as local ones
		Assert.Equal(3f, lamp.transform.position.x, 3);
		Assert.Equal(new Vector3(2f, 2f, 2f), lamp.transform.localScale);
		Assert.Equal(4f, lamp.GetComponent<Light>().intensity);
		Assert.Equal(30f, lamp.transform.eulerAngles.x, 3);
		Assert.Equal(40f, lamp.transform.eulerAngles.y, 3);
		// The resets put the lamp at the origin with unit scale, zero pitch and intensity 1.
		tc.ResetTransforms();
		tc.ResetLight();
		Assert.Equal(0f, lamp.transform.position.magnitude, 3);
		Assert.Equal(Vector3.one, lamp.transform.localScale);
		Assert.Equal(0f, lamp.transform.eulerAngles.x, 3);
		Assert.Equal(1f, lamp.GetComponent<Light>().intensity);
		// A new target brings its own light.
		GameObject spot = new GameObject("Spot");
		spot.AddComponent<Light>().intensity = 2f;
		// SetTargetObject loads the new light's intensity into the slider, and later writes go to
		// the new light only, leaving the lamp at 1.
		tc.SetTargetObject(spot);
		Assert.Equal(2f, tc.m_intensity.value);
		tc.SetIntensity(5f);
		Assert.Equal(5f, spot.GetComponent<Light>().intensity);
		Assert.Equal(1f, lamp.GetComponent<Light>().intensity);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Utilities_helpers_and_camera_rect_conversions()
	{
		Camera cam = Make<Camera>("Camera");
		cam.orthographic = true;
		cam.transform.position = new Vector3(0f, 0f, -10f);
		// The asserted values imply 108 pixels per world unit about 960,540: x -2 maps to 960 -
		// 216 = 744, and the width of 4 maps to 432. The y of 1 is taken as the top edge, so the
		// rect spans y -1 to 1, which is 432 to 648 on screen; ToWorld maps it back.
		Rect screen = new Rect(-2f, 1f, 4f, 2f).ToScreen(cam);
		Assert.Equal(744f, screen.xMin, 2);
		Assert.Equal(1176f, screen.xMax, 2);
		Assert.Equal(432f, screen.yMin, 2);
		Assert.Equal(648f, screen.yMax, 2);
		Rect world = screen.ToWorld(cam);
		Assert.Equal(-2f, world.xMin, 3);
		Assert.Equal(-1f, world.yMin, 3);
		Assert.Equal(4f, world.width, 3);
		Assert.Equal(2f, world.height, 3);

		// A comma goes after every three digits counted from the right, up to int.MaxValue.
		Assert.Equal("999", Utilities.AddComasToNumber(999));
		Assert.Equal("1,234", Utilities.AddComasToNumber(1234));
		Assert.Equal("123,456", Utilities.AddComasToNumber(123456));
		Assert.Equal("1,000,000", Utilities.AddComasToNumber(1000000));
		Assert.Equal("12,345,678", Utilities.AddComasToNumber(12345678)); // slip: "1,234,5678"
		Assert.Equal("2,147,483,647", Utilities.AddComasToNumber(int.MaxValue));
		// CompareLists ignores order, so lists with the same elements in any order are equal.
		Assert.True(Utilities.CompareLists(new List<int> { 1, 2, 3 }, new List<int> { 3, 1, 2 }));
		Assert.False(Utilities.CompareLists(new List<int> { 1, 2 }, new List<int> { 1, 3 }));

		GameObject panel = GameObject.CreatePrimitive(PrimitiveType.Quad);
		panel.layer = 8;
		Assert.True(Utilities.IsInLayerMask(panel, 1 << 8));
		Assert.False(Utilities.IsInLayerMask(panel, 1 << 9));
		// SetTransparency writes the alpha of the renderer's material colour.
		Utilities.SetTransparency(panel, 0.25f);
		Assert.Equal(0.25f, panel.GetComponent<Renderer>().material.color.a);
		panel.GetComponent<Renderer>().material.shader = Shader.Find("Custom/DiffuseMix");
		// The _Mix checks, about 0.5 after 0.25 seconds and 1 after 0.6 seconds, fit a rise toward
		// 1 at 2 per second; the mix adds no Utilities component to the panel.
		Utilities.SetShaderMix(panel, 1f, 2f);
		Host.Run(0.25f);
		Assert.InRange(panel.GetComponent<Renderer>().material.GetFloat("_Mix"), 0.4f, 0.6f);
		Host.Run(0.35f);
		Assert.Equal(1f, panel.GetComponent<Renderer>().material.GetFloat("_Mix"));
		Assert.Null(panel.GetComponent<Utilities>());

		// The fade starts from the 0.25 alpha set above, and a linear fade 0.3 seconds into 0.5
		// gives 0.25 × 0.4 = 0.1, inside the asserted range. At the end the panel is deactivated
		// and the Utilities object is gone.
		Make<Utilities>("Utilities").FadeDeactivate(panel, 0.5f);
		Host.Run(0.3f);
		Assert.True(panel.activeSelf);
		Assert.InRange(panel.GetComponent<Renderer>().material.color.a, 0.001f, 0.2f);
		Host.Run(0.3f);
		Assert.False(panel.activeSelf);
		Assert.Null(UnityEngine.Object.FindObjectOfType<Utilities>());
		// With a delay, the object stays until its fade ends.
		panel.SetActive(true);
		Make<Utilities>("Utilities").FadeDeactivate(panel, 0.5f, 0.5f);
		// With a 0.5 second delay before a 0.5 second fade, the panel is still active at 0.7
		// seconds and deactivated by 1.1.
		Host.Run(0.7f);
		Assert.True(panel.activeSelf);
		Host.Run(0.4f);
		Assert.False(panel.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Pool_refills_an_emptied_list_and_falls_back_to_a_loose_copy()
	{
		ObjectPool pool = Make<ObjectPool>("Pool");
		pool.objectPrefabs = new[] { Prefab("Ball"), Prefab("Cone") };
		// Only the first type has a buffer entry, one copy; Cone falls to defaultBufferAmount 0,
		// so it starts with no pooled copies and GetPoolSize counts 1.
		pool.amountToBuffer = new[] { 1 };
		pool.defaultBufferAmount = 0;
		pool.CustomStart();
		Assert.Equal(1, pool.GetPoolSize());

		// Taking the only Ball copy still leaves one entry in its list, and asking again by index
		// returns a different object from the one handed out.
		GameObject ball = pool.GetObjectForType("Ball", true);
		Assert.Equal(pool.transform, ball.transform.parent);
		Assert.Single(pool.pooledObjects[0].objects);
		Assert.NotSame(ball, pool.GetObjectForType(0));
		Assert.Single(pool.pooledObjects[0].objects);

		// With nothing pooled for Cone, a request by index returns null, and so does a name that
		// matches no prefab.
		Assert.Null(pool.GetObjectForType(1));
		Assert.False(pool.GetAliveStatus("Cone"));
		Assert.Null(pool.GetObjectForType("Cube", true));
		// Passing false for an empty list gives an unparented copy and leaves the list empty;
		// passing true makes a copy named exactly Cone and keeps it in the list.
		GameObject loose = pool.GetObjectForType("Cone", false);
		Assert.Null(loose.transform.parent);
		Assert.Empty(pool.pooledObjects[1].objects);
		GameObject pooled = pool.GetObjectForType("Cone", true);
		Assert.Equal("Cone", pooled.name);
		Assert.Single(pool.pooledObjects[1].objects);
		Assert.Empty(Host.exceptions);
	}
}
