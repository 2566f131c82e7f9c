// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's MeshFilter, Renderer and MeshRenderer, written from the project's calls.
using System;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;

		// The first read gives this filter its own copy of the shared mesh, as in Unity.
		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null) sharedMesh = new Mesh { m_owner = this };
				else if (sharedMesh.m_owner != this) { sharedMesh = sharedMesh.Copy(); sharedMesh.m_owner = this; }
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool receiveShadows = true;
		public UnityEngine.Rendering.ShadowCastingMode shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		Material[] m_materials = new Material[0];

		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set
			{
				Material[] a = m_materials.Length > 0 ? (Material[])m_materials.Clone() : new Material[1];
				a[0] = value;
				m_materials = a;
			}
		}
		public Material[] sharedMaterials { get { return (Material[])m_materials.Clone(); } set { m_materials = (Material[])value.Clone(); } }

		// Reading material(s) first copies each material this renderer does not own yet ("X (Instance)").
		public Material material { get { return m_materials.Length > 0 ? Own(0) : null; } set { sharedMaterial = value; } }
		public Material[] materials
		{
			get
			{
				for (int i = 0; i < m_materials.Length; i++) Own(i);
				return (Material[])m_materials.Clone();
			}
			set { sharedMaterials = value; }
		}

		Material Own(int i)
		{
			Material m = m_materials[i];
			if (m == null || m.m_owner == this) return m;
			Material c = new Material(m);
			c.name = m.name + " (Instance)";
			c.m_owner = this;
			Material[] a = (Material[])m_materials.Clone();
			a[i] = c;
			m_materials = a;
			return c;
		}

		// World-space box of the mesh's bounds (from the MeshFilter) under this transform.
		public Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				if (f == null || f.sharedMesh == null) return new Bounds(transform.position, Vector3.zero);
				Bounds b = f.sharedMesh.bounds;
				Matrix4x4 m = transform.localToWorldMatrix;
				Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
				for (int i = 0; i < 8; i++)
				{
					Vector3 e = b.extents;
					Vector3 p = m.MultiplyPoint3x4(b.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
					min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
					max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}
}
