// Part of the engine stand-in (stubs/UnityEngine): GameObject.CreatePrimitive, written from the project's calls. The meshes
// are plain boxes of each primitive's size (nothing is drawn; bounds, renderers and colliders are what the code uses).
namespace UnityEngine
{
	public sealed partial class GameObject
	{
		static Material s_defaultMaterial;

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			Vector3 size = type == PrimitiveType.Plane ? new Vector3(10f, 0f, 10f)
				: type == PrimitiveType.Quad ? new Vector3(1f, 1f, 0f)
				: type == PrimitiveType.Capsule || type == PrimitiveType.Cylinder ? new Vector3(1f, 2f, 1f) : Vector3.one;
			Mesh mesh = BoxMesh(size);
			mesh.name = type.ToString();
			go.AddComponent<MeshFilter>().sharedMesh = mesh;
			if (s_defaultMaterial == null) s_defaultMaterial = new Material(Shader.Find("Standard")) { name = "Default-Material" };
			go.AddComponent<MeshRenderer>().sharedMaterial = s_defaultMaterial;
			if (type == PrimitiveType.Cube) go.AddComponent<BoxCollider>();
			else if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
			else if (type == PrimitiveType.Capsule || type == PrimitiveType.Cylinder) go.AddComponent<CapsuleCollider>();
			else go.AddComponent<MeshCollider>().sharedMesh = mesh;
			return go;
		}

		/// <summary>
		/// Unlike Unity's cube mesh, which has 24 vertices so each face keeps its own normals and
		/// UVs, this box shares its eight corners across faces and sets no UVs.
		/// </summary>
		static Mesh BoxMesh(Vector3 size)
		{
			Vector3 h = size * 0.5f;
			Vector3[] v = new Vector3[8];
			for (int i = 0; i < 8; i++) v[i] = new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
			Mesh mesh = new Mesh();
			mesh.vertices = v;
			mesh.triangles = new int[] { 0, 2, 3, 0, 3, 1, 4, 5, 7, 4, 7, 6, 0, 1, 5, 0, 5, 4, 2, 6, 7, 2, 7, 3, 0, 4, 6, 0, 6, 2, 1, 3, 7, 1, 7, 5 };
			mesh.RecalculateNormals();
			return mesh;
		}
	}
}
