// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's LayerMask, written from the project's calls.
// Layers 0-31 carry Unity's built-in names; the host names more with SetLayerName.
namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		static readonly string[] s_layers = NewLayers();

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int mask) { LayerMask m = new LayerMask(); m.m_Mask = mask; return m; }

		static string[] NewLayers()
		{
			string[] a = new string[32];
			for (int i = 0; i < 32; i++) a[i] = i < s_names.Length ? s_names[i] : "";
			return a;
		}

		public static void SetLayerName(int layer, string name) { s_layers[layer] = name ?? ""; }

		// -1 for an unnamed layer.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			return System.Array.IndexOf(s_layers, layerName);
		}
		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? s_layers[layer] : ""; }

		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (string n in layerNames) {
				int l = NameToLayer(n);
				if (l >= 0) m |= 1 << l;
			}
			return m;
		}
	}
}
