// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's Texture, Texture2D and Sprite, written from the project's calls.
using System;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		internal int m_width, m_height;
		public int width { get { return m_width; } }
		public int height { get { return m_height; } }
	}

	// Pixels are kept as RGBA bytes, row 0 at the bottom as in Unity.
	public class Texture2D : Texture
	{
		byte[] m_pixels;
		TextureFormat m_format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_width = width;
			m_height = height;
			m_format = format;
			m_pixels = new byte[width * height * 4];
		}

		public Color GetPixel(int x, int y)
		{
			int i = Index(Mathf.Clamp(x, 0, m_width - 1), Mathf.Clamp(y, 0, m_height - 1));
			return new Color(m_pixels[i] / 255f, m_pixels[i + 1] / 255f, m_pixels[i + 2] / 255f, m_format == TextureFormat.RGB24 ? 1f : m_pixels[i + 3] / 255f);
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_width || y >= m_height) return;
			int i = Index(x, y);
			Color32 c = color;
			m_pixels[i] = c.r; m_pixels[i + 1] = c.g; m_pixels[i + 2] = c.b;
			m_pixels[i + 3] = m_format == TextureFormat.RGB24 ? (byte)255 : c.a;
		}

		// Nothing is uploaded anywhere: the pixels are already in place.
		public void Apply()
		{
		}

		// Nothing is drawn, so the screen read is blank (black).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int w = (int)Math.Min(source.width, Screen.width - source.x), h = (int)Math.Min(source.height, Screen.height - source.y);
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++) SetPixel(destX + x, destY + y, Color.black);
		}

		public byte[] EncodeToPNG()
		{
			return Png.Encode(m_pixels, m_width, m_height, m_format != TextureFormat.RGB24);
		}

		// Takes the size and pixels of the PNG; false (and unchanged) if the data is not a PNG it can read.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			bool alpha;
			byte[] px = Png.Decode(data, out w, out h, out alpha);
			if (px == null) return false;
			m_width = w;
			m_height = h;
			m_pixels = px;
			m_format = alpha ? TextureFormat.RGBA32 : TextureFormat.RGB24;
			return true;
		}

		int Index(int x, int y) { return (y * m_width + x) * 4; }
	}

	public class Sprite : Object
	{
	}
}
