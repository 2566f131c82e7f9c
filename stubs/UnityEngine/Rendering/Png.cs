// Part of the engine stand-in (stubs/UnityEngine): PNG encoding and decoding of Texture2D pixels (RGBA bytes, bottom row first).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	internal static class Png
	{
		static readonly byte[] s_signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
		static uint[] s_crc;

		public static byte[] Encode(byte[] rgba, int w, int h, bool alpha)
		{
			int bpp = alpha ? 4 : 3;
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + w * bpp];
				for (int y = h - 1; y >= 0; y--)
				{
					for (int x = 0; x < w; x++)
						Array.Copy(rgba, (y * w + x) * 4, row, 1 + x * bpp, bpp);
					z.Write(row, 0, row.Length);
				}
			}
			byte[] head = new byte[13];
			Put(head, 0, (uint)w);
			Put(head, 4, (uint)h);
			head[8] = 8;
			head[9] = (byte)(alpha ? 6 : 2);
			MemoryStream o = new MemoryStream();
			o.Write(s_signature, 0, 8);
			Chunk(o, "IHDR", head);
			Chunk(o, "IDAT", raw.ToArray());
			Chunk(o, "IEND", new byte[0]);
			return o.ToArray();
		}

		// 8-bit grey, grey+alpha, RGB, RGBA and palette images, not interlaced; null otherwise.
		public static byte[] Decode(byte[] d, out int w, out int h, out bool alpha)
		{
			w = h = 0;
			alpha = false;
			if (d == null || d.Length < 8) return null;
			for (int i = 0; i < 8; i++) if (d[i] != s_signature[i]) return null;
			int depth = 0, type = 0, interlace = 0;
			byte[] palette = new byte[0], trns = null;
			MemoryStream idat = new MemoryStream();
			try
			{
				for (int p = 8; p + 8 <= d.Length; )
				{
					int len = (int)Get(d, p);
					string name = Encoding.ASCII.GetString(d, p + 4, 4);
					int at = p + 8;
					if (name == "IHDR") { w = (int)Get(d, at); h = (int)Get(d, at + 4); depth = d[at + 8]; type = d[at + 9]; interlace = d[at + 12]; }
					else if (name == "PLTE") palette = Sub(d, at, len);
					else if (name == "tRNS") trns = Sub(d, at, len);
					else if (name == "IDAT") idat.Write(d, at, len);
					else if (name == "IEND") break;
					p = at + len + 4;
				}
				int ch = type == 0 ? 1 : type == 2 ? 3 : type == 3 ? 1 : type == 4 ? 2 : type == 6 ? 4 : 0;
				// Any image that is not 8-bit and non-interlaced gives null here, unlike Unity's
				// LoadImage, which also reads JPEG data.
				if (depth != 8 || interlace != 0 || ch == 0 || w <= 0 || h <= 0) return null;
				MemoryStream raw = new MemoryStream();
				idat.Position = 0;
				using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
				byte[] f = raw.ToArray();
				int stride = w * ch;
				if (f.Length < h * (stride + 1)) return null;
				byte[] prev = new byte[stride], cur = new byte[stride];
				byte[] o = new byte[w * h * 4];
				for (int y = 0; y < h; y++)
				{
					int filter = f[y * (stride + 1)];
					Array.Copy(f, y * (stride + 1) + 1, cur, 0, stride);
					for (int i = 0; i < stride; i++)
					{
						int a = i >= ch ? cur[i - ch] : 0, b = prev[i], c = i >= ch ? prev[i - ch] : 0;
						int add = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? Paeth(a, b, c) : 0;
						cur[i] = (byte)(cur[i] + add);
					}
					int row = (h - 1 - y) * w * 4;
					for (int x = 0; x < w; x++)
					{
						int q = row + x * 4, s = x * ch;
						if (type == 3)
						{
							int k = cur[s];
							o[q] = palette[k * 3]; o[q + 1] = palette[k * 3 + 1]; o[q + 2] = palette[k * 3 + 2];
							o[q + 3] = trns != null && k < trns.Length ? trns[k] : (byte)255;
						}
						else
						{
							bool grey = ch < 3;
							o[q] = cur[s]; o[q + 1] = cur[grey ? s : s + 1]; o[q + 2] = cur[grey ? s : s + 2];
							o[q + 3] = ch == 2 ? cur[s + 1] : ch == 4 ? cur[s + 3] : (byte)255;
						}
					}
					byte[] t = prev; prev = cur; cur = t;
				}
				alpha = type == 4 || type == 6 || trns != null;
				return o;
			}
			catch (Exception)
			{
				return null;
			}
		}

		static int Paeth(int a, int b, int c)
		{
			int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
		}

		static void Chunk(Stream o, string name, byte[] data)
		{
			byte[] b = new byte[12 + data.Length];
			Put(b, 0, (uint)data.Length);
			Encoding.ASCII.GetBytes(name, 0, 4, b, 4);
			Array.Copy(data, 0, b, 8, data.Length);
			Put(b, 8 + data.Length, Crc(b, 4, 4 + data.Length));
			o.Write(b, 0, b.Length);
		}

		static uint Crc(byte[] b, int start, int count)
		{
			if (s_crc == null)
			{
				uint[] t = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					t[n] = c;
				}
				s_crc = t;
			}
			uint r = 0xFFFFFFFFu;
			for (int i = start; i < start + count; i++) r = s_crc[(r ^ b[i]) & 0xFF] ^ (r >> 8);
			return r ^ 0xFFFFFFFFu;
		}

		static void Put(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static uint Get(byte[] b, int at) { return (uint)(b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]); }
		static byte[] Sub(byte[] b, int at, int len) { byte[] r = new byte[len]; Array.Copy(b, at, r, 0, len); return r; }
	}
}
