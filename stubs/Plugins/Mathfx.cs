// Stand-in for the outside Mathfx plug-in (stubs/Plugins): easing helpers written from the project's calls.
using System;
using UnityEngine;

public static class Mathfx
{
	// Smoothstep: slow at both ends.
	public static float Hermite(float start, float end, float value)
	{
		value = Mathf.Clamp(value, 0f, 1f);
		return start + (end - start) * value * value * (3f - 2f * value);
	}

	// Fast start, slow end.
	public static float Sinerp(float start, float end, float value)
	{
		value = Mathf.Clamp(value, 0f, 1f);
		return start + (end - start) * (float)Math.Sin(value * Math.PI * 0.5);
	}

	// Slow start, fast end.
	public static float Coserp(float start, float end, float value)
	{
		value = Mathf.Clamp(value, 0f, 1f);
		return start + (end - start) * (1f - (float)Math.Cos(value * Math.PI * 0.5));
	}

	// A spring that overshoots the end and settles on it.
	public static float Berp(float start, float end, float value)
	{
		value = Mathf.Clamp(value, 0f, 1f);
		float k = 1f - (float)(Math.Cos(value * Math.PI * 2.5) * Math.Pow(1f - value, 2.2));
		return start + (end - start) * k;
	}

	// 0..1 to 0..1: falls onto 1, then bounces off it in smaller and smaller hops.
	public static float Bounce(float x)
	{
		x = Mathf.Clamp(x, 0f, 1f);
		if (x < 0.4f) return x * x / 0.16f;
		float a = 0.4f, b = 0.7f, h = 0.25f;
		if (x > 0.9f) { a = 0.9f; b = 1f; h = 0.015f; }
		else if (x > 0.7f) { a = 0.7f; b = 0.9f; h = 0.06f; }
		x = (x - a) / (b - a);
		return 1f - h * 4f * x * (1f - x);
	}
}
