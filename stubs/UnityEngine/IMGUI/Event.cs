// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's GUI Event and EventType, written from the project's calls.
using System;

namespace UnityEngine
{
	public enum EventType { MouseDown = 0, Repaint = 7 }

	// One event per OnGUI pass: MouseDown at a host click, otherwise Repaint at the mouse position.
	public class Event
	{
		public static Event current = new Event(EventType.Repaint, Vector2.zero);

		public EventType type;
		Vector2 m_position;

		internal Event(EventType type, Vector2 position)
		{
			this.type = type;
			m_position = position;
		}

		// In the coordinates of the open scroll view, if any.
		public Vector2 mousePosition { get { return m_position - GUI.origin; } }

		public EventType GetTypeForControl(int controlID) { return type; }
	}
}
