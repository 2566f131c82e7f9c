// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's Physics queries, written from the project's calls.
using System;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		// Nearest hit of the ray on the enabled colliders of active objects in layerMask; a ray that starts
		// inside a collider does not hit it.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
			return Cast(ray, out hitInfo, maxDistance, layerMask, null);
		}

		// As Raycast, skipping the colliders of 'ignore' and its children (a body's own shape).
		internal static bool Cast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask, Transform ignore) {
			hit = new RaycastHit();
			bool found = false;
			ray = new Ray(ray.origin, ray.direction.normalized);
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) {
				if (!c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0 || (ignore != null && c.transform.IsChildOf(ignore))) {
					continue;
				}
				RaycastHit h;
				if (c.RayTest(ray, found ? hit.distance : maxDistance, out h)) {
					h.collider = c;
					hit = h;
					found = true;
				}
			}
			return found;
		}

		// Moves 'self' by motion, first along the vertical and then across: rays from the points 'starts'
		// (offsets from the position) find surfaces, each taken as a plane that the shape meets when the
		// ray has gone past it by the shape's reach towards it (reach(start, direction)) over the cosine
		// between motion and normal. The shape stops there, the rest of the motion slides along the
		// surface, and velocity loses its part into it.
		internal static CollisionFlags Sweep(Transform self, Vector3 motion, Vector3[] starts, Func<Vector3, Vector3, float> reach, ref Vector3 velocity) {
			CollisionFlags flags = CollisionFlags.None;
			foreach (Vector3 part in new Vector3[] { new Vector3(0f, motion.y, 0f), new Vector3(motion.x, 0f, motion.z) }) {
				Vector3 move = part;
				for (int i = 0; i < 3 && move.sqrMagnitude > 1e-12f; i++) {
					float len = move.magnitude, go = len;
					Vector3 dir = move / len, normal = Vector3.zero;
					foreach (Vector3 s in starts) {
						RaycastHit hit;
						if (Cast(new Ray(self.position + s, dir), out hit, float.PositiveInfinity, -1, self)) {
							float cos = -Vector3.Dot(dir, hit.normal), at = hit.distance - reach(s, -hit.normal) / cos;
							if (cos > 0.05f && at < go) {
								go = Mathf.Max(0f, at);
								normal = hit.normal;
							}
						}
					}
					self.position += dir * go;
					if (normal.sqrMagnitude == 0f) {
						break;
					}
					flags |= normal.y > 0.7f ? CollisionFlags.Below : normal.y < -0.7f ? CollisionFlags.Above : CollisionFlags.Sides;
					velocity -= normal * Mathf.Min(0f, Vector3.Dot(velocity, normal));
					move = dir * (len - go);
					move -= normal * Vector3.Dot(move, normal);
				}
			}
			return flags;
		}

		// Distance along a unit direction to where the ray enters a sphere; false from inside or on a miss.
		internal static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t) {
			Vector3 m = o - c;
			float b = Vector3.Dot(m, d), q = Vector3.Dot(m, m) - r * r, disc = b * b - q;
			t = -b - Mathf.Sqrt(Mathf.Max(disc, 0f));
			return q > 0f && b < 0f && disc >= 0f;
		}
	}
}
