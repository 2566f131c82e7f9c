// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's immediate-mode GUI (GUI, GUILayout, GUIUtility), written from the project's calls. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FocusType { Passive = 2 }

	public class GUI
	{
		// Stand-in extras: a host click in GUI coordinates (top-left origin), reported to the controls of
		// the next OnGUI pass and cleared after it; the label texts drawn in the current frame.
		public static Vector2? hostClick;
		public static List<string> drawnLabels = new List<string>();

		public static string tooltip = "";
		static GUISkin s_skin;
		// Scroll views: origin of the local coordinates and clip rect, both in top-level GUI coordinates.
		static List<Vector2> s_origins = new List<Vector2>();
		static List<Rect> s_clips = new List<Rect>();

		public static GUISkin skin { get { return s_skin ?? (s_skin = new GUISkin()); } }

		internal static Vector2 origin { get { return s_origins.Count == 0 ? Vector2.zero : s_origins[s_origins.Count - 1]; } }

		// Host.Step calls the OnGUI pass between these two.
		internal static void BeginFrame()
		{
			GUIUtility.s_lastID = 0;
			s_origins.Clear();
			s_clips.Clear();
			drawnLabels.Clear();
			tooltip = "";
			Vector3 m = Input.mousePosition;
			Event.current = hostClick.HasValue ? new Event(EventType.MouseDown, hostClick.Value) : new Event(EventType.Repaint, new Vector2(m.x, Screen.height - m.y));
		}

		internal static void EndFrame()
		{
			hostClick = null;
		}

		// The host click in local coordinates, when it falls inside every open scroll view.
		static bool Click(out Vector2 p)
		{
			p = Vector2.zero;
			if (!hostClick.HasValue) return false;
			foreach (Rect c in s_clips) if (!c.Contains(hostClick.Value)) return false;
			p = hostClick.Value - origin;
			return true;
		}

		public static void Label(Rect position, GUIContent content, GUIStyle style)
		{
			drawnLabels.Add(content.text);
			if (!string.IsNullOrEmpty(content.tooltip) && position.Contains(Event.current.mousePosition)) tooltip = content.tooltip;
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Vector2 o = origin;
			s_clips.Add(new Rect(o.x + position.x, o.y + position.y, position.width, position.height));
			s_origins.Add(new Vector2(o.x + position.x - viewRect.x - scrollPosition.x, o.y + position.y - viewRect.y - scrollPosition.y));
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			s_origins.RemoveAt(s_origins.Count - 1);
			s_clips.RemoveAt(s_clips.Count - 1);
		}

		// Cells fill the rect, xCount per row, row after row.
		public static int SelectionGrid(Rect position, int selected, GUIContent[] contents, int xCount, GUIStyle style)
		{
			Vector2 p;
			int n = contents.Length;
			if (n == 0 || xCount < 1 || !Click(out p) || !position.Contains(p)) return selected;
			int rows = (n + xCount - 1) / xCount;
			int col = Mathf.Min((int)((p.x - position.x) / position.width * xCount), xCount - 1);
			int row = Mathf.Min((int)((p.y - position.y) / position.height * rows), rows - 1);
			int i = row * xCount + col;
			return i < n ? i : selected;
		}
	}

	public class GUILayout
	{
		public static void Label(string text)
		{
			GUI.drawnLabels.Add(text);
		}
	}

	public class GUIUtility
	{
		internal static int s_lastID;

		public static int GetControlID(int hint, FocusType focus)
		{
			return ++s_lastID;
		}
	}
}
