// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's EventSystem, PointerEventData, RaycastResult and StandaloneInputModule, written from the project's calls.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		static EventSystem s_current;

		public static EventSystem current { get { if (s_current == null) s_current = FindObjectOfType<EventSystem>(); return s_current; } }

		// Every active GraphicRaycaster, each one's hits topmost first.
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach (GraphicRaycaster r in FindObjectsOfType<GraphicRaycaster>())
				if (r.isActiveAndEnabled) r.Raycast(eventData, raycastResults);
		}
	}

	public class PointerEventData
	{
		public Vector2 position;

		public PointerEventData(EventSystem eventSystem) { }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
		public GraphicRaycaster module;
		public int depth;
		public Vector2 screenPosition;
	}

	// Mouse button 0 on UI controls: a press and release over the same control clicks a Button or a
	// Toggle; pressing or dragging on a Slider sets its value.
	public class StandaloneInputModule : MonoBehaviour
	{
		Selectable m_pressed;

		void Update()
		{
			Vector2 p = Input.mousePosition;
			if (Input.GetMouseButtonDown(0)) m_pressed = Under(p);
			if (m_pressed != null && Input.GetMouseButton(0)) m_pressed.Press(p, false);
			if (Input.GetMouseButtonUp(0))
			{
				if (m_pressed != null && Under(p) == m_pressed) m_pressed.Press(p, true);
				m_pressed = null;
			}
		}

		Selectable Under(Vector2 p)
		{
			EventSystem es = EventSystem.current;
			if (es == null) return null;
			PointerEventData d = new PointerEventData(es);
			d.position = p;
			List<RaycastResult> hits = new List<RaycastResult>();
			es.RaycastAll(d, hits);
			if (hits.Count == 0) return null;
			Selectable s = hits[0].gameObject.GetComponentInParent<Selectable>();
			return s != null && s.interactable && s.isActiveAndEnabled ? s : null;
		}
	}
}
