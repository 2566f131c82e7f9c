// Part of the engine stand-in (stubs/UnityEngine): plain replacements for Unity's Rect and RectOffset, written from the project's calls.
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace UnityEngine
{
	public struct Rect : IEquatable<Rect>
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Rect(Rect source) : this(source.x, source.y, source.width, source.height) { }

		// Setting a min or max edge keeps the opposite edge where it is.
		[XmlIgnore] public float xMin { get { return x; } set { float m = xMax; x = value; width = m - x; } }
		[XmlIgnore] public float yMin { get { return y; } set { float m = yMax; y = value; height = m - y; } }
		[XmlIgnore] public float xMax { get { return x + width; } set { width = value - x; } }
		[XmlIgnore] public float yMax { get { return y + height; } set { height = value - y; } }
		[XmlIgnore] public Vector2 position { get { return new Vector2(x, y); } set { x = value.x; y = value.y; } }
		[XmlIgnore] public Vector2 size { get { return new Vector2(width, height); } set { width = value.x; height = value.y; } }
		[XmlIgnore] public Vector2 center
		{
			get { return new Vector2(x + width / 2f, y + height / 2f); }
			set { x = value.x - width / 2f; y = value.y - height / 2f; }
		}

		// Min edges inclusive, max edges exclusive.
		public bool Contains(Vector2 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }
		public bool Contains(Vector3 p) { return Contains((Vector2)p); }

		/// <summary>
		/// Equality goes through float.Equals, so two rects holding NaN in the same fields compare
		/// equal here, unlike Unity, whose == compares each field with the float ==, under which
		/// NaN never equals itself.
		/// </summary>
		public static bool operator ==(Rect a, Rect b) { return a.Equals(b); }
		public static bool operator !=(Rect a, Rect b) { return !a.Equals(b); }
		public bool Equals(Rect o) { return x.Equals(o.x) && y.Equals(o.y) && width.Equals(o.width) && height.Equals(o.height); }
		public override bool Equals(object o) { return o is Rect && Equals((Rect)o); }
		public override int GetHashCode() { return HashCode.Combine(x, y, width, height); }

		public override string ToString()
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			return "(x:" + x.ToString("F2", c) + ", y:" + y.ToString("F2", c) + ", width:" + width.ToString("F2", c) + ", height:" + height.ToString("F2", c) + ")";
		}
	}

	public class RectOffset
	{
		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }

		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }


		public override string ToString() { return "RectOffset (l:" + left + " r:" + right + " t:" + top + " b:" + bottom + ")"; }
	}
}
