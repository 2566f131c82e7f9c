// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's AssetBundle and AssetBundleRequest,
// written from the project's calls.
// A bundle file of the stand-in is UTF-8 text naming the GameObjects it holds, one a line (blank lines and lines
// starting with '#' are skipped):
//   NAME[; primitive cube|sphere|capsule|cylinder|plane|quad][; position X Y Z][; rotation X Y Z][; size X Y Z][; parent NAME]
// position and rotation (Euler degrees) are local, size is the local scale; parent puts the object under an earlier
// line's object. The objects without a parent are the bundle's assets, loaded by name (any case): name the main one
// after the bundle file ("car" in car.unity3d), as ResourceHandler5 loads the asset named like its bundle.
// A NAME the host registered with AssetBundle.RegisterPrefab(name, prefab) (a stand-in extra) gives that prefab.
// Data holding a NUL byte, or a line the format does not read, is not a bundle (WWW.assetBundle is then null).
// Loaded objects are kept out of the scene, as Unity keeps assets: under an inactive holder that survives level loads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	public class AssetBundleRequest : AsyncOperation
	{
	}

	public class AssetBundle : Object
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
		static GameObject holder;

		readonly List<string[]> lines = new List<string[]>();
		List<GameObject> assets;

		// Keeps a GameObject out of the scene (no updates, raycasts or finds) while Instantiate can still copy it.
		internal static void Park(GameObject go)
		{
			if (holder == null) {
				holder = new GameObject("Assets (stand-in)");
				holder.SetActive(false);
				holder.hideFlags = HideFlags.HideAndDontSave;
				DontDestroyOnLoad(holder);
			}
			go.transform.SetParent(holder.transform, false);
		}

		public static void RegisterPrefab(string name, GameObject prefab)
		{
			Park(prefab);
			prefabs[name] = prefab;
		}

		internal static AssetBundle FromBytes(byte[] data)
		{
			if (Array.IndexOf(data, (byte)0) >= 0) return null;
			AssetBundle bundle = new AssetBundle();
			foreach (string raw in Encoding.UTF8.GetString(data).Split('\n')) {
				string line = raw.Trim().TrimStart('\uFEFF');
				if (line == "" || line.StartsWith("#")) continue;
				string[] parts = line.Split(';');
				for (int i = 0; i < parts.Length; i++) parts[i] = parts[i].Trim();
				for (int i = 1; i < parts.Length; i++) {
					string[] w = parts[i].Split(' ', StringSplitOptions.RemoveEmptyEntries);
					if (parts[0] == "" || w.Length == 0 || (w[0] == "parent" || w[0] == "primitive" ? w.Length != 2 : Vec(w) == null)) {
						Debug.LogError("AssetBundle: not a bundle line: " + line);
						return null;
					}
				}
				bundle.lines.Add(parts);
			}
			return bundle;
		}

		static Vector3? Vec(string[] w)
		{
			float x, y, z;
			NumberStyles n = NumberStyles.Float;
			CultureInfo c = CultureInfo.InvariantCulture;
			if ((w[0] == "position" || w[0] == "rotation" || w[0] == "size") && w.Length == 4 && float.TryParse(w[1], n, c, out x) && float.TryParse(w[2], n, c, out y) && float.TryParse(w[3], n, c, out z))
				return new Vector3(x, y, z);
			return null;
		}

		// Builds the bundle's objects the first time they are asked for (again if they were destroyed).
		List<GameObject> Assets()
		{
			if (assets != null && assets.TrueForAll(a => a != null)) return assets;
			assets = new List<GameObject>();
			Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
			foreach (string[] parts in lines) {
				GameObject go;
				if (prefabs.TryGetValue(parts[0], out go) && go != null) {
					assets.Add(go);
					continue;
				}
				string primitive = null, parent = null;
				foreach (string p in parts) {
					string[] w = p.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					if (w[0] == "primitive") primitive = w[1];
					if (w[0] == "parent") parent = w[1];
				}
				go = primitive == null ? new GameObject(parts[0]) : GameObject.CreatePrimitive((PrimitiveType)Enum.Parse(typeof(PrimitiveType), primitive, true));
				go.name = parts[0];
				GameObject up;
				if (parent != null && made.TryGetValue(parent, out up)) go.transform.SetParent(up.transform, false);
				else {
					Park(go);
					assets.Add(go);
				}
				for (int i = 1; i < parts.Length; i++) {
					string[] w = parts[i].Split(' ', StringSplitOptions.RemoveEmptyEntries);
					Vector3? v = Vec(w);
					if (w[0] == "position") go.transform.localPosition = v.Value;
					if (w[0] == "rotation") go.transform.localEulerAngles = v.Value;
					if (w[0] == "size") go.transform.localScale = v.Value;
				}
				made[parts[0]] = go;
			}
			return assets;
		}

		public Object LoadAsset(string name, Type type)
		{
			foreach (GameObject go in Assets()) {
				if (!string.Equals(go.name, name, StringComparison.OrdinalIgnoreCase)) continue;
				if (type == null || type.IsInstanceOfType(go)) return go;
				if (typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			}
			return null;
		}

		public AssetBundleRequest LoadAllAssetsAsync()
		{
			Assets();
			AssetBundleRequest request = new AssetBundleRequest();
			request.isDone = true;
			return request;
		}
	}
}
