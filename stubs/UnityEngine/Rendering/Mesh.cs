// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's Mesh and CombineInstance, written from the project's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct CombineInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	// Arrays are copied in and out, as in Unity.
	public sealed class Mesh : Object
	{
		Vector3[] m_vertices = new Vector3[0];
		Vector3[] m_normals = new Vector3[0];
		Vector2[] m_uv = new Vector2[0];
		Vector4[] m_tangents = new Vector4[0];
		List<int[]> m_subMeshes = new List<int[]> { new int[0] };
		public Bounds bounds;
		internal MeshFilter m_owner;

		public Vector3[] vertices
		{
			get { return (Vector3[])m_vertices.Clone(); }
			set
			{
				m_vertices = (Vector3[])value.Clone();
				// Other channels follow the vertex count.
				if (m_normals.Length > 0) Array.Resize(ref m_normals, value.Length);
				if (m_uv.Length > 0) Array.Resize(ref m_uv, value.Length);
				if (m_tangents.Length > 0) Array.Resize(ref m_tangents, value.Length);
			}
		}
		public Vector3[] normals { get { return (Vector3[])m_normals.Clone(); } set { m_normals = Channel(value, m_normals, "normals"); } }
		public Vector2[] uv { get { return (Vector2[])m_uv.Clone(); } set { m_uv = Channel(value, m_uv, "uv"); } }
		public Vector4[] tangents { get { return (Vector4[])m_tangents.Clone(); } set { m_tangents = Channel(value, m_tangents, "tangents"); } }

		T[] Channel<T>(T[] value, T[] old, string what)
		{
			if (value == null || value.Length == 0) return new T[0];
			if (value.Length == m_vertices.Length) return (T[])value.Clone();
			Debug.LogError("Mesh." + what + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
			return old;
		}

		/// <summary>
		/// Read-only in this stub, unlike Unity, where setting subMeshCount adds or drops
		/// submeshes; here the count changes only through CombineMeshes with mergeSubMeshes false
		/// or the triangles setter, which leaves one.
		/// </summary>
		public int subMeshCount { get { return m_subMeshes.Count; } }

		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] s in m_subMeshes) all.AddRange(s);
				return all.ToArray();
			}
			set
			{
				if (!Valid(value)) return;
				m_subMeshes = new List<int[]> { (int[])value.Clone() };
				RecalculateBounds();
			}
		}

		public int[] GetTriangles(int submesh) { return (int[])m_subMeshes[submesh].Clone(); }

		public void SetTriangles(int[] triangles, int submesh)
		{
			if (submesh < 0 || submesh >= m_subMeshes.Count) { Debug.LogError("Failed setting triangles. Submesh index is out of bounds."); return; }
			if (!Valid(triangles)) return;
			m_subMeshes[submesh] = (int[])triangles.Clone();
			RecalculateBounds();
		}

		bool Valid(int[] tris)
		{
			if (tris.Length % 3 != 0) { Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3."); return false; }
			foreach (int i in tris) if (i < 0 || i >= m_vertices.Length) { Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices."); return false; }
			return true;
		}

		public void RecalculateBounds()
		{
			if (m_vertices.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Vector3 min = m_vertices[0], max = m_vertices[0];
			foreach (Vector3 v in m_vertices)
			{
				min = Vector3.Min(min, v);
				max = Vector3.Max(max, v);
			}
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		// Area-weighted face normals summed per vertex; front faces wind clockwise.
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_vertices.Length];
			foreach (int[] s in m_subMeshes)
				for (int i = 0; i + 2 < s.Length; i += 3)
				{
					Vector3 a = m_vertices[s[i]];
					Vector3 f = Vector3.Cross(m_vertices[s[i + 1]] - a, m_vertices[s[i + 2]] - a);
					n[s[i]] += f; n[s[i + 1]] += f; n[s[i + 2]] += f;
				}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			m_normals = n;
		}

		/// <summary>
		/// The instance matrices are always applied: this stub has no useMatrices argument, which
		/// in Unity, when false, copies the vertices untransformed.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true)
		{
			List<Vector3> v = new List<Vector3>(), n = new List<Vector3>();
			List<Vector2> uv = new List<Vector2>();
			List<Vector4> t = new List<Vector4>();
			List<int[]> subs = new List<int[]>();
			List<int> merged = new List<int>();
			bool hasN = false, hasUV = false, hasT = false;
			foreach (CombineInstance ci in combine)
			{
				if (ci.mesh == null) { Debug.LogError("Combine mesh instance is null."); continue; }
				Mesh m = ci.mesh;
				hasN |= m.m_normals.Length > 0; hasUV |= m.m_uv.Length > 0; hasT |= m.m_tangents.Length > 0;
			}
			foreach (CombineInstance ci in combine)
			{
				Mesh m = ci.mesh;
				if (m == null) continue;
				int b = v.Count;
				Matrix4x4 x = ci.transform;
				for (int i = 0; i < m.m_vertices.Length; i++)
				{
					v.Add(x.MultiplyPoint3x4(m.m_vertices[i]));
					if (hasN) n.Add(i < m.m_normals.Length ? x.MultiplyVector(m.m_normals[i]).normalized : Vector3.zero);
					if (hasUV) uv.Add(i < m.m_uv.Length ? m.m_uv[i] : Vector2.zero);
					if (hasT)
					{
						Vector4 q = i < m.m_tangents.Length ? m.m_tangents[i] : new Vector4(0, 0, 0, 0);
						Vector3 d = x.MultiplyVector(new Vector3(q.x, q.y, q.z)).normalized;
						t.Add(new Vector4(d.x, d.y, d.z, q.w));
					}
				}
				int[] src = ci.subMeshIndex < m.m_subMeshes.Count ? m.m_subMeshes[ci.subMeshIndex] : new int[0];
				int[] tri = new int[src.Length];
				for (int i = 0; i < src.Length; i++) tri[i] = src[i] + b;
				if (mergeSubMeshes) merged.AddRange(tri); else subs.Add(tri);
			}
			if (mergeSubMeshes || subs.Count == 0) subs = new List<int[]> { merged.ToArray() };
			m_vertices = v.ToArray(); m_normals = n.ToArray(); m_uv = uv.ToArray(); m_tangents = t.ToArray();
			m_subMeshes = subs;
			RecalculateBounds();
		}

		// The copy MeshFilter.mesh hands out (the arrays are never changed in place, so they can be shared).
		internal Mesh Copy()
		{
			Mesh c = new Mesh();
			c.m_vertices = m_vertices; c.m_normals = m_normals; c.m_uv = m_uv; c.m_tangents = m_tangents;
			c.m_subMeshes = new List<int[]>(m_subMeshes);
			c.bounds = bounds;
			c.name = name + " Instance";
			return c;
		}
	}
}
