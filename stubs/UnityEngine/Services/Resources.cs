// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's Resources, written from the project's calls.
// There is no Resources folder: the host registers what it would hold with Resources.Register(path, obj) (a stand-in
// extra; a GameObject is then kept out of the scene as a prefab is). FindObjectsOfTypeAll gives every live GameObject
// and component (active or not, prefabs included) and every registered object. AudioClip: only named by ResourceHandler5.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		public static void Register(string path, Object obj)
		{
			if (obj is GameObject) AssetBundle.Park((GameObject)obj);
			registered[path] = obj;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object obj;
			if (!registered.TryGetValue(path, out obj) || obj == null) return null;
			return systemTypeInstance == null || systemTypeInstance.IsInstanceOfType(obj) ? obj : null;
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> found = Object.Live(type, true);
			foreach (Object obj in registered.Values)
				if (obj != null && type.IsInstanceOfType(obj) && !found.Contains(obj)) found.Add(obj);
			return found.ToArray();
		}
	}
}
