// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's UI graphics (Graphic, Image, RawImage, Text), written from the project's calls.
using System;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;

		public RectTransform rectTransform { get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); } }

		// True when the screen point lies inside the quad of the rect's world corners (screen space).
		internal bool Contains(Vector2 p)
		{
			Vector3[] c = new Vector3[4];
			rectTransform.GetWorldCorners(c);
			int pos = 0, neg = 0;
			for (int i = 0; i < 4; i++)
			{
				Vector3 a = c[i], b = c[(i + 1) % 4];
				float cross = (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x);
				if (cross > 0f) pos++;
				else if (cross < 0f) neg++;
			}
			return pos + neg > 0 && (pos == 0 || neg == 0);
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class RawImage : Graphic
	{
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}
}
