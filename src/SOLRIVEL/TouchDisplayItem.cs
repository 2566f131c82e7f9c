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
		[XmlIgnore]
		public float time_pingstart;
		[XmlIgnore]
		public float time_pingend;

		// one line per DisplayLineType, made when first drawn, in the colours given for them
		private LineRenderer[] lines = new LineRenderer[7];
		private Color[] colors;
		// where the pointer was at the last DrawDelta
		private Vector2 last_position;

		public TouchDisplayItem(int new_line_width, int new_timer_line_width, int new_ping_line_width, params Color[] line_colors)
		{
			colors = line_colors;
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
			List<Vector2> points = new List<Vector2>();
			for(int i = 0; i < item_count; i++)
			{
				points.Add(Vector2.zero);
			}
			return points;
		}

		public void Clear()
		{
			for(int i = 0; i < lines.Length; i++)
			{
				Clear((DisplayLineType)i);
			}
		}
		
		public void Clear(DisplayLineType target_line)
		{
			if(lines[(int)target_line] != null)
			{
				GameObject.Destroy(lines[(int)target_line].gameObject);
			}
			lines[(int)target_line] = null;
		}

		/// <summary>
		/// Lays target_line through the screen points, just in front of the main camera, width
		/// pixels wide. Without a main camera nothing is drawn.
		/// </summary>
		private void DrawLine(DisplayLineType target_line, float width, List<Vector2> screen_points)
		{
			Camera cam = Camera.main;
			if(cam == null)
			{
				return;
			}
			LineRenderer line = lines[(int)target_line];
			if(line == null)
			{
				line = lines[(int)target_line] = new GameObject(name + " " + target_line).AddComponent<LineRenderer>();
				line.material = new Material(Shader.Find("Sprites/Default"));
				line.SetColors(colors[(int)target_line - 1], colors[(int)target_line - 1]);
			}
			float depth = cam.nearClipPlane + 0.01f;
			float pixel = Vector3.Distance(cam.ScreenToWorldPoint(new Vector3(0, 0, depth)), cam.ScreenToWorldPoint(new Vector3(1, 0, depth)));
			line.SetWidth(width * pixel, width * pixel);
			line.SetVertexCount(screen_points.Count);
			for(int i = 0; i < screen_points.Count; i++)
			{
				line.SetPosition(i, cam.ScreenToWorldPoint(new Vector3(screen_points[i].x, screen_points[i].y, depth)));
			}
		}

		/// <summary>
		/// A circle of radius pixels about center, or as much of it as fraction, clockwise from the
		/// top.
		/// </summary>
		private void DrawCircle(DisplayLineType target_line, float width, Vector2 center, float radius, float fraction)
		{
			List<Vector2> points = InitializeVector2List(33);
			for(int i = 0; i < points.Count; i++)
			{
				float angle = fraction * i / 32.0f * 2.0f * Mathf.PI;
				points[i] = center + new Vector2(Mathf.Sin(angle), Mathf.Cos(angle)) * radius;
			}
			DrawLine(target_line, width, points);
		}

		public void DrawCursor()
		{
			DrawCircle(DisplayLineType.Touch, line_width, position, touch_cursor_radius, 1.0f);
		}

		public void DrawGesture()
		{
			// A gesture needs at least two points to form a segment, so fewer than two draws
			// nothing.
			if(points2.Count < 2)
			{
				return;
			}
			DrawLine(DisplayLineType.Gesture, line_width, points2);
		}

		public void DrawTail(Vector2 target_position)
		{
			// Tail and delta need only one stored point to reach target_position, so an empty list
			// returns early.
			if(points2.Count < 1)
			{
				return;
			}
			DrawLine(DisplayLineType.Tail, line_width, new List<Vector2> { points2[points2.Count - 1], target_position });
		}

		/// <summary>
		/// The pointer's move since the last call, from where it went down on the first.
		/// </summary>
		public void DrawDelta(Vector2 target_position)
		{
			if(points2.Count < 1)
			{
				return;
			}
			if(lines[(int)DisplayLineType.Delta] == null)
			{
				last_position = points2[0];
			}
			DrawLine(DisplayLineType.Delta, line_width, new List<Vector2> { last_position, target_position });
			last_position = target_position;
		}

		public void StartLongTap(float duration)
		{
			time_timerstart = Time.time;
			time_timerend = Time.time + duration;
		}

		/// <summary>
		/// An arc round the cursor that closes over the long tap's duration; nothing before
		/// StartLongTap.
		/// </summary>
		public void DrawTimer(Vector2 target_position)
		{
			if(time_timerend <= time_timerstart)
			{
				return;
			}
			DrawCircle(DisplayLineType.Timer, timer_line_width, target_position, touch_cursor_radius, Mathf.Clamp01((Time.time - time_timerstart) / (time_timerend - time_timerstart)));
		}

		public void StartPing(float duration)
		{
			time_pingstart = Time.time;
			time_pingend = Time.time + duration;
		}

		/// <summary>
		/// A circle growing from ping_start_radius to ping_end_radius over the ping's duration;
		/// nothing before StartPing.
		/// </summary>
		public void DrawPing(Vector2 target_position)
		{
			if(time_pingend <= time_pingstart)
			{
				return;
			}
			float t = Mathf.Clamp01((Time.time - time_pingstart) / (time_pingend - time_pingstart));
			DrawCircle(DisplayLineType.Ping, ping_line_width, target_position, Mathf.Lerp(ping_start_radius, ping_end_radius, t), 1.0f);
		}
		
		/// <summary>
		/// Hides target_line for good: drawing does not show it again.
		/// </summary>
		public void DisableLine(DisplayLineType target_line)
		{
			if(lines[(int)target_line] != null)
			{
				lines[(int)target_line].enabled = false;
			}
		}
	}
}
