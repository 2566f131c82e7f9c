using System;
using System.Collections.Generic;
using System.IO;
using SOLRIVEL;
using SOLRIVEL.MVC;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J11 UIObject states, J15 MVC start, J19 settings and start events; the ease, repeat and index rules.
public class FrameworkTests
{
	public FrameworkTests() { Host.Reset(); Debug.quiet = true; }

	public class Receiver : MonoBehaviour { public List<string> got = new List<string>(); void Done(string arg) { got.Add(arg); } }

	static UIObjectKeyFrame Key(float x, float duration, UIObjectKeyFrame.EaseType ease = UIObjectKeyFrame.EaseType.Lerp)
	{
		return new UIObjectKeyFrame { position = new Vector3(x, 0f, 0f), duration = duration, ease = ease };
	}

	static UIObject Tweened(GameObject go, UIObjectState.RepeatType repeat, params UIObjectKeyFrame[] keys)
	{
		UIObject ui = go.AddComponent<UIObject>();
		UIObjectState state = new UIObjectState { name = "open", repeat = repeat };
		state.keys.AddRange(keys);
		ui.m_states.Add(state);
		Host.Step(0.1f);
		return ui;
	}

	static string TempFile(string name) { return Path.Combine(Path.GetTempPath(), "showroom-tests", Guid.NewGuid().ToString("N"), name); }

	[Fact]
	public void UIObject_tweens_a_state_over_frames_calls_back_and_saves_its_states()
	{
		GameObject go = new GameObject("panel", typeof(RectTransform), typeof(Image));
		Receiver receiver = go.AddComponent<Receiver>();
		UIObjectKeyFrame end = Key(100f, 1f);
		end.color = Color.red;
		UIObject ui = Tweened(go, UIObjectState.RepeatType.None, Key(0f, 0f), end);
		UIObjectState open = ui.GetState("OPEN");
		open.enable_callback = true;
		open.callback_target_obj = go;
		open.callback_function = "Done";
		open.callback_args = "opened";
		RectTransform rect = (RectTransform)go.transform;

		ui.SetState("open");
		Host.Run(0.6f, 0.1f);
		Assert.InRange(rect.anchoredPosition.x, 30f, 70f);
		Assert.Empty(receiver.got);
		Host.Run(0.7f, 0.1f);
		Assert.Equal(100f, rect.anchoredPosition.x, 3);
		Assert.Equal(Color.red, go.GetComponent<Image>().color);
		Assert.Equal(new[] { "opened" }, receiver.got);
		Assert.Equal(0, ui.m_currentState);

		ui.m_saveFilename = TempFile("ui.xml");
		Assert.StartsWith("Saved", ui.Save());
		ui.m_states = new List<UIObjectState>();
		Assert.StartsWith("Loaded", ui.Load());
		Assert.Equal(100f, ui.GetState("open").keys[1].position.x);
		Assert.Equal(Color.red, ui.m_states[0].keys[1].color);
		Assert.Equal("Done", ui.m_states[0].callback_function);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Every_ease_runs_from_the_start_to_the_key_and_turns_the_short_way()
	{
		foreach (UIObjectKeyFrame.EaseType ease in Enum.GetValues(typeof(UIObjectKeyFrame.EaseType)))
		{
			Host.Reset();
			GameObject go = new GameObject(ease.ToString());
			UIObjectKeyFrame start = Key(0f, 0f), end = Key(100f, 1f, ease);
			start.eulerrotation = new Vector3(0f, 0f, 350f);
			end.eulerrotation = new Vector3(0f, 0f, 10f);
			start.rotation = Quaternion.Euler(start.eulerrotation);
			end.rotation = Quaternion.Euler(end.eulerrotation);
			UIObject ui = Tweened(go, UIObjectState.RepeatType.None, start, end);
			ui.SetState(0);
			Host.Run(0.2f, 0.1f);
			Assert.InRange(go.transform.localPosition.x, 0.5f, 50f);
			Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(0f, go.transform.localEulerAngles.z)), 0f, 10.01f);
			Host.Run(1f, 0.1f);
			Assert.Equal(100f, go.transform.localPosition.x, 3);
			Assert.Equal(10f, go.transform.localEulerAngles.z, 2);
		}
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
		Host.Run(2.6f, 0.1f);
		Assert.Equal(-1, loop.m_currentState);
		Assert.InRange(looped.transform.localPosition.x, 1f, 99f);
		Assert.InRange(ponged.transform.localPosition.x, 101f, 199f);
		Assert.Equal(1, pong.m_keyindex);
		Assert.True(pong.m_pingPong);
		Host.Run(1.2f, 0.1f);
		Assert.False(pong.m_pingPong);

		UIObject once = Tweened(new GameObject("once"), UIObjectState.RepeatType.None, Key(0f, 0f), Key(100f, 0.5f));
		once.SetState(0);
		Host.Run(1f, 0.1f);
		Assert.Equal(0, once.m_currentState);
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
		Assert.Contains(data, ViewerController.Instance.m_data);
		data.dirty = true;
		Host.Step();
		Host.Step();
		Assert.Equal(1, raised);
		Assert.False(data.dirty);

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
		Application.dataPath = Path.Combine(src, "src");
		List<string> raised = new List<string>();
		GameController.GameEvent started = () => raised.Add("start"), loaded = () => raised.Add("loaded"), resized = () => raised.Add("resized");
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
			on_loaded.m_target_objects = new[] { target };
			GameObject info = new GameObject("info", typeof(Text));
			info.SetActive(false);
			BuildVersion version = new GameObject("version", typeof(Text)).AddComponent<BuildVersion>();
			version.enable_build_info = true;
			version.build_info_obj_list = new[] { info };
			new GameObject("game").AddComponent<GameController>();
			Host.EndScene();
			Host.Step();
			Assert.Equal(new[] { "start", "loaded" }, raised);
			Assert.Equal("http://127.0.0.1:8765", GameController.properties["server"]);
			Assert.Equal("", GameController.properties["serverpath"]);
			Assert.Null(GameController.properties["agent0"]);
			Assert.True(target.activeSelf);
			Assert.Equal("v1.0.0", version.GetComponent<Text>().text);
			Assert.Equal("v1.0.0", info.GetComponent<Text>().text);

			Input.SetKey(KeyCode.LeftAlt, true);
			Input.SetKey(KeyCode.LeftShift, true);
			Input.SetKey(KeyCode.V, true);
			Host.Step();
			Assert.True(info.activeSelf);
			Input.SetKey(KeyCode.V, false);
			Host.Step();
			Assert.False(info.activeSelf);

			Screen.width = 1280;
			Host.Step();
			Host.Step();
			Assert.Equal(new[] { "start", "loaded", "resized" }, raised);
			Assert.Empty(Host.exceptions);
		}
		finally
		{
			Application.dataPath = data_path;
			Screen.width = 1920;
			GameController.onStart -= started;
			GameController.onLoaded -= loaded;
			GameController.onResolutionChange -= resized;
		}
	}
}
