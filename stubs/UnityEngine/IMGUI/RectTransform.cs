// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's RectTransform, written from the project's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// anchoredPosition is read from and written to localPosition: localPosition = anchor reference point
	// (the pivot's place inside the anchors, within the parent's rect) + anchoredPosition.
	public class RectTransform : Transform
	{
		public enum Edge { Left, Right, Top, Bottom }

		internal Vector2 m_anchorMin = new Vector2(0.5f, 0.5f), m_anchorMax = new Vector2(0.5f, 0.5f), m_pivot = new Vector2(0.5f, 0.5f), m_sizeDelta = new Vector2(100f, 100f);

		public Vector2 anchorMin { get { return m_anchorMin; } set { Change(() => m_anchorMin = value); } }
		public Vector2 anchorMax { get { return m_anchorMax; } set { Change(() => m_anchorMax = value); } }
		public Vector2 pivot { get { return m_pivot; } set { Change(() => m_pivot = value); } }
		public Vector2 sizeDelta { get { Sync(); return m_sizeDelta; } set { Change(() => m_sizeDelta = value); } }

		public Rect rect
		{
			get
			{
				Sync();
				Vector2 p = ParentSize();
				float w = p.x * (m_anchorMax.x - m_anchorMin.x) + m_sizeDelta.x, h = p.y * (m_anchorMax.y - m_anchorMin.y) + m_sizeDelta.y;
				return new Rect(-m_pivot.x * w, -m_pivot.y * h, w, h);
			}
		}

		public Vector2 anchoredPosition
		{
			get { Vector3 l = localPosition; Vector2 a = AnchorPoint(); return new Vector2(l.x - a.x, l.y - a.y); }
			set { Vector2 a = AnchorPoint(); localPosition = new Vector3(a.x + value.x, a.y + value.y, localPosition.z); }
		}

		public Vector3 anchoredPosition3D
		{
			get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
			set { Vector2 a = AnchorPoint(); localPosition = new Vector3(a.x + value.x, a.y + value.y, value.z); }
		}

		// Bottom-left, top-left, top-right, bottom-right, in world space.
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			Rect r = rect;
			fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y, 0f));
			fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0f));
			fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0f));
			fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0f));
		}

		Vector2 ParentSize()
		{
			RectTransform p = parent as RectTransform;
			if (p == null) return Vector2.zero;
			Rect r = p.rect;
			return new Vector2(r.width, r.height);
		}

		Vector2 AnchorPoint()
		{
			RectTransform p = parent as RectTransform;
			if (p == null) return Vector2.zero;
			Rect r = p.rect;
			return new Vector2(r.x + r.width * Mathf.Lerp(m_anchorMin.x, m_anchorMax.x, m_pivot.x), r.y + r.height * Mathf.Lerp(m_anchorMin.y, m_anchorMax.y, m_pivot.y));
		}

		// A root canvas drives its own rect from the screen.
		void Sync()
		{
			Canvas c = GetComponent<Canvas>();
			if (c != null) c.Drive(this);
		}

		// Applies a change of anchors, pivot or size keeping the anchoredPosition of this rect and of
		// every rect below it, as Unity does.
		internal void Change(Action set)
		{
			List<RectTransform> all = new List<RectTransform>();
			Collect(this, all);
			Vector2[] kept = new Vector2[all.Count];
			for (int i = 0; i < all.Count; i++) kept[i] = all[i].anchoredPosition;
			set();
			for (int i = 0; i < all.Count; i++) all[i].anchoredPosition = kept[i];
		}

		static void Collect(Transform t, List<RectTransform> all)
		{
			RectTransform rt = t as RectTransform;
			if (rt == null) return;
			all.Add(rt);
			for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), all);
		}
	}
}
