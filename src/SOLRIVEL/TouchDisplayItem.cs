using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;

namespace SOLRIVEL
{
	[System.Serializable]
	[XmlRootAttribute("touch_display_item")]
	public class TouchDisplayItem
	{
		public enum DisplayLineType {None = 0, Touch = 1, Gesture = 2, Tail = 3, Delta = 4, Timer = 5, Ping = 6};

		[XmlElement]
		public int id;
		[XmlElement]
		public bool active;
		[XmlElement]
		public string name = string.Empty;
		[XmlElement]
		public Vector2 position = Vector2.zero;
		[XmlElement]
		public List<Vector2> points2 = new List<Vector2>();

		// sizes
		[XmlElement]
		public int touch_cursor_radius = 32;
		[XmlElement]
		public int line_width = 2;
		[XmlElement]
		public int timer_line_width = 20;
		/// <summary>
		/// Timer timestamps are marked XmlIgnore, so they are not saved and come back as 0 after
		/// deserialization.
		/// </summary>
		[XmlIgnore]
		public float time_timerstart;
		[XmlIgnore]
		public float time_timerend;

		[XmlElement]
		public float ping_line_width;
		[XmlElement]
		public float ping_start_radius;
		[XmlElement]
		public float ping_end_radius = 128;

		public TouchDisplayItem(int new_line_width, int new_timer_line_width, int new_ping_line_width, params Color[] line_colors)
		{
			line_width = new_line_width;
			timer_line_width = new_timer_line_width;
			// The int argument widens to the float field without loss.
			ping_line_width = new_ping_line_width;
		}

		/// <summary>
		/// Builds a new list and leaves points2 untouched. For example, 3 gives three Vector2.zero
		/// entries, and 0 or a negative count gives an empty list.
		/// </summary>
		public List<Vector2> InitializeVector2List(int item_count)
		{
			List<Vector2> p = new List<Vector2>();
			for(int i = 0; i < item_count; i++)
			{
				p.Add(Vector2.zero);
			}
			return p;
		}

		public void Clear()
		{
		}
		
		public void Clear(DisplayLineType target_line)
		{
		}

		public void DrawCursor()
		{
		}

		public void DrawGesture()
		{
			// A gesture needs at least two points to form a segment, so fewer than two draws
			// nothing.
			if(points2.Count < 2)
			{
				return;
			}
		}

		public void DrawTail(Vector2 target_position)
		{
			// Tail and delta need only one stored point to reach target_position, so an empty list
			// returns early.
			if(points2.Count < 1)
			{
				return;
			}
		}

		public void DrawDelta(Vector2 target_position)
		{
			if(points2.Count < 1)
			{
				return;
			}
		}

		public void StartLongTap(float duration)
		{
		}

		public void DrawTimer(Vector2 target_position)
		{
		}

		public void StartPing(float duration)
		{
		}

		public void DrawPing(Vector2 target_position)
		{
		}
		
		public void DisableLine(DisplayLineType target_line)
		{
		}
	}
}
