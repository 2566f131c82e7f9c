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
		public bool isGrounded { get; private set; }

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

		public CollisionFlags Move(Vector3 motion) {
			CollisionFlags flags = CollisionFlags.None;
			for (int i = 0; i < 3 && motion.sqrMagnitude > 1e-12f; i++) {
				float len = motion.magnitude, go = len, r, half;
				Vector3 dir = motion / len, normal = Vector3.zero, c = Shape(out r, out half);
				bool blocked = false;
				// Rays from the bottom, middle and top of the axis; ext is the distance from the ray's
				// start to the capsule's surface along dir.
				for (int k = -1; k <= 1; k++) {
					float s = k * (half - r), ext = r + (half - r - (dir.y < 0f ? -s : s)) * Mathf.Abs(dir.y);
					RaycastHit hit;
					if (Physics.Cast(new Ray(c + Vector3.up * s, dir), out hit, go + ext, -1, transform) && hit.distance - ext < go) {
						go = Mathf.Max(0f, hit.distance - ext);
						normal = hit.normal;
						blocked = true;
					}
				}
				transform.position += dir * go;
				if (!blocked) {
					break;
				}
				flags |= normal.y > 0.7f ? CollisionFlags.Below : normal.y < -0.7f ? CollisionFlags.Above : CollisionFlags.Sides;
				motion = dir * (len - go);
				motion -= normal * Vector3.Dot(motion, normal);
			}
			isGrounded = (flags & CollisionFlags.Below) != 0;
			return flags;
		}
	}
}
