// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's Rigidbody, written from the project's calls.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	// A point body: forces change its velocity, gravity pulls it, and each frame it moves until its own
	// collider's nearest side meets another collider, where the velocity into that surface is dropped.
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
			Vector3 step = velocity * dt;
			float len = step.magnitude;
			if (len <= 0f) {
				return;
			}
			Collider own = GetComponent<Collider>();
			Vector3 from = transform.position, ext = Vector3.zero;
			if (own != null) {
				Bounds b = own.bounds;
				from = b.center;
				ext = b.extents;
			}
			float r = Mathf.Min(ext.x, Mathf.Min(ext.y, ext.z));
			RaycastHit hit;
			if (Physics.Cast(new Ray(from, step), out hit, len + r, -1, transform)) {
				transform.position += step / len * Mathf.Max(0f, hit.distance - r);
				velocity -= hit.normal * Mathf.Min(0f, Vector3.Dot(velocity, hit.normal));
			} else {
				transform.position += step;
			}
		}
	}
}
