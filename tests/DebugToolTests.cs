/*
 * Drives the debug tools through the host's simulated frames and checks what they show. It covers
 * the console's coloured, capped log and command history, bug reports uploaded to a local asset
 * server, and the frame-rate, system, transform and rect readouts. It also covers the IMGUI
 * dropdown and editor aids that must leave a running scene alone. Each test builds its objects,
 * advances frames with Host.Step or Host.Run, asserts on component fields and text, and ends by
 * checking that Host.exceptions stayed empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Shared;

// J30-J33, J35: the console, bug report, readouts, IMGUI dropdown and editor aids, through the project's classes.
public class DebugToolTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so this reset runs before each one and clears
	/// objects and recorded exceptions left by earlier tests.
	/// </summary>
	public DebugToolTests() { Host.Reset(); Debug.quiet = true; }

	public class Target : MonoBehaviour
	{
		public DropDownList changed;
		/// <summary>
		/// The dropdown calls this by name on the listener object, as the Assert.Same on changed
		/// proves.
		/// </summary>
		void ListChanged(DropDownList list) { changed = list; }
	}

	[Fact]
	public void Console_shows_coloured_logs_with_cap_freeze_clear_and_echo()
	{
		// The console's references are assigned between BeginScene and EndScene so they are in
		// place when the scene starts.
		Host.BeginScene();
		GameObject go = new GameObject("console");
		Console console = go.AddComponent<Console>();
		console.m_scrollRect = go.AddComponent<ScrollRect>();
		console.m_scrollRect.verticalScrollbar = new GameObject("bar").AddComponent<Scrollbar>();
		console.m_textOutput = new GameObject("text").AddComponent<Text>();
		console.m_inputField = new GameObject("input").AddComponent<InputField>();
		// The listener is attached here so that assigning text below runs the console's input
		// handler.
		console.m_inputField.onValueChanged.AddListener(console.OnInputField_OnValueChanged);
		Host.EndScene();
		Debug.LogWarning("low fuel");
		Debug.LogError("door\nstuck");
		string text = console.m_textOutput.text;
		// The two-line error becomes one red line per text line. A tab-indented red line follows
		// them.
		Assert.Contains("<color=yellow>low fuel</color>\n<color=red>door</color>\n<color=red>stuck</color>\n\t<color=red>", text);
		// With the cap at 3, history keeps only the newest three entries: "hello" lands last at
		// index 2. After "help" is added, indices 1 and 2 read "hello", "help" because the oldest
		// entry was dropped.
		console.m_logSize = 3;
		console.m_inputField.text = "hello";
		Assert.Equal("", console.m_inputField.text);
		Assert.Equal(3, console.m_logHistory.Count);
		Assert.Equal("hello", console.m_logHistory[2]);
		// Typed a character at a time, a command is one entry when its edit ends.
		console.m_inputField.ActivateInputField();
		// Each appended character fires the change handler, yet partial text such as "he" never
		// reaches history; only the finished command does, once editing ends.
		foreach (char ch in "help") console.m_inputField.text += ch;
		console.m_inputField.DeactivateInputField();
		Assert.Equal(new[] { "hello", "help" }, console.m_logHistory.GetRange(1, 2));
		Assert.Equal("", console.m_inputField.text);
		// A log from another thread leaves the history and the text alone.
		System.Threading.Thread worker = new System.Threading.Thread(() => Debug.Log("from a worker"));
		worker.Start();
		// Join waits for the worker, so the assertion sees whatever its log did.
		worker.Join();
		Assert.DoesNotContain("from a worker", console.m_logHistory);
		// While frozen, "hidden" still enters history as the newest entry at index 2, but the text
		// output is not updated.
		console.OnToggleFreeze(true);
		Debug.Log("hidden");
		Assert.DoesNotContain("hidden", console.m_textOutput.text);
		Assert.Equal("hidden", console.m_logHistory[2]);
		console.OnToggleFreeze(false);
		// Clearing empties the text and shrinks the text rect's height to zero.
		console.OnClearLog();
		Assert.Equal("", console.m_textOutput.text);
		Assert.Equal(0f, console.m_textOutput.rectTransform.sizeDelta.y);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Bug_report_reaches_the_local_server_with_fields_device_and_screenshot()
	{
		// Accepted reports are written as subfolders of reports, and the server checks the same
		// user and password the report sends.
		string root = TempDir(), reports = Path.Combine(root, "reports");
		Directory.CreateDirectory(reports);
		AssetServer.Server server = new AssetServer.Server { quiet = true };
		server.Start(root, 0, "tester", "secret", reports);
		List<string> logs = new List<string>();
		// The handler writes the log type before the message, so entries read "Log [ BUG ] ..." or
		// "Error [ BUG ] ...", which the StartsWith checks rely on.
		Application.LogCallback log = (c, s, t) => logs.Add(t + " " + c);
		Application.logMessageReceived += log;
		// The screen size fixes the screenshot's dimensions, checked as 64 by 32 below.
		Screen.width = 64; Screen.height = 32;
		try {
			BugReport bug = new GameObject("bug").AddComponent<BugReport>();
			bug.m_url = server.Url + "/report";
			bug.m_authUser = "tester";
			bug.m_authPassword = "secret";
			bug.fields["summary"] = "door sticks";
			Host.Step();
			bug.TakeReport();
			// The upload completes over several frames, so frames are stepped until a "[ BUG ]"
			// line is logged.
			StepUntil(() => logs.Exists(l => l.Contains("[ BUG ]")));
			Assert.Contains(logs, l => l.StartsWith("Log [ BUG ] Uploaded 'Showroom_screenshot_"));
			// Each accepted report gets its own folder holding fields.txt, one "name: value" line
			// per field, and the PNG when a screenshot was taken.
			string folder = Directory.GetDirectories(reports)[0];
			string[] fields = File.ReadAllLines(Path.Combine(folder, "fields.txt"));
			Assert.Contains("summary: door sticks", fields);
			Assert.Contains("deviceName: " + SystemInfo.deviceName, fields);
			Assert.Contains("processorCount: " + Environment.ProcessorCount, fields);
			string png = Directory.GetFiles(folder, "Showroom_screenshot_*.png")[0];
			Texture2D shot = new Texture2D(2, 2);
			Assert.True(shot.LoadImage(File.ReadAllBytes(png)));
			Assert.Equal(64, shot.width);
			Assert.Equal(32, shot.height);
			Assert.Equal(Color.black, shot.GetPixel(10, 10));
			// A wrong password is refused by the server and reported as an error.
			bug.m_authPassword = "wrong";
			logs.Clear();
			bug.TakeReport();
			StepUntil(() => logs.Exists(l => l.Contains("[ BUG ]")));
			Assert.Contains(logs, l => l.StartsWith("Error [ BUG ] Error uploading") && l.Contains("401"));
			// The refused upload created no folder, so the count stays at one.
			Assert.Single(Directory.GetDirectories(reports));
			// With the screenshot off the fields go alone.
			bug.m_authPassword = "secret";
			bug.m_takeScreenshot = false;
			logs.Clear();
			bug.TakeReport();
			StepUntil(() => logs.Exists(l => l.Contains("[ BUG ]")));
			Assert.Contains(logs, l => l.StartsWith("Log [ BUG ] Submitted report to"));
			// The fields-only report is accepted and adds a second folder.
			Assert.Equal(2, Directory.GetDirectories(reports).Length);
			Assert.Empty(Host.exceptions);
		}
		finally {
			// Cleanup sits in finally so a failed assertion still unhooks the static log event,
			// stops the server and deletes the temporary tree.
			Application.logMessageReceived -= log;
			server.Stop();
			Directory.Delete(root, true);
		}
	}

	[Fact]
	public void Bug_report_collects_each_device_field_once_per_report()
	{
		BugReport bug = new GameObject("bug").AddComponent<BugReport>();
		bug.m_takeScreenshot = false;
		bug.TakeReport();
		bug.TakeReport();
		// Two reports on one component must not duplicate device fields: the key count is still 34
		// after the second, and the values match SystemInfo directly.
		Assert.Equal(34, bug.fields.Keys.Length);
		Assert.Equal(SystemInfo.operatingSystem, bug.fields["operatingSystem"]);
		Assert.Equal(SystemInfo.processorCount.ToString(), bug.fields["processorCount"]);
	}

	[Fact]
	public void Readouts_show_rate_memory_transform_and_rect_after_frames()
	{
		GameObject hud = new GameObject("hud");
		Text fps = hud.AddComponent<Text>();
		// HUDFPS writes into the Text on its own object, which is why fps is read below.
		hud.AddComponent<HUDFPS>();
		DebugSystemInfo info = hud.AddComponent<DebugSystemInfo>();
		info.m_debugText = new GameObject("info").AddComponent<Text>();
		// With a zero update duration the info text is already filled when the runs below finish.
		info.m_updateduration = 0f;
		GameObject car = new GameObject("car");
		car.transform.position = new Vector3(1, 2, 3);
		car.transform.localScale = new Vector3(2, 2, 2);
		UIGameObjectInfo carInfo = new GameObject("carInfo").AddComponent<UIGameObjectInfo>();
		carInfo.m_targetObject = car;
		RectTransform panel = new GameObject("panel").AddComponent<RectTransform>();
		panel.SetParent(new GameObject("canvas").AddComponent<Canvas>().transform);
		panel.anchoredPosition = new Vector2(10, 20);
		UITransform mirror = panel.gameObject.AddComponent<UITransform>();
		mirror.m_UIRect = panel;
		// Half-second intervals of 32 frames at 64 fps, then 8 frames at 16 fps.
		Host.Run(0.5f, 1f / 64);
		// First interval: 32 frames in 0.5 s read 64.00 FPS. With one reading the average is the
		// same, and the colour is green.
		Assert.Equal("64.00 FPS\n<size=7>Avg: 64.00 FPS</size>", fps.text);
		Assert.Equal(Color.green, fps.color);
		Host.Run(0.5f, 1f / 16);
		// Second interval: 8 frames in 0.5 s read 16.00 FPS. The average is (64 + 16) / 2 = 40.00,
		// the mean of the interval readings, and the colour falls to yellow.
		Assert.Equal("16.00 FPS\n<size=7>Avg: 40.00 FPS</size>", fps.text);
		Assert.Equal(Color.yellow, fps.color);
		Assert.StartsWith("Elapsed Time: 00:00:", info.m_debugText.text);
		// Memory is printed in MB with thousands separators.
		Assert.Contains("systemMemorySize: " + SystemInfo.systemMemorySize.ToString("#,##0") + " MB\n", info.m_debugText.text);
		// The readout gives the name, then position, rotation and scale, each to one decimal.
		Assert.Equal("car:\nPosition: (1.0, 2.0, 3.0)\nRotation: (0.0, 0.0, 0.0)\nScale: (2.0, 2.0, 2.0)\n", carInfo.m_text.text);
		// UITransform copies both the panel's anchored position and its world position.
		Assert.Equal(new Vector2(10, 20), mirror.m_anchorPosition);
		Assert.Equal(panel.position, mirror.m_position);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Dropdown_opens_on_a_click_and_a_pick_notifies_the_target()
	{
		Camera cam = new GameObject("cam").AddComponent<Camera>();
		DropDownList list = new GameObject("list").AddComponent<DropDownList>();
		// The camera sits at the origin looking along +z, so a list 10 units ahead projects to a
		// screen position.
		list.transform.position = new Vector3(0, 0, 10);
		list.gui_camera = cam;
		Target target = new GameObject("target").AddComponent<Target>();
		list.SetOnChangeListener(target.gameObject);
		Host.Step();
		list.UpdateList(new[] { "Red", "Green", "Blue" });
		// screen_pos has y counted up from the bottom; GUI clicks count y down from the top, hence
		// the flip.
		Vector2 at = new Vector2(list.screen_pos.x, Screen.height - list.screen_pos.y);
		// A click 10 px right and 5 px down from that point hits the button and opens the list.
		GUI.hostClick = at + new Vector2(10, 5);
		Host.Step();
		Assert.True(list.show_list);
		// Rows of 20 px start 21 px below the button: header, Red, Green, Blue.
		GUI.hostClick = at + new Vector2(10, 21 + 50);
		Host.Step();
		Assert.False(list.show_list);
		Assert.Equal("Green", list.GetCurrentItem());
		Assert.Same(list, target.changed);
		// ListChanged reports a change once and then resets, so the second call is false.
		Assert.True(list.ListChanged());
		Assert.False(list.ListChanged());
		// A reset, as after a camera move, keeps the chosen label.
		list.ResetGUI();
		Host.Step();
		// drawnLabels holds the labels drawn in that step.
		Assert.Contains("Green", GUI.drawnLabels);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Editor_aids_leave_a_running_scene_alone_and_a_layout_record_rebuilds_its_object()
	{
		// Every aid sits on one cube parented under "layout" and starts together with the scene.
		Host.BeginScene();
		GameObject layout = new GameObject("layout");
		GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
		go.name = "UC_wall";
		go.transform.SetParent(layout.transform);
		go.transform.position = new Vector3(1, 2, 3);
		go.transform.rotation = Quaternion.Euler(0, 90, 0);
		go.transform.localScale = new Vector3(2, 1, 1);
		CameraFrustumGizmo frustum = go.AddComponent<CameraFrustumGizmo>();
		ModelBase model = go.AddComponent<ModelBase>();
		model.m_showBounds = model.m_showChrCtrl = true;
		ShowBounds bounds = go.AddComponent<ShowBounds>();
		bounds.display_bounds = true;
		iTweenPath path = go.AddComponent<iTweenPath>();
		path.pathName = "Route";
		path.use_child_objects = true;
		GameObject node = new GameObject("iTween Node 1");
		node.transform.SetParent(go.transform);
		node.transform.position = new Vector3(4, 5, 6);
		go.AddComponent<Pivot>();
		go.AddComponent<SceneViewCameraFollower>();
		go.AddComponent<GridHandler>();
		go.AddComponent<AutoPackage>();
		go.AddComponent<SceneLoader>().m_modelObjects.Add(new ModelMeshObject("wall", "Assets/wall.fbx", "0"));
		go.AddComponent<ImageRatio>();
		Host.EndScene();
		// A tenth of a second of play must raise no exceptions from the editor-only aids.
		Host.Run(0.1f);
		// The editor's gizmo pass.
		go.SendMessage("OnDrawGizmos");
		// The gizmo pass initialises the frustum gizmo, turns m_showChrCtrl back off and centres
		// the bounds on the object.
		Assert.True(frustum.initialized);
		Assert.False(model.m_showChrCtrl);
		Assert.True(bounds.center == go.transform.position);
		// Looking up "route" finds the path named "Route", and its second point is the child
		// node's position.
		Assert.True(iTweenPath.GetPath("route")[1] == new Vector3(4, 5, 6));
		SceneLayoutObject record = new SceneLayoutObject(go);
		Assert.Equal("layout", record.parent_name);
		// The record keeps the parent's name and the primitive's single default material.
		Assert.Equal(new[] { "Default-Material" }, record.material_names);
		GameObject copy = record.Create();
		Assert.Equal("UC_wall", copy.name);
		Assert.True(record.is_collision);
		Assert.True(copy.transform.position == go.transform.position);
		Assert.True(copy.transform.rotation == go.transform.rotation);
		// The copy's local scale equals the original's world scale; with the parent at unit scale
		// both are (2, 1, 1).
		Assert.True(copy.transform.localScale == go.transform.lossyScale);
		Host.Run(0.1f);
		Assert.Empty(Host.exceptions);
	}
}
