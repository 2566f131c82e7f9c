// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's Random, written from the project's calls.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_rng = new System.Random();

		// 0..1 inclusive.
		public static float value { get { return (float)(s_rng.Next(0x1000001) / (double)0x1000000); } }
		// Both ends inclusive.
		public static float Range(float min, float max) { return min + (max - min) * value; }
		// max exclusive; min when max <= min.
		public static int Range(int min, int max) { return max <= min ? min : s_rng.Next(min, max); }
	}
}
