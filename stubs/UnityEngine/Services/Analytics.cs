// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's UnityEngine.Analytics, written from the project's calls.
// Each custom event is recorded in Analytics.events (for hosts and tests) and logged with Debug.Log.
using System;
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok, InvalidData }

	public static class Analytics
	{
		public static readonly List<KeyValuePair<string, Dictionary<string, object>>> events = new List<KeyValuePair<string, Dictionary<string, object>>>();

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			if (string.IsNullOrEmpty(customEventName)) return AnalyticsResult.InvalidData;
			Dictionary<string, object> data = eventData != null ? new Dictionary<string, object>(eventData) : new Dictionary<string, object>();
			lock (events) events.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, data));
			List<string> parts = new List<string>();
			foreach (KeyValuePair<string, object> p in data) parts.Add(p.Key + "=" + p.Value);
			Debug.Log("[Analytics] " + customEventName + " {" + string.Join(", ", parts) + "}");
			return AnalyticsResult.Ok;
		}
	}
}
