// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's CharacterController, written from the project's calls.
using System;

namespace UnityEngine
{
	// An upright capsule that Move walks through the scene, stopping at colliders and sliding along them.
	public class CharacterController : Collider
	{
		public Vector3 center;
		public float height = 2f;
		public float radius = 0.5f;

		// World centre, radius and half height.
		Vector3 Shape(out float r, out float half) {
			Vector3 s = transform.lossyScale;
			r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
			half = Mathf.Max(height * Mathf.Abs(s.y) * 0.5f, r);
			return transform.TransformPoint(center);
		}

		internal override void LocalBox(out Vector3 c, out Vector3 s) {
			c = center;
			s = new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius);
		}

		internal override bool RayTest(Ray ray, float maxDistance, out RaycastHit hit) {
			float r, half;
			Vector3 c = Shape(out r, out half), up = Vector3.up * (half - r);
			return CapsuleTest(ray, maxDistance, c - up, c + up, r, out hit);
		}

		// Rays from the bottom, middle and top of the axis; the capsule's reach from a point h above its
		// centre towards n is r + (half - r) |n.y| - h n.y.
		public CollisionFlags Move(Vector3 motion) {
			float r, half;
			Vector3 c = Shape(out r, out half) - transform.position, up = Vector3.up * (half - r), v = Vector3.zero;
			return Physics.Sweep(transform, motion, new Vector3[] { c - up, c, c + up },
				(s, n) => r + (half - r) * Mathf.Abs(n.y) - (s.y - c.y) * n.y, ref v);
		}
	}
}
