// Part of the engine stand-in (stubs/UnityEngine): Time, Input, Screen, Application and Debug as the project's files call
// them. The host (example/ or a test) sets the time step, the input and the screen size.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;

		internal static void Advance(float dt)
		{
			deltaTime = dt * timeScale;
			time += deltaTime;
			frameCount++;
		}

		internal static void Reset()
		{
			time = deltaTime = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		static HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
		static Dictionary<string, float> s_axes = new Dictionary<string, float>();
		static Touch[] s_touches = new Touch[0];

		public static Vector3 mousePosition { get; set; }
		public static Vector2 mouseScrollDelta { get; set; }

		// Host side ----------------------------------------------------------------------------
		public static void SetMouseButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }

		public static void SetKey(KeyCode key, bool down)
		{
			if (down && s_held.Add(key)) s_down.Add(key);
			if (!down && s_held.Remove(key)) s_up.Add(key);
		}

		public static void SetTouches(params Touch[] touches) { s_touches = touches ?? new Touch[0]; }
		public static void SetAxis(string name, float value) { s_axes[name] = value; }

		internal static void EndFrame()
		{
			s_down.Clear();
			s_up.Clear();
			mouseScrollDelta = Vector2.zero;
		}

		internal static void Reset()
		{
			EndFrame();
			s_held.Clear();
			s_axes.Clear();
			s_touches = new Touch[0];
			mousePosition = Vector3.zero;
		}

		// Script side --------------------------------------------------------------------------
		public static bool GetMouseButton(int button) { return s_held.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return s_down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return s_up.Contains(KeyCode.Mouse0 + button); }
		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool anyKey { get { return s_held.Count > 0; } }
		public static int touchCount { get { return s_touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
		public static Touch GetTouch(int index) { return s_touches[index]; }

		public static float GetAxis(string axisName)
		{
			float value;
			if (s_axes.TryGetValue(axisName, out value)) return value;
			if (axisName == "Mouse ScrollWheel") return mouseScrollDelta.y * 0.1f;
			return 0f;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Width and height are plain fields that stay at 1920 by 1080 until a host changes them.
		/// In Unity they are read-only properties giving the real screen or window size.
		/// </summary>
		public static int width = 1920;
		public static int height = 1080;
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static partial class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static event LogCallback logMessageReceivedThreaded;

		/// <summary>
		/// Hosts and tests can set this field. Unity's isPlaying is a read-only property.
		/// </summary>
		public static bool isPlaying = true;
		public static bool isEditor = false;
		public static string productName = "Showroom";
		public static string version = "1.0";
		public static string loadedLevelName { get; private set; }
		public static bool isLoadingLevel { get { return Host.levelPending; } }
		// The URLs opened by the code, in order (the stand-in records them instead of opening a browser).
		public static readonly List<string> openedURLs = new List<string>();

		static string s_dataPath, s_persistentDataPath;
		public static string dataPath {
			get { return s_dataPath ?? (s_dataPath = Path.Combine(Path.GetTempPath(), "standin", "Data")); }
			set { s_dataPath = value; }
		}
		public static string persistentDataPath {
			get {
				if (s_persistentDataPath == null) s_persistentDataPath = Path.Combine(Path.GetTempPath(), "standin", "persistent");
				Directory.CreateDirectory(s_persistentDataPath);
				return s_persistentDataPath;
			}
			set { s_persistentDataPath = value; }
		}

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			// Quit only sets the flag and sends OnApplicationQuit at once, and only the first
			// time. Stepping can go on afterwards, unlike a Unity player, which shuts down.
			if (Host.quitRequested) return;
			Host.quitRequested = true;
			Host.Broadcast("OnApplicationQuit");
		}

		public static void LoadLevel(string name)
		{
			if (!Host.RequestLevel(name)) Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
		}

		internal static void OnLevelLoaded(string name) { loadedLevelName = name; }

		internal static void Reset()
		{
			openedURLs.Clear();
			mainThread = System.Threading.Thread.CurrentThread;
			loadedLevelName = null;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Screen.width = 1920;
			Screen.height = 1080;
		}

		internal static bool logHeard { get { return logMessageReceived != null || logMessageReceivedThreaded != null; } }

		// The player's main thread, the one that resets or steps it: as in Unity, logMessageReceived is raised only there.
		internal static System.Threading.Thread mainThread;

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			if (logMessageReceived != null && (mainThread == null || mainThread == System.Threading.Thread.CurrentThread)) logMessageReceived(condition, stackTrace, type);
			if (logMessageReceivedThreaded != null) logMessageReceivedThreaded(condition, stackTrace, type);
		}
	}

	public static class Debug
	{
		// Hosts may silence the printing (the log events are still raised).
		public static bool quiet;

		public static void Log(object message) { Write(LogType.Log, message, null); }
		public static void Log(object message, Object context) { Write(LogType.Log, message, context); }
		public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, context); }
		public static void LogError(object message) { Write(LogType.Error, message, null); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message, context); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace, null); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogFormat(Object context, string format, params object[] args) { Log(string.Format(format, args), context); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		/// <summary>
		/// Break only writes a log line here. Unity pauses the editor.
		/// </summary>
		public static void Break() { Write(LogType.Log, "Debug.Break()", null); }
		/// <summary>
		/// No line is drawn by any DrawLine overload here. Unity draws it in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) {}
		public static void DrawLine(Vector3 start, Vector3 end, Color color) {}
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) {}
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) {}

		static void Write(LogType type, object message, Object context)
		{
			string text = message == null ? "Null" : message.ToString();
			if (!quiet) {
				string prefix = type == LogType.Log ? "" : type + ": ";
				Console.WriteLine(prefix + text);
			}
			if (Application.logHeard) Application.RaiseLog(text, Environment.StackTrace, type);
		}
	}
}
