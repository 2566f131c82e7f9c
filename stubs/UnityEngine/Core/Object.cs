// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's Object, written from the project's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		static int s_nextId;
		int m_id;
		string m_name = "";
		internal bool m_destroyed;
		public HideFlags hideFlags;

		public Object() { m_id = ++s_nextId; }

		public int GetInstanceID() { return m_id; }

		public string name {
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return m_name; }
		internal virtual void SetName(string value) { m_name = value ?? ""; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool a_null = IsNull(a), b_null = IsNull(b);
			if (a_null || b_null) return a_null && b_null;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			if (other == null) return m_destroyed;
			Object o = other as Object;
			return (object)o != null && this == o;
		}

		public override int GetHashCode() { return m_id; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Host.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// allowDestroyingAssets is ignored in this stub, so any live object is destroyed; Unity
		/// refuses to destroy assets unless the flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { if (!IsNull(obj)) Host.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			// The root of the hierarchy is marked in this stub even when target sits lower down;
			// Unity only warns for a non-root GameObject and keeps nothing alive.
			if (go != null) go.transform.root.gameObject.m_dontDestroyOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		// Components of active GameObjects (and active GameObjects themselves), in creation order.
		public static Object[] FindObjectsOfType(Type type) { return Live(type, false).ToArray(); }

		// The live GameObjects and components of the type; those of inactive GameObjects too when 'inactive'.
		internal static List<Object> Live(Type type, bool inactive)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Host.AllGameObjects()) {
				if (go.m_destroyed || (!inactive && !go.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_components)
					if (!c.m_destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] found = FindObjectsOfType(typeof(T));
			T[] result = new T[found.Length];
			for (int i = 0; i < found.Length; i++) result[i] = (T)found[i];
			return result;
		}

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

		internal Object ShallowCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_id = ++s_nextId;
			return copy;
		}
	}

	// Copies objects as Instantiate does: GameObject hierarchies with their components, or plain assets.
	static class Cloner
	{
		public static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null) {
				Object asset = original.ShallowCopy();
				Dictionary<object, object> none = new Dictionary<object, object>();
				CopyFields(original, asset, original.GetType(), typeof(Object), none, true);
				asset.name = original.name + "(Clone)";
				return asset;
			}

			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CopyTree(source, null, map);
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map)) {
				Component c = pair.Key as Component;
				if (c != null) CopyFields(c, pair.Value, c.GetType(), typeof(Component), map, !(c is MonoBehaviour) || c.GetType().Assembly == typeof(Object).Assembly);
			}
			copy.name = source.name + "(Clone)";

			Transform t = copy.transform;
			if (position != null) { t.position = position.Value; t.rotation = rotation.Value; }
			Host.OnCreated(copy);
			return original is Component ? (Object)map[original] : copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name);
			go.m_activeSelf = source.m_activeSelf;
			go.layer = source.layer;
			go.tag = source.tag;
			go.isStatic = source.isStatic;
			map[source] = go;
			foreach (Component c in source.m_components) {
				if (c.m_destroyed) continue;
				Component nc;
				if (c is Transform) {
					nc = go.transform;
					if (nc.GetType() != c.GetType()) nc = go.ReplaceTransform(c.GetType());
				} else {
					nc = (Component)Activator.CreateInstance(c.GetType(), true);
					nc.m_gameObject = go;
					go.m_components.Add(nc);
				}
				if (c is Behaviour) ((Behaviour)nc).m_enabled = ((Behaviour)c).m_enabled;
				map[c] = nc;
			}
			Transform src_t = source.transform;
			if (parent != null) go.transform.AttachTo(parent);
			foreach (Transform child in src_t.m_children.ToArray())
				if (!child.gameObject.m_destroyed) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static bool IsSerialized(FieldInfo f, bool all_fields)
		{
			if (f.IsStatic || f.IsLiteral || f.IsNotSerialized) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			if (all_fields) return true;
			if (f.IsInitOnly) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		// Copies the fields of src into dst, pointing references into the copied hierarchy at the copies.
		public static void CopyFields(object src, object dst, Type type, Type stop, Dictionary<object, object> map, bool all_fields)
		{
			for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!IsSerialized(f, all_fields)) continue;
					if (t == typeof(Transform) || t.IsSubclassOf(typeof(Transform))) {
						if (f.Name == "m_parent" || f.Name == "m_children") continue;
					}
					f.SetValue(dst, CopyValue(f.GetValue(src), map, all_fields));
				}
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map, bool all_fields)
		{
			if (value == null) return null;
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate) return value;
			if (value is Array) {
				Array src = (Array)value;
				if (src.Rank != 1) return src.Clone();
				Array dst = Array.CreateInstance(type.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), map, all_fields), i);
				return dst;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList src = (IList)value;
				IList dst = (IList)Activator.CreateInstance(type);
				foreach (object item in src) dst.Add(CopyValue(item, map, all_fields));
				return dst;
			}
			if (type.IsValueType) {
				if (type.Namespace == "UnityEngine") return value;
				object boxed = value;
				object copy = Activator.CreateInstance(type);
				CopyFields(boxed, copy, type, null, map, all_fields);
				return copy;
			}
			// The map makes two fields that point at one serializable object point at one shared
			// copy in the clone; Unity's serializer turns them into separate copies unless
			// SerializeReference is used.
			if (type.IsSerializable && !(type.Namespace ?? "").StartsWith("System") && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) {
				if (map.TryGetValue(value, out mapped)) return mapped;
				object copy = Activator.CreateInstance(type, true);
				map[value] = copy;
				CopyFields(value, copy, type, null, map, all_fields);
				return copy;
			}
			// Values of any other reference type, such as dictionaries or classes without
			// Serializable, end up shared by original and clone here; Unity does not copy such
			// fields, so the clone keeps what its constructor set.
			return value;
		}
	}
}
