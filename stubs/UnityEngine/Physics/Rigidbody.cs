// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's Rigidbody, written from the project's calls.
using System;

namespace UnityEngine
{
	public enum ForceMode { VelocityChange = 2 }

	// AddForce changes its velocity and gravity pulls it; each frame it moves as a ball as wide as the
	// smallest side of its collider's bounds, stopping at and sliding along other colliders.
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;

		// VelocityChange, the only mode: the force is added to the velocity as it is.
		public void AddForce(Vector3 force, ForceMode mode) {
			velocity += force;
		}

		internal override void OnEngineUpdate() {
			Vector3 a = Vector3.zero;
			float dt = Time.deltaTime;
			if (dt <= 0f) {
				return;
			}
			if (useGravity) {
				a += Physics.gravity;
			}
			velocity += a * dt;
			Collider own = GetComponent<Collider>();
			Vector3 from = Vector3.zero, ext = Vector3.zero;
			if (own != null) {
				Bounds b = own.bounds;
				from = b.center - transform.position;
				ext = b.extents;
			}
			float r = Mathf.Min(ext.x, Mathf.Min(ext.y, ext.z));
			Physics.Sweep(transform, velocity * dt, new Vector3[] { from }, (s, n) => r, ref velocity);
		}
	}
}
