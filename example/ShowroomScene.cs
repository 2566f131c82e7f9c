// The showroom scene as the Unity scene holds it, built in code with the project's classes: two cameras,
// the top bar, the menu states and their panels, the car with its parts and hotspots, the interior/exterior
// camera. Boxes with materials named after their colour stand in for the art. The levels the scene swatches
// load hold their environment and the car camera; the rest of the showroom outlives them (DontDestroyOnLoad).
using System.Collections.Generic;
using UnityEngine;

public static class ShowroomScene
{
	public const int MenuLayer = 5, HotspotLayer = 8;
	static Dictionary<string, Material> s_materials;
	static Transform s_ui;
	static readonly string[] s_levels = { "Studio", "Outdoor" }, s_floors = { "White Floor", "Green Grass" };
	static readonly Dictionary<string, Color> s_colours = new Dictionary<string, Color> {
		{ "White", Color.white }, { "Black", Color.black }, { "Red", Color.red }, { "Blue", Color.blue }, { "Green", Color.green }, { "Yellow", Color.yellow } };

	public static void Build()
	{
		s_materials = new Dictionary<string, Material>();
		s_ui = new GameObject("UI").transform;
		LayerMask.SetLayerName(HotspotLayer, "Hotspots");
		for (int i = 0; i < s_levels.Length; i++) {
			string level = s_levels[i], floor = s_floors[i];
			Host.RegisterLevel(level, () => Environment(level, floor));
		}

		// Cameras: the menu is seen by an orthographic camera, the car by the main camera (each level brings its own).
		Camera menuCam = new GameObject("MenuCamera").AddComponent<Camera>();
		menuCam.orthographic = true;
		menuCam.orthographicSize = 1f;
		menuCam.transform.position = new Vector3(0f, 0f, -10f);
		menuCam.depth = 1f;
		InputHandler4 input = new GameObject("InputHandler").AddComponent<InputHandler4>();
		input.cameras = new InputCameraItem[] {
			new InputCameraItem(menuCam, 1 << MenuLayer), new InputCameraItem(null, 1 << HotspotLayer) };

		// Top bar: the tabs (GlobalRef) and the arrow under the open one.
		Transform bar = new GameObject("TopBar").transform;
		bar.position = new Vector3(0f, 0.85f, 0f);
		GlobalRef refs = new GameObject("GlobalRef").AddComponent<GlobalRef>();
		refs.paintMenuBtn = Tab("PaintTab", bar, 0);
		refs.wheelMenuBtn = Tab("WheelsTab", bar, 1);
		refs.bodyUpgradesMenuBtn = Tab("BodyUpgradesTab", bar, 2);
		refs.interiorStylesMenuBtn = Tab("InteriorTab", bar, 3);
		refs.scenesMenuBtn = Tab("ScenesTab", bar, 4);
		refs.buyMenuBtn = Tab("BuyTab", bar, 5);
		refs.infoMenuBtn = Tab("InfoTab", bar, 6);
		refs.menuSelectionArrow = Box("MenuSelectionArrow", bar, new Vector3(0f, -0.12f, 0f), new Vector3(0.05f, 0.05f, 0.05f), "Yellow", -1);

		// The car: body, hood, interior, wheel sets, and the seven parts with stock and upgraded objects.
		CarManager car = new GameObject("Car").AddComponent<CarManager>();
		Transform carT = car.transform;
		carT.position = new Vector3(100f, 0f, 0f);
		car.bodyRenderers.Add(Box("Body", carT, new Vector3(0f, 0.6f, 0f), new Vector3(4f, 0.8f, 1.8f), "Yellow", -1).GetComponent<Renderer>());
		car.seatRenderers.Add(Box("Seats", carT, new Vector3(-0.3f, 0.9f, 0f), new Vector3(1f, 0.4f, 1.4f), "Black Leather", -1).GetComponent<Renderer>());
		car.leftDoor = Box("LeftDoor", carT, new Vector3(0.2f, 0.6f, -0.92f), new Vector3(1.1f, 0.6f, 0.05f), "Yellow", -1);
		car.bodyRenderers.Add(car.leftDoor.GetComponent<Renderer>());
		Clips(car.leftDoor, "Left Door Open", 1.2f, "Left Door Close", 1f);
		car.dashRenderers.Add(Box("Dash", carT, new Vector3(0.5f, 1f, 0f), new Vector3(0.2f, 0.2f, 1.6f), "Black Plastic", -1).GetComponent<Renderer>());
		string[] wheelSets = { "Sport", "Classic", "Chrome" };
		List<GameObject> wheelObjs = new List<GameObject>();
		foreach (string set in wheelSets) {
			GameObject wheels = new GameObject("WheelSet_" + set);
			wheels.transform.SetParent(carT, false);
			for (int i = 0; i < 4; i++)
				Box("Wheel_" + set + i, wheels.transform, new Vector3(i < 2 ? 1.3f : -1.3f, 0.35f, i % 2 == 0 ? -0.9f : 0.9f), new Vector3(0.7f, 0.7f, 0.25f), set + " Rim", -1);
			wheels.SetActive(wheelObjs.Count == 0);
			wheelObjs.Add(wheels);
		}
		GameObject menu = new GameObject("MenuSystem");
		MenuSystem system = menu.AddComponent<MenuSystem>();
		System.Type[] partStates = { typeof(BodyUpgrades_FrontSplitter_MenuState), typeof(BodyUpgrades_Hood_MenuState), typeof(BodyUpgrades_Spoiler_MenuState),
			typeof(BodyUpgrades_FuelLid_MenuState), typeof(BodyUpgrades_RearBumper_MenuState), typeof(BodyUpgrades_SideSkirt_MenuState), typeof(BodyUpgrades_SunRoof_MenuState) };
		List<Menu_State> partMenus = new List<Menu_State>();
		Vector3[] spots = { new Vector3(2.1f, 0.25f, 0f), new Vector3(1.4f, 1f, 0f), new Vector3(-1.9f, 1.2f, 0f), new Vector3(-1.2f, 0.7f, -0.9f),
			new Vector3(-2.1f, 0.25f, 0f), new Vector3(0f, 0.2f, -0.9f), new Vector3(-0.3f, 1.3f, 0f) };
		List<GameObject> hotspots = new List<GameObject>();
		for (int i = 0; i < 7; i++) {
			UpgradeableParts part = (UpgradeableParts)i;
			BodyUpgrades upgrades = new GameObject(Title(part)).AddComponent<BodyUpgrades>();
			upgrades.transform.SetParent(carT, false);
			upgrades.part = part;
			string colour = part == UpgradeableParts.hood ? "Black Stripe" : part == UpgradeableParts.sunRoof ? "Glass" : "Yellow";
			upgrades.stockObj = Box(Title(part) + "_Stock", upgrades.transform, spots[i], new Vector3(0.4f, 0.2f, 1.6f), colour, -1);
			upgrades.upgradedObj = Box(Title(part) + "_Upgraded", upgrades.transform, spots[i], new Vector3(0.5f, 0.3f, 1.7f), colour, -1);
			upgrades.upgradedObj.SetActive(false);
			List<Renderer> painted = part == UpgradeableParts.hood ? car.hoodRenderers : part == UpgradeableParts.sunRoof ? null : car.bodyRenderers;
			if (painted != null) {
				painted.Add(upgrades.stockObj.GetComponent<Renderer>());
				painted.Add(upgrades.upgradedObj.GetComponent<Renderer>());
			}
			GameObject spot = Box("Hotspot_" + Title(part), carT, new Vector3(spots[i].x, spots[i].y, -1.3f), Vector3.one * 0.25f, "White", HotspotLayer);
			spot.AddComponent<HotSpotButton>().part = part;
			Gui(spot);
			spot.SetActive(false);
			hotspots.Add(spot);

			// The part's state: a panel with its Base and Upgrade buttons (fields set as the Inspector does).
			GameObject panel = Panel(Title(part) + "Panel", 0.5f);
			Menu_State state = State(menu, partStates[i], panel);
			state.GetType().GetField("baseButton").SetValue(state, Swatch(Title(part) + "_Base", panel, 0, 0, "Silver", null));
			state.GetType().GetField("upgradeButton").SetValue(state, Swatch(Title(part) + "_Upgrade", panel, 1, 0, "Gold", null));
			partMenus.Add(state);
		}
		// The hotspots stay up in every body upgrade state, to pick another part.
		BodyUpgrades_MenuState body = State<BodyUpgrades_MenuState>(menu, Panel("BodyUpgradesPanel", 0.5f));
		foreach (Menu_State state in partMenus) state.button_list.AddRange(hotspots);
		body.button_list.AddRange(hotspots);
		GameObject probes = new GameObject("ReflectionProbeManager");
		probes.AddComponent<ReflectionProbeManager>();
		probes.AddComponent<ReflectionProbe>();

		// CameraManager's targets and poses (distance, yaw, pitch) and the two view buttons.
		CameraManager cameras = new GameObject("CameraManager").AddComponent<CameraManager>();
		cameras.exteriorTarget = Target("ExteriorTarget", carT, new Vector3(0f, 0.6f, 0f));
		cameras.interiorDriverTarget = Target("DriverTarget", carT, new Vector3(0f, 1.1f, -0.4f));
		cameras.interiorPassengerTarget = Target("PassengerTarget", carT, new Vector3(0f, 1.1f, 0.4f));
		cameras.driverInteriorDistYawPitch = new Vector3(0.3f, 90f, 5f);
		cameras.enteringCarDistYawPitch = new Vector3(5f, -30f, 15f);
		GameObject inside = ViewButton("InteriorButton", 0.8f, InteriorExteriorButton.CameraModes.interior);
		GameObject outside = ViewButton("ExteriorButton", 1.2f, InteriorExteriorButton.CameraModes.exterior);
		outside.GetComponent<InteriorExteriorButton>().ToggleButton(true);

		// The menu states on the MenuSystem object, each with its panel of swatches; the idle state hides the
		// backdrop that stands behind any open menu.
		Empty_MenuState empty = State<Empty_MenuState>(menu, Panel("MenuBackground", 0.6f));

		GameObject paintPanel = Panel("PaintPanel", 0.5f);
		Paint_MenuState paint = State<Paint_MenuState>(menu, paintPanel);
		paint.paintMenuParent = paintPanel;
		string[] paints = { "White", "Black", "Silver", "Red", "Blue", "Green", "Orange", "Purple", "Yellow" };
		for (int i = 0; i < paints.Length; i++)
			paint.paintButtons.Add(Swatch("Paint_" + paints[i], paintPanel, i, 0, paints[i], paint.paintMaterials));
		string[] stripes = { "No", "Black", "White", "Red" };
		for (int i = 0; i < stripes.Length; i++)
			paint.stripePaintButtons.Add(Swatch("Stripe_" + stripes[i], paintPanel, i, 1, i == 0 ? null : stripes[i] + " Stripe", paint.stripePaintMaterials));

		GameObject wheelPanel = Panel("WheelsPanel", 0.5f);
		Wheels_MenuState wheelState = State<Wheels_MenuState>(menu, wheelPanel);
		for (int i = 0; i < wheelSets.Length; i++)
			wheelState.wheelButtons.Add(Swatch("Wheels_" + wheelSets[i], wheelPanel, i, 0, wheelSets[i] + " Rim", null));
		wheelState.wheelObjs = wheelObjs;

		GameObject interiorPanel = Panel("InteriorPanel", 0.5f);
		InteriorStyles_MenuState interior = State<InteriorStyles_MenuState>(menu, interiorPanel);
		interior.interiorStylesMenuParent = interiorPanel;
		string[] seats = { "Black", "Tan", "Red" }, dashes = { "Black", "Carbon", "Walnut" };
		for (int i = 0; i < 3; i++) {
			interior.seatColorButtons.Add(Swatch("Seat_" + seats[i], interiorPanel, i, 0, seats[i] + " Leather", interior.seatColorMaterials));
			interior.dashColorButtons.Add(Swatch("Dash_" + dashes[i], interiorPanel, i, 1, dashes[i] + " Plastic", interior.dashColorMaterials));
		}

		// The scene swatches, and the overlay that covers the screen while a level loads (it fades in when enabled).
		GameObject scenesPanel = Panel("ScenesPanel", 0.5f);
		Scenes_MenuState scenes = State<Scenes_MenuState>(menu, scenesPanel);
		scenes.interiorBtn = inside;
		scenes.exteriorBtn = outside;
		for (int i = 0; i < s_levels.Length; i++)
			scenes.sceneButtons.Add(Swatch("Scene_" + s_levels[i], scenesPanel, i, 0, s_floors[i], null));
		scenes.sceneNames.AddRange(s_levels);
		GameObject overlay = Box("ScreenOverlay", menuCam.transform, new Vector3(0f, 0f, 1f), new Vector3(4f, 2.2f, 0.01f), "Black Overlay", -1);
		overlay.GetComponent<Renderer>().sharedMaterial.color = new Color(0f, 0f, 0f, 0f);
		GUI_Object fade = overlay.AddComponent<GUI_Object>();
		overlay.SendMessage("Reset");
		fade.transition_in.color.enabled = fade.transition_out.color.enabled = true;
		fade.transition_in.color.color = Color.black;
		fade.transition_out.color.color = new Color(0f, 0f, 0f, 0f);
		fade.AutoDisable = fade.enabled = false;
		scenes.screenOverlayObjs.Add(overlay);

		// The swatches of the car's starting materials and wheels show as picked.
		foreach (GameObject picked in new[] { paint.paintButtons[8], paint.stripePaintButtons[1], wheelState.wheelButtons[0], interior.seatColorButtons[0], interior.dashColorButtons[0], scenes.sceneButtons[0] })
			picked.GetComponent<ButtonScale>().toggledOnStart = true;

		State<Info_MenuState>(menu, Panel("InfoPanel", 0.2f));
		State<Buy_MenuState>(menu, Panel("BuyPanel", 0.2f));
		system.start_state = empty;

		// The scene's objects outlive level loads; the first level's environment comes with them.
		foreach (GameObject root in Object.FindObjectsOfType<GameObject>())
			if (root.transform.parent == null) root.AddComponent<DontDestroyOnLoad>();
		Environment(s_levels[0], s_floors[0]);
	}

	// A level's own objects: its floor, its reflection probe and the car camera, an orbit camera outside the car
	// (AutoConnectTBDragOrbitTarget hooks it up on Awake) with its placeholder clips.
	static void Environment(string level, string floor)
	{
		Box(level + "_Floor", null, new Vector3(100f, -0.05f, 0f), new Vector3(20f, 0.1f, 20f), floor, -1);
		new GameObject(level + "_Probe").AddComponent<ReflectionProbe>();
		Camera carCam = new GameObject("CarCamera").AddComponent<Camera>();
		carCam.tag = "MainCamera";
		TBDragOrbit orbit = carCam.gameObject.AddComponent<TBDragOrbit>();
		orbit.distance = orbit.maxDistance = 8f;
		orbit.pitch = orbit.minPitch = 10f;
		orbit.minDistance = 3f;
		carCam.gameObject.AddComponent<AutoConnectTBDragOrbitTarget>();
		Clips(carCam.gameObject, "Camera Enter Car", 3f, "Camera Exit Car", 2f);
	}

	static Transform Target(string name, Transform parent, Vector3 localPosition)
	{
		Transform target = new GameObject(name).transform;
		target.SetParent(parent, false);
		target.localPosition = localPosition;
		return target;
	}

	static GameObject ViewButton(string name, float x, InteriorExteriorButton.CameraModes mode)
	{
		GameObject button = Box(name, s_ui, new Vector3(x, -0.85f, 0f), new Vector3(0.35f, 0.15f, 0.1f), "Black", MenuLayer);
		button.AddComponent<InteriorExteriorButton>().cameraMode = mode;
		return button;
	}

	// An Animation holding two blank clips of the given lengths (the scene's door and camera clips).
	static void Clips(GameObject obj, string first, float first_length, string second, float second_length)
	{
		Animation anim = obj.AddComponent<Animation>();
		anim.AddClip(new AnimationClip { name = first, length = first_length }, first);
		anim.AddClip(new AnimationClip { name = second, length = second_length }, second);
	}

	static T State<T>(GameObject menu, GameObject panel) where T : Menu_State
	{
		return (T)State(menu, typeof(T), panel);
	}

	// A state as the scene holds it: disabled until MenuSystem enters it, listed in menu_states.
	static Menu_State State(GameObject menu, System.Type type, GameObject panel)
	{
		Menu_State state = (Menu_State)menu.AddComponent(type);
		state.enabled = false;
		state.button_list.Add(panel);
		menu.GetComponent<MenuSystem>().menu_states.Add(state);
		return state;
	}

	static string Title(UpgradeableParts part)
	{
		return char.ToUpper(part.ToString()[0]) + part.ToString().Substring(1);
	}

	static GameObject Tab(string name, Transform bar, int index)
	{
		return Box(name, bar, new Vector3(-1.2f + 0.4f * index, 0f, 0f), new Vector3(0.35f, 0.15f, 0.1f), "Black", MenuLayer);
	}

	// A hidden menu panel (GUI_Object) below the top bar, under the UI root; its swatches are its children.
	static GameObject Panel(string name, float y)
	{
		GameObject panel = new GameObject(name);
		panel.transform.SetParent(s_ui);
		panel.layer = MenuLayer;
		panel.transform.position = new Vector3(0f, y, 0f);
		Gui(panel);
		panel.SetActive(false);
		return panel;
	}

	// The GUI_Object as the editor adds it (Reset binds its transitions): it scales in, and out before it hides.
	static void Gui(GameObject obj)
	{
		GUI_Object gui = obj.AddComponent<GUI_Object>();
		obj.SendMessage("Reset");
		gui.transition_in.scale.enabled = gui.transition_out.scale.enabled = true;
		gui.transition_in.scale.vector = obj.transform.localScale;
		gui.transition_out.scale.vector = obj.transform.localScale * 0.01f;
		gui.transition_in.scale.time = gui.transition_out.scale.time = 0.3f;
	}

	static GameObject Swatch(string name, GameObject panel, int column, int row, string material, List<Material> materials)
	{
		if (materials != null) materials.Add(Mat(material));
		GameObject swatch = Box(name, panel.transform, new Vector3(-1.2f + 0.3f * column, -0.25f * row, 0f), new Vector3(0.2f, 0.2f, 0.1f), material ?? "Silver", MenuLayer);
		swatch.AddComponent<ButtonScale>();
		return swatch;
	}

	static GameObject Box(string name, Transform parent, Vector3 localPosition, Vector3 scale, string material, int layer)
	{
		GameObject box = GameObject.CreatePrimitive(PrimitiveType.Cube);
		box.name = name;
		box.transform.SetParent(parent, false);
		box.transform.localPosition = localPosition;
		box.transform.localScale = scale;
		box.GetComponent<Renderer>().sharedMaterial = Mat(material);
		if (layer < 0) Object.DestroyImmediate(box.GetComponent<Collider>());
		else box.layer = layer;
		return box;
	}

	static Material Mat(string name)
	{
		if (name == null) return null;
		Material mat;
		if (!s_materials.TryGetValue(name, out mat)) {
			s_materials[name] = mat = new Material(Shader.Find("Standard")) { name = name };
			Color colour;
			mat.color = s_colours.TryGetValue(name.Split(' ')[0], out colour) ? colour : Color.grey;
		}
		return mat;
	}
}
