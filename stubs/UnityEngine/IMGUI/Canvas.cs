// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's Canvas, written from the project's calls.
using System;

namespace UnityEngine
{
	// A root canvas is screen space: its rect is Screen.width x Screen.height (divided by scaleFactor,
	// scaled back by its localScale) with its bottom-left corner at the screen origin.
	[RequireComponent(typeof(RectTransform))]
	public class Canvas : Behaviour
	{
		float m_scaleFactor = 1f;
		static bool s_driving;

		public float scaleFactor { get { return m_scaleFactor; } set { m_scaleFactor = value; Drive(null); } }

		public static void ForceUpdateCanvases()
		{
			foreach (Canvas c in FindObjectsOfType<Canvas>()) c.Drive(null);
		}

		internal override void OnEngineUpdate()
		{
			Drive(null);
		}

		internal void Drive(RectTransform rt)
		{
			if (s_driving) return;
			Transform p = transform.parent;
			if (p != null && p.GetComponentInParent<Canvas>() != null) return;
			if (rt == null) rt = transform as RectTransform ?? gameObject.AddComponent<RectTransform>();
			float s = m_scaleFactor;
			Vector2 size = new Vector2(Screen.width / s, Screen.height / s), half = new Vector2(0.5f, 0.5f);
			Vector3 pos = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f), scale = new Vector3(s, s, s);
			if (rt.m_sizeDelta == size && rt.m_anchorMin == Vector2.zero && rt.m_anchorMax == Vector2.zero && rt.m_pivot == half
				&& rt.localPosition == pos && rt.localScale == scale && rt.localRotation == Quaternion.identity) return;
			s_driving = true;
			try
			{
				rt.Change(() => { rt.m_sizeDelta = size; rt.m_anchorMin = rt.m_anchorMax = Vector2.zero; rt.m_pivot = half; });
				rt.localPosition = pos;
				rt.localRotation = Quaternion.identity;
				rt.localScale = scale;
			}
			finally { s_driving = false; }
		}
	}
}
