using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// Helpers more than one test class uses.
static class Shared
{
	// A new folder name under the system's temp folder (not made yet).
	internal static string TempDir() { return Path.Combine(Path.GetTempPath(), "showroom-tests", Guid.NewGuid().ToString("N")); }

	internal static void AssertNear(Vector3 expected, Vector3 actual, float within = 1e-4f)
	{
		Assert.True((expected - actual).magnitude < within, expected + " != " + actual);
	}

	// The mouse at x, y, down or up, for a frame.
	internal static void Mouse(float x, float y, bool down)
	{
		Input.mousePosition = new Vector3(x, y, 0f);
		Input.SetMouseButton(0, down);
		Host.Step();
	}

	// Frames until done (a server on another thread answers), for ten seconds at most.
	internal static void StepUntil(Func<bool> done)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!done() && watch.Elapsed.TotalSeconds < 10) { Host.Step(0.05f); Thread.Sleep(2); }
		Assert.True(done());
	}
}
