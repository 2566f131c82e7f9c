using UnityEngine;

/// <summary>
/// Re-renders the reflection probes once the showroom has changed.
/// </summary>
public class ReflectionProbeManager : UnitySingleton<ReflectionProbeManager> {
	public void RenderProbes() {
		foreach (ReflectionProbe probe in FindObjectsOfType<ReflectionProbe>()) {
			probe.RenderProbe();
		}
	}
}
