// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's colliders, written from the project's calls.
using System;

namespace UnityEngine
{
	// The base shape is a box (LocalBox) hit-tested as an oriented box in the collider's local space.
	public class Collider : Component
	{
		public bool enabled = true;

		/// <summary>
		/// The box is built from the transform whether or not enabled is set, unlike Unity, where a
		/// disabled collider reports an empty bounds.
		/// </summary>
		public Bounds bounds {
			get {
				Vector3 c, s;
				LocalBox(out c, out s);
				Matrix4x4 m = transform.localToWorldMatrix;
				Bounds b = new Bounds(m.MultiplyPoint3x4(c), Vector3.zero);
				// The eight corners of the local box are mapped to world space and enclosed, so a
				// rotated or unevenly scaled sphere or capsule reports a box larger than its
				// shape, unlike Unity, whose bounds follow the collider's actual shape.
				for (int i = 0; i < 8; i++) {
					Vector3 k = new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f);
					b.Encapsulate(m.MultiplyPoint3x4(c + Vector3.Scale(s, k)));
				}
				return b;
			}
		}

		internal virtual void LocalBox(out Vector3 center, out Vector3 size) {
			center = Vector3.zero;
			size = Vector3.zero;
		}

		// Slab test in local space: t stays the world distance because the local direction is the
		// world direction mapped by the same linear part.
		internal virtual bool RayTest(Ray ray, float maxDistance, out RaycastHit hit) {
			hit = new RaycastHit();
			Vector3 c, s;
			LocalBox(out c, out s);
			Matrix4x4 world = transform.localToWorldMatrix, local = world.inverse;
			Vector3 lo = local.MultiplyPoint3x4(ray.origin) - c, ld = local.MultiplyVector(ray.direction);
			float[] o = { lo.x, lo.y, lo.z }, d = { ld.x, ld.y, ld.z }, h = { s.x * 0.5f, s.y * 0.5f, s.z * 0.5f };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++) {
				if (Mathf.Abs(d[i]) < 1e-9f) {
					if (Mathf.Abs(o[i]) > h[i]) {
						return false;
					}
					continue;
				}
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				if (Mathf.Min(t1, t2) > near) {
					near = Mathf.Min(t1, t2);
					axis = i;
				}
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			if (axis < 0 || near > far || near < 0f || near > maxDistance) {
				return false;
			}
			// The face normal is the cross product of the face's two edge directions in the world.
			Vector3[] e = { Vector3.right, Vector3.up, Vector3.forward };
			Vector3 n = Vector3.Cross(world.MultiplyVector(e[(axis + 1) % 3]), world.MultiplyVector(e[(axis + 2) % 3])).normalized;
			hit.normal = Vector3.Dot(n, ray.direction) > 0f ? -n : n;
			hit.distance = near;
			hit.point = ray.origin + ray.direction * near;
			return true;
		}

		// A capsule between a and b; also used by CharacterController.
		internal static bool CapsuleTest(Ray ray, float maxDistance, Vector3 a, Vector3 b, float r, out RaycastHit hit) {
			hit = new RaycastHit();
			Vector3 o = ray.origin, d = ray.direction, ab = b - a, u = ab.normalized;
			float len = ab.magnitude, best = maxDistance, t;
			bool found = false;
			Vector3 w = o - a, wp = w - u * Vector3.Dot(w, u), dp = d - u * Vector3.Dot(d, u);
			float y0 = Mathf.Clamp(Vector3.Dot(w, u), 0f, len);
			if ((o - a - u * y0).sqrMagnitude <= r * r) {
				return false;
			}
			float A = Vector3.Dot(dp, dp), B = Vector3.Dot(wp, dp), disc = B * B - A * (Vector3.Dot(wp, wp) - r * r);
			if (A > 1e-12f && disc >= 0f) {
				t = (-B - Mathf.Sqrt(disc)) / A;
				float y = Vector3.Dot(w + d * t, u);
				if (t >= 0f && t <= best && y >= 0f && y <= len) {
					best = t;
					found = true;
					hit.normal = (wp + dp * t) / r;
				}
			}
			if (Physics.RaySphere(o, d, a, r, out t) && t <= best) {
				best = t;
				found = true;
				hit.normal = (o + d * t - a) / r;
			}
			if (Physics.RaySphere(o, d, b, r, out t) && t <= best) {
				best = t;
				found = true;
				hit.normal = (o + d * t - b) / r;
			}
			hit.distance = best;
			hit.point = o + d * best;
			return found;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void LocalBox(out Vector3 c, out Vector3 s) {
			c = center;
			s = size;
		}
	}

	// Hit-tested by its mesh's bounds, as an oriented box.
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		internal override void LocalBox(out Vector3 c, out Vector3 s) {
			Bounds b = sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
			c = b.center;
			s = b.size;
		}

		internal override bool RayTest(Ray ray, float maxDistance, out RaycastHit hit) {
			hit = new RaycastHit();
			// A ray that crosses the mesh's bounds but misses every triangle still counts as a hit
			// here, unlike Unity, which tests the mesh's triangles.
			return sharedMesh != null && base.RayTest(ray, maxDistance, out hit);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		float WorldRadius() {
			Vector3 s = transform.lossyScale;
			return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
		}

		internal override void LocalBox(out Vector3 c, out Vector3 s) {
			c = center;
			s = Vector3.one * (2f * radius);
		}

		internal override bool RayTest(Ray ray, float maxDistance, out RaycastHit hit) {
			hit = new RaycastHit();
			Vector3 c = transform.TransformPoint(center);
			float r = WorldRadius(), t;
			if (!Physics.RaySphere(ray.origin, ray.direction, c, r, out t) || t > maxDistance) {
				return false;
			}
			hit.distance = t;
			hit.point = ray.origin + ray.direction * t;
			hit.normal = (hit.point - c) / r;
			return true;
		}
	}

	// The collider of a Cylinder or Capsule primitive: a capsule along the local axis 'direction' (0 x, 1 y, 2 z).
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override void LocalBox(out Vector3 c, out Vector3 s) {
			c = center;
			s = Vector3.one * (2f * radius);
			float l = Mathf.Max(height, 2f * radius);
			s = direction == 0 ? new Vector3(l, s.y, s.z) : direction == 1 ? new Vector3(s.x, l, s.z) : new Vector3(s.x, s.y, l);
		}

		internal override bool RayTest(Ray ray, float maxDistance, out RaycastHit hit) {
			Vector3 ls = transform.lossyScale, axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
			float[] s = { Mathf.Abs(ls.x), Mathf.Abs(ls.y), Mathf.Abs(ls.z) };
			float r = radius * Mathf.Max(s[(direction + 1) % 3], s[(direction + 2) % 3]);
			float half = Mathf.Max(height * s[direction % 3] * 0.5f - r, 0f);
			Vector3 c = transform.TransformPoint(center), up = transform.TransformDirection(axis) * half;
			return CapsuleTest(ray, maxDistance, c - up, c + up, r, out hit);
		}
	}
}
