// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's GUIStyle, GUIStyleState, GUIContent, GUISkin and TextAnchor, written from the project's calls.
using System;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), onNormal = new GUIStyleState();

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			alignment = other.alignment;
			normal.background = other.normal.background;
			hover.background = other.hover.background;
			onNormal.background = other.onNormal.background;
		}

		// A style named by a string is looked up in the current skin.
		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }

		// 16 px a line plus 4 px of padding; no wrapping.
		public float CalcHeight(GUIContent content, float width)
		{
			int lines = 1;
			foreach (char c in content.text ?? "") if (c == '\n') lines++;
			return lines * 16f + 4f;
		}
	}

	public class GUIContent
	{
		public string text, tooltip;

		public GUIContent(string text, string tooltip)
		{
			this.text = text;
			this.tooltip = tooltip;
		}
	}

	public class GUISkin
	{
		public GUIStyle button = new GUIStyle { alignment = TextAnchor.MiddleCenter }, box = new GUIStyle { alignment = TextAnchor.UpperCenter };

		public GUIStyle GetStyle(string styleName) { return styleName == "box" ? box : styleName == "button" ? button : new GUIStyle(); }
	}
}
