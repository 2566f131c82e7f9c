// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's Light, ReflectionProbe and Gizmos, written from the project's calls.
using System;

namespace UnityEngine
{
	public sealed class Light : Behaviour
	{
		public float intensity = 1f;
		public float range = 10f;
		public float spotAngle = 30f;
	}

	public sealed class ReflectionProbe : Behaviour
	{
		// Stand-in extra for hosts and tests: how many times RenderProbe was called.
		public int renderCount { get; private set; }

		// Nothing is drawn; the render is counted and its id returned.
		public int RenderProbe()
		{
			return ++renderCount;
		}
	}

	// Editor drawing: the state is kept, nothing is drawn.
	public static class Gizmos
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}
		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}
		public static void DrawFrustum(Vector3 center, float fov, float maxRange, float minRange, float aspect)
		{
		}
	}
}
