// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's UnityEvent and UnityAction, written from the project's calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	// One listener. Kept as target and method so that Instantiate, which points references into the
	// copied hierarchy at the copies, makes a copied event call the copied components.
	[Serializable]
	class Call
	{
		public object target;
		public MethodInfo method;
		public Type type;
		[NonSerialized] Delegate m_call;

		Call() { }

		public Call(Delegate d)
		{
			m_call = d;
			target = d.Target;
			method = d.Method;
			type = d.GetType();
		}

		public bool Is(Delegate d) { return ReferenceEquals(d.Target, target) && d.Method == method; }

		public Delegate Get()
		{
			if (m_call == null || !ReferenceEquals(m_call.Target, target)) m_call = Delegate.CreateDelegate(type, target, method);
			return m_call;
		}
	}

	[Serializable]
	public class UnityEvent
	{
		List<Call> m_calls = new List<Call>();

		public void AddListener(UnityAction call) { m_calls.Add(new Call(call)); }
		public void RemoveListener(UnityAction call) { m_calls.RemoveAll(c => c.Is(call)); }
		public void Invoke() { foreach (Call c in m_calls.ToArray()) ((UnityAction)c.Get())(); }
	}

	[Serializable]
	public class UnityEvent<T0>
	{
		List<Call> m_calls = new List<Call>();

		public void AddListener(UnityAction<T0> call) { m_calls.Add(new Call(call)); }
		public void RemoveListener(UnityAction<T0> call) { m_calls.RemoveAll(c => c.Is(call)); }
		public void Invoke(T0 arg0) { foreach (Call c in m_calls.ToArray()) ((UnityAction<T0>)c.Get())(arg0); }
	}
}
