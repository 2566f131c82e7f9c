// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's LineRenderer, written from the project's calls.
using System;

namespace UnityEngine
{
	// Nothing is drawn: the line keeps its points, widths and colours.
	public sealed class LineRenderer : Renderer
	{
		Vector3[] m_positions = new Vector3[0];

		// Stand-in extras for hosts and tests: what the line holds.
		public Vector3[] positions { get { return (Vector3[])m_positions.Clone(); } }
		public float startWidth { get; private set; }
		public float endWidth { get; private set; }
		public Color startColor { get; private set; }
		public Color endColor { get; private set; }

		public void SetVertexCount(int count)
		{
			Array.Resize(ref m_positions, count);
		}
		public void SetPosition(int index, Vector3 position)
		{
			m_positions[index] = position;
		}
		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}
		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}
	}
}
