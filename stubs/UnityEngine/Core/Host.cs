// Part of the engine stand-in (stubs/UnityEngine): the frame loop and lifecycle that Unity's player runs, stepped by a host
// (example/ or a test) instead of by the engine. Messages are found by name, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static List<GameObject> s_objects = new List<GameObject>();
		static List<Coroutine> s_coroutines = new List<Coroutine>();
		static List<InvokeItem> s_invokes = new List<InvokeItem>();
		static List<KeyValuePair<Object, float>> s_destroy = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, Action> s_levels = new Dictionary<string, Action>();
		static List<string> s_levelOrder = new List<string>();
		static Dictionary<(Type, string), MethodInfo[]> s_methods = new Dictionary<(Type, string), MethodInfo[]>();
		static List<GameObject> s_deferred;
		static string s_pendingLevel;

		// Exceptions thrown by the project's code during messages, logged as Unity does; kept for hosts and tests.
		public static readonly List<Exception> exceptions = new List<Exception>();
		public static bool quitRequested;

		class InvokeItem { public MonoBehaviour owner; public string method; public float due, repeat; }

		// Clears the scene, time, input, screen size, reachability and pending work, as a fresh player start
		// (persistentDataPath stays, as a device's storage does).
		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray()) {
				go.m_destroyed = true;
				foreach (Component c in go.m_components) c.m_destroyed = true;
			}
			s_objects.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_destroy.Clear();
			s_deferred = null;
			s_pendingLevel = null;
			exceptions.Clear();
			// Hosts may call Step with any dt, and FixedUpdate still runs exactly once per Step.
			// Unity instead calls it zero or more times a frame, at its fixed time step.
			quitRequested = false;
			Time.Reset();
			Input.Reset();
			Application.Reset();
		}

		public static void RegisterLevel(string name, Action build)
		{
			if (!s_levels.ContainsKey(name)) s_levelOrder.Add(name);
			s_levels[name] = build;
		}

		internal static int LevelIndex(string name) { return s_levelOrder.IndexOf(name); }
		internal static bool RequestLevel(string name)
		{
			if (name == null || !s_levels.ContainsKey(name)) return false;
			s_pendingLevel = name;
			return true;
		}
		internal static bool levelPending { get { return s_pendingLevel != null; } }

		// Scene building: objects made between BeginScene and EndScene wake together at EndScene, as a loaded scene does.
		public static void BeginScene() { if (s_deferred == null) s_deferred = new List<GameObject>(); }

		public static void EndScene()
		{
			if (s_deferred == null) return;
			List<GameObject> built = s_deferred;
			s_deferred = null;
			foreach (GameObject go in built)
				if (!go.m_destroyed && go.activeInHierarchy) ActivateOne(go);
		}

		public static void Run(float seconds, float dt = 1f / 60f)
		{
			for (float t = 0f; t < seconds - 1e-5f; t += dt) Step(dt);
		}

		// One frame, in Unity's order.
		public static void Step(float dt = 1f / 60f)
		{
			Application.mainThread = System.Threading.Thread.CurrentThread;
			Time.Advance(dt);
			if (s_pendingLevel != null) LoadPendingLevel();

			foreach (MonoBehaviour b in Behaviours())
				if (!b.m_started && b.isActiveAndEnabled && !b.m_destroyed) {
					b.m_started = true;
					object r = Call(b, "Start", null, false);
					if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r, "Start");
				}
			foreach (MonoBehaviour b in Behaviours())
				if (b.m_started && b.isActiveAndEnabled && !b.m_destroyed) Call(b, "FixedUpdate", null, false);
			foreach (MonoBehaviour b in Behaviours())
				if (b.m_started && b.isActiveAndEnabled && !b.m_destroyed) Call(b, "Update", null, false);

			RunInvokes();
			RunCoroutines(false);

			foreach (GameObject go in s_objects.ToArray()) {
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_components.ToArray())
					if (!c.m_destroyed && !(c is MonoBehaviour) && (!(c is Behaviour) || ((Behaviour)c).m_enabled)) c.OnEngineUpdate();
			}

			foreach (MonoBehaviour b in Behaviours())
				if (b.m_started && b.isActiveAndEnabled && !b.m_destroyed) Call(b, "LateUpdate", null, false);

			GUI.BeginFrame();
			// OnGUI is called once per Step here. Unity calls it several times a frame, once for
			// each GUI event such as layout and repaint.
			foreach (MonoBehaviour b in Behaviours())
				if (b.isActiveAndEnabled && !b.m_destroyed) Call(b, "OnGUI", null, false);
			GUI.EndFrame();

			RunCoroutines(true);
			RunDestroys();
			Input.EndFrame();
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects.ToArray()) {
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_components)
					if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			}
			return list;
		}

		internal static IEnumerable<GameObject> AllGameObjects() { return s_objects.ToArray(); }

		internal static int RootIndex(Transform t)
		{
			int i = 0;
			foreach (GameObject go in s_objects) {
				if (go.m_transform == t) return i;
				if (go.m_transform.m_parent == null) i++;
			}
			return -1;
		}

		internal static void Register(GameObject go)
		{
			s_objects.Add(go);
			if (s_deferred != null) s_deferred.Add(go);
		}

		// A new hierarchy (Instantiate) wakes unless a scene is being built.
		internal static void OnCreated(GameObject root)
		{
			if (s_deferred == null && root.activeInHierarchy) Activate(root);
		}

		internal static void AwakeComponent(Component c)
		{
			if (s_deferred != null) return;
			WakeComponent(c);
		}

		static void WakeComponent(Component c)
		{
			if (!c.m_awoken) {
				c.m_awoken = true;
				if (c is MonoBehaviour) Call(c, "Awake", null, false);
			}
			if (!c.m_destroyed && c.m_gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).m_enabled) && !c.m_enableCalled) {
				c.m_enableCalled = true;
				if (c is MonoBehaviour) Call(c, "OnEnable", null, false);
			}
		}

		static void ActivateOne(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
				if (!c.m_destroyed && go.activeInHierarchy) WakeComponent(c);
		}

		// The GameObject became active in the hierarchy: Awake and OnEnable down its tree.
		internal static void Activate(GameObject go)
		{
			if (s_deferred != null || go.m_destroyed || !go.activeInHierarchy) return;
			ActivateOne(go);
			foreach (Transform child in go.m_transform.m_children.ToArray())
				if (child.m_gameObject.m_activeSelf) Activate(child.m_gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray()) DisableComponent(c);
			foreach (Transform child in go.m_transform.m_children.ToArray())
				if (child.m_gameObject.m_activeSelf) Deactivate(child.m_gameObject);
		}

		internal static void EnableComponent(Behaviour b) { if (s_deferred == null) WakeComponent(b); }

		internal static void DisableComponent(Component c)
		{
			if (c.m_enableCalled) {
				c.m_enableCalled = false;
				if (c is MonoBehaviour) Call(c, "OnDisable", null, false);
			}
			if (c is MonoBehaviour && !c.m_gameObject.activeInHierarchy) StopCoroutines((MonoBehaviour)c, co => true);
		}

		// Messages ------------------------------------------------------------------------------

		// found[n] is the first method of that name taking n parameters (0 or 1), or null.
		static MethodInfo[] Methods(Type type, string name)
		{
			MethodInfo[] found;
			if (s_methods.TryGetValue((type, name), out found)) return found;
			MethodInfo none = null, one = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == 0 && none == null) none = m;
					if (n == 1 && one == null) one = m;
				}
			}
			found = new MethodInfo[] { none, one };
			s_methods[(type, name)] = found;
			return found;
		}

		// Calls a message on one component; exceptions are logged as Unity does. Returns the method's result.
		internal static object Call(Component c, string name, object arg, bool with_arg)
		{
			return Call(c, Methods(c.GetType(), name), arg, with_arg);
		}

		static object Call(Component c, MethodInfo[] m, object arg, bool with_arg)
		{
			int n = (with_arg || arg != null) && m[1] != null || m[0] == null ? 1 : 0;
			MethodInfo method = m[n];
			if (method == null) return null;
			object[] args = n == 0 ? null : new object[] { Coerce(arg, method.GetParameters()[0]) };
			try {
				return method.Invoke(c, args);
			} catch (TargetInvocationException e) {
				Report(e.InnerException ?? e);
			} catch (ArgumentException e) {
				Report(e);
			}
			return null;
		}

		static object Coerce(object arg, ParameterInfo p)
		{
			if (arg == null && p.ParameterType.IsValueType) return Activator.CreateInstance(p.ParameterType);
			return arg;
		}

		internal static void Report(Exception e)
		{
			exceptions.Add(e);
			Debug.LogException(e);
		}

		internal static bool SendMessageTo(GameObject go, string name, object arg)
		{
			bool received = false;
			foreach (Component c in go.m_components.ToArray()) {
				if (c.m_destroyed || !(c is MonoBehaviour)) continue;
				MethodInfo[] m = Methods(c.GetType(), name);
				if (m[0] == null && m[1] == null) continue;
				received = true;
				Call(c, m, arg, arg != null);
			}
			return received;
		}

		// Coroutines ---------------------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!owner.m_gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_owner = owner;
			co.m_routine = routine;
			co.m_method = method;
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
				if (co.m_owner == (object)owner && which(co)) Finish(co);
		}

		static void Finish(Coroutine co)
		{
			co.m_done = true;
			s_coroutines.Remove(co);
		}

		static void Advance(Coroutine co)
		{
			while (!co.m_done) {
				IEnumerator top = co.m_stack.Peek();
				bool moved;
				try {
					moved = top.MoveNext();
				} catch (Exception e) {
					Report(e);
					Finish(co);
					return;
				}
				if (!moved) {
					co.m_stack.Pop();
					if (co.m_stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.m_stack.Push((IEnumerator)y); continue; }
				co.m_wait = y;
				co.m_waitFrame = Time.frameCount;
				co.m_waitUntil = y is WaitForSeconds ? Time.time + ((WaitForSeconds)y).m_seconds : 0f;
				return;
			}
		}

		static bool Ready(Coroutine co, bool end_of_frame)
		{
			object y = co.m_wait;
			if (y is WaitForEndOfFrame) return end_of_frame;
			if (end_of_frame) return false;
			if (y is WaitForSeconds) return Time.time >= co.m_waitUntil - 1e-5f;
			if (y is Coroutine) return ((Coroutine)y).m_done;
			if (y is CustomYieldInstruction) return !((CustomYieldInstruction)y).keepWaiting;
			if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
			return Time.frameCount > co.m_waitFrame;
		}

		static void RunCoroutines(bool end_of_frame)
		{
			foreach (Coroutine co in s_coroutines.ToArray()) {
				if (co.m_done) continue;
				if (co.m_owner.m_destroyed || !co.m_owner.m_gameObject.activeInHierarchy) { Finish(co); continue; }
				if (Ready(co, end_of_frame)) Advance(co);
			}
		}

		// Invoke ---------------------------------------------------------------------------------

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			s_invokes.Add(new InvokeItem { owner = owner, method = method, due = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeItem item in s_invokes.ToArray()) {
				if (item.owner.m_destroyed) { s_invokes.Remove(item); continue; }
				if (Time.time < item.due - 1e-5f || !s_invokes.Contains(item)) continue;
				if (item.repeat > 0f) item.due += item.repeat; else s_invokes.Remove(item);
				Call(item.owner, item.method, null, false);
			}
		}

		// Destroy --------------------------------------------------------------------------------

		internal static void ScheduleDestroy(Object obj, float t)
		{
			s_destroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> pair in s_destroy.ToArray()) {
				if (pair.Value > Time.time + 1e-5f) continue;
				s_destroy.Remove(pair);
				if (!Object.IsNull(pair.Key)) DestroyNow(pair.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject) DestroyGameObject((GameObject)obj);
			else if (obj is Component) DestroyComponent((Component)obj, true);
			else obj.m_destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.m_destroyed) return;
			foreach (Transform child in go.m_transform.m_children.ToArray()) DestroyGameObject(child.m_gameObject);
			foreach (Component c in go.m_components.ToArray()) DestroyComponent(c, false);
			go.m_destroyed = true;
			Transform t = go.m_transform;
			if (t.m_parent != null) t.m_parent.m_children.Remove(t);
			s_objects.Remove(go);
		}

		static void DestroyComponent(Component c, bool alone)
		{
			if (c.m_destroyed) return;
			if (alone && c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
			DisableComponent(c);
			if (c is MonoBehaviour) {
				if (c.m_awoken) Call(c, "OnDestroy", null, false);
				StopCoroutines((MonoBehaviour)c, co => true);
				CancelInvoke((MonoBehaviour)c, null);
			}
			c.m_destroyed = true;
			if (alone) c.m_gameObject.m_components.Remove(c);
		}

		// Levels ---------------------------------------------------------------------------------

		static void LoadPendingLevel()
		{
			string name = s_pendingLevel;
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.m_transform.m_parent == null && !go.m_dontDestroyOnLoad) DestroyGameObject(go);
			BeginScene();
			try {
				s_levels[name]();
			} finally {
				EndScene();
			}
			s_pendingLevel = null;
			Application.OnLevelLoaded(name);
			int index = LevelIndex(name);
			foreach (MonoBehaviour b in Behaviours())
				if (!b.m_destroyed) Call(b, "OnLevelWasLoaded", index, true);
		}

		// Sends a message to every behaviour of the active scene (application events such as OnApplicationQuit).
		public static void Broadcast(string message, object arg = null)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (!b.m_destroyed) Call(b, message, arg, arg != null);
		}
	}
}
