// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's ScrollRect and LayoutElement, written from the project's calls.
using System;

namespace UnityEngine.UI
{
	// Vertical only: 0 shows the bottom of content, 1 its top, within this object's rect.
	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
		public Scrollbar verticalScrollbar;
		float m_position = 1f, m_bar;

		public float verticalNormalizedPosition
		{
			get
			{
				float vMin, vMax, cMin, cMax;
				if (!Ranges(out vMin, out vMax, out cMin, out cMax)) return m_position;
				float hidden = (cMax - cMin) - (vMax - vMin);
				if (hidden <= 0f) return vMin > cMin ? 1f : 0f;
				return (vMin - cMin) / hidden;
			}
			set
			{
				m_position = value;
				float vMin, vMax, cMin, cMax;
				if (Ranges(out vMin, out vMax, out cMin, out cMax))
				{
					float dy = vMin - value * ((cMax - cMin) - (vMax - vMin)) - cMin;
					content.position += transform.TransformVector(new Vector3(0f, dy, 0f));
				}
				if (verticalScrollbar != null) { verticalScrollbar.value = value; m_bar = verticalScrollbar.value; }
			}
		}

		// The scrollbar and the content follow each other, as the scrollbar's listener does in Unity.
		void LateUpdate()
		{
			if (verticalScrollbar == null) return;
			if (verticalScrollbar.value != m_bar) verticalNormalizedPosition = verticalScrollbar.value;
			else if (content != null) { verticalScrollbar.value = verticalNormalizedPosition; m_bar = verticalScrollbar.value; }
		}

		// Vertical extents of this rect and of content's corners, in this object's local space.
		bool Ranges(out float vMin, out float vMax, out float cMin, out float cMax)
		{
			vMin = vMax = cMin = cMax = 0f;
			RectTransform view = transform as RectTransform;
			if (content == null || view == null) return false;
			Rect r = view.rect;
			vMin = r.y;
			vMax = r.y + r.height;
			Vector3[] c = new Vector3[4];
			content.GetWorldCorners(c);
			cMin = float.MaxValue;
			cMax = float.MinValue;
			foreach (Vector3 w in c)
			{
				float y = transform.InverseTransformPoint(w).y;
				cMin = Mathf.Min(cMin, y);
				cMax = Mathf.Max(cMax, y);
			}
			return true;
		}
	}

	public class LayoutElement : MonoBehaviour
	{
	}
}
