// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's Rigidbody, written from the project's calls.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	// Forces change its velocity and gravity pulls it; each frame it moves as a ball as wide as the
	// smallest side of its collider's bounds, stopping at and sliding along other colliders.
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;
		Vector3 m_accel;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
			if (isKinematic) {
				return;
			}
			if (mode == ForceMode.Force) {
				m_accel += force / mass;
			} else if (mode == ForceMode.Acceleration) {
				m_accel += force;
			} else {
				velocity += mode == ForceMode.Impulse ? force / mass : force;
			}
		}

		internal override void OnEngineUpdate() {
			Vector3 a = m_accel;
			m_accel = Vector3.zero;
			float dt = Time.deltaTime;
			if (isKinematic || dt <= 0f) {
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
