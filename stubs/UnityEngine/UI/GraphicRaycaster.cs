// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's GraphicRaycaster, written from the project's calls.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	// Hits the raycast-target Graphics of its canvas whose screen rect holds the pointer, topmost
	// (last in hierarchy order) first.
	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : MonoBehaviour
	{
		public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			Canvas canvas = GetComponent<Canvas>();
			if (canvas == null || !canvas.isActiveAndEnabled) return;
			Graphic[] all = GetComponentsInChildren<Graphic>();
			for (int i = all.Length - 1; i >= 0; i--)
			{
				Graphic g = all[i];
				if (!g.raycastTarget || !g.isActiveAndEnabled || g.GetComponentInParent<Canvas>() != canvas || !g.Contains(eventData.position)) continue;
				resultAppendList.Add(new RaycastResult { gameObject = g.gameObject, module = this, depth = i, screenPosition = eventData.position });
			}
		}
	}
}
