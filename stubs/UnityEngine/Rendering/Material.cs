// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's Material and Shader, written from the project's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static Dictionary<string, Shader> s_found = new Dictionary<string, Shader>();

		// Any name gives a shader of that name (the same one each time).
		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			Shader s;
			if (!s_found.TryGetValue(name, out s) || s == null) s_found[name] = s = new Shader { name = name };
			return s;
		}
	}

	// Named properties kept in dictionaries; color is "_Color" (white until set, as in the usual shaders).
	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, Color> m_colors = new Dictionary<string, Color> { { "_Color", Color.white } };
		Dictionary<string, float> m_floats = new Dictionary<string, float>();
		public Texture mainTexture;
		internal Renderer m_owner;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			m_colors = new Dictionary<string, Color>(source.m_colors);
			m_floats = new Dictionary<string, float>(source.m_floats);
			mainTexture = source.mainTexture;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetColor(string name, Color value) { m_colors[name] = value; }
		public Color GetColor(string name) { Color c; return m_colors.TryGetValue(name, out c) ? c : default(Color); }
		public void SetFloat(string name, float value) { m_floats[name] = value; }
		public float GetFloat(string name) { float f; return m_floats.TryGetValue(name, out f) ? f : 0f; }
	}
}
