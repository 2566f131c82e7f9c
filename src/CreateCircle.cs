/*
 * Builds a flat regular polygon as a triangle fan around a centre vertex in the XZ plane, with
 * radial UVs, recalculated normals and computed tangents, and assigns it to the MeshFilter. When
 * worlduv is set, CreateMesh then projects the UVs from world positions and recalculates the
 * tangents from those new UVs.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]

public class CreateCircle : MonoBehaviour {
	#region Variables
	/// <summary>Display debug messages</summary>
	public bool DEBUG							= false;
    public TextAnchor anchor                    = TextAnchor.UpperLeft;
	public float radius							= 1f;
	/// <summary>
	/// The number of rim vertices. The default of 4 gives a diamond with vertices at 0°, 90°, 180°
	/// and 270°. Zero or a negative value produces only the centre vertex and no triangles, while 1
	/// or 2 produce only degenerate triangles.
	/// </summary>
	public int sides							= 4;
	public bool is_vertical						= true;
	public bool worlduv							= true;
	public bool auto_update						= true;
	#endregion
	
	#region Methods
	/// <summary>Open URL in browser</summary>
	[ContextMenu("Help")]
	private void Context_Help() {
		HelpSystem.OpenURL((GetType().Name));
	}
	
	/// <summary>Create the panel UV</summary>
	public void CreateMesh() {
		MeshFilter mf = this.GetComponent<MeshFilter>();
		// Without a MeshFilter nothing is built.
		if (mf == null) return;

		mf.mesh = CreateCircleMesh(radius, sides);
		// worlduv replaces the UVs just generated, reading the mesh back from the filter; the
		// tangents are then worked out again from the new UVs.
		if (worlduv) { ConvertToWorldUV(); RecalculateTangents(mf.sharedMesh); }
	}

	public Mesh CreateCircleMesh(float radius, int sides) {

		Mesh mesh = new Mesh();
		mesh.name = "CircleMesh";

		List<Vector3> verts = new List<Vector3>();

		//origin
		verts.Add(Vector3.zero);

		//sides
		for(int i = 0; i < sides; i++) {
			// Rim vertices are placed by rotating +Z about Y. With sides = 4 and radius 1, i = 0
			// gives (0,0,1) and i = 1 gives (1,0,0).
			Vector3 pos = new Vector3(0f, 0f, radius);
			float ang = 360f / sides * i;
			pos = Quaternion.AngleAxis(ang, Vector3.up) * pos;
			verts.Add(pos);
		}
		mesh.vertices = verts.ToArray();

		List<int> tris = new List<int>();

		for(int i = 1; i <= sides; i++) {
			//add new side
			tris.Add(0);
			tris.Add(i);
			// The last triangle wraps around to vertex 1 to close the fan. For example, sides = 4
			// gives (0,1,2), (0,2,3), (0,3,4) and (0,4,1).
			if(i >= sides) {
				tris.Add(1);
			}
			else {
				tris.Add(i+1);
			}
		}

		mesh.triangles = tris.ToArray();

		List<Vector2> uvs = new List<Vector2>();

		//origin
		uvs.Add(new Vector2(0.5f, 0.5f));

		for(int i = 0; i < sides; i++) {
			// The UVs use the same angles on a circle of radius 0.5 around (0.5,0.5), so they fill
			// the unit square whatever the radius. For example, i = 0 gives (0.5,1).
			Vector3 pos = new Vector3(0f, 0f, 0.5f);
			float ang = 360f / sides * i;
			pos = Quaternion.AngleAxis(ang, Vector3.up)*pos;
			Vector2 newuv = new Vector2(pos.x + 0.5f, pos.z + 0.5f);
			uvs.Add(newuv);
		}

		mesh.uv = uvs.ToArray();

		// RecalculateTangents reads mesh.normals, so the normals must be set first.
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();

		mesh = RecalculateTangents(mesh);

		return mesh;
	}
	#endregion
	
	
	#region Public
	
	/// <summary>Recalculate mesh UV based on world coords, so the texture is 'contintuous'.</summary>
	public void ConvertToWorldUV() {
		Mesh mesh = null;
		if (Application.isPlaying) mesh = this.GetComponent<MeshFilter>().mesh;
		else mesh = this.GetComponent<MeshFilter>().sharedMesh;
		
		Vector2[] new_uvs = new Vector2[mesh.vertices.Length];
		int[] triangles = mesh.triangles;
		
		GameObject target_object = this.gameObject;
		for (int i=0; i<triangles.Length; i+=3) {
			Vector3 p1  = target_object.transform.TransformPoint(mesh.vertices[triangles[i]]);
			Vector3 p2  = target_object.transform.TransformPoint(mesh.vertices[triangles[i+1]]);
			Vector3 p3  = target_object.transform.TransformPoint(mesh.vertices[triangles[i+2]]);
			Vector3 n   = Vector3.Cross(p1-p3, p2-p3).normalized;
			// Unlike the box, the UVs here are unscaled and the axis order differs. A flat vertex
			// at world (2,0,3) gets the UV (2,3).
			if ((Vector3.Dot(Vector3.up, n)>0.5f) || (Vector3.Dot(-Vector3.up, n)>0.5f)) {
				new_uvs[triangles[i]]   = new Vector2(p1.x, p1.z);
				new_uvs[triangles[i+1]] = new Vector2(p2.x, p2.z);
				new_uvs[triangles[i+2]] = new Vector2(p3.x, p3.z);
				
			} else if ((Vector3.Dot(Vector3.right, n)>0.5f) || (Vector3.Dot(Vector3.left, n)>0.5f)) {
				new_uvs[triangles[i]]   = new Vector2(p1.y, p1.z);
				new_uvs[triangles[i+1]] = new Vector2(p2.y, p2.z);
				new_uvs[triangles[i+2]] = new Vector2(p3.y, p3.z);
				
			} else {
				new_uvs[triangles[i]]   = new Vector2(p1.y, p1.x);
				new_uvs[triangles[i+1]] = new Vector2(p2.y, p2.x);
				new_uvs[triangles[i+2]] = new Vector2(p3.y, p3.x);
			}
		}
		mesh.uv = new_uvs;
	}


	/// <summary>
	/// Solves each triangle's UV mapping for its U and V directions and adds them to each of its
	/// vertices. The summed U direction is then made perpendicular to the normal, and w records
	/// handedness. The method needs per-vertex normals and UVs, and it changes and returns the same
	/// mesh.
	/// </summary>
	public Mesh RecalculateTangents(Mesh mesh) {

		int triangleCount					= mesh.triangles.Length;
		int vertexCount						= mesh.vertices.Length;

		Vector3[] tan1						= new Vector3[ vertexCount ];
		Vector3[] tan2						= new Vector3[ vertexCount ];

		Vector4[] tangents					= new Vector4[ vertexCount ];

		for (long a = 0; a < triangleCount; a += 3) {
			long i1							= mesh.triangles[a+0];
			long i2							= mesh.triangles[a+1];
			long i3							= mesh.triangles[a+2];

			Vector3 v1						= mesh.vertices[i1];
			Vector3 v2						= mesh.vertices[i2];
			Vector3 v3						= mesh.vertices[i3];

			Vector2 w1						= mesh.uv[i1];
			Vector2 w2						= mesh.uv[i2];
			Vector2 w3						= mesh.uv[i3];
			
			float x1						= v2.x - v1.x;
			float x2						= v3.x - v1.x;
			float y1						= v2.y - v1.y;
			float y2						= v3.y - v1.y;
			float z1						= v2.z - v1.z;
			float z2						= v3.z - v1.z;
			
			float s1						= w2.x - w1.x;
			float s2						= w3.x - w1.x;
			float t1						= w2.y - w1.y;
			float t2						= w3.y - w1.y;
			
			// A zero divisor would otherwise give NaN (0*inf), so use 0 instead
			float div = (s1 * t2 - s2 * t1);
			// For example, UV deltas s1=1, t1=0, s2=0, t2=1 give r = 1, and sdir then equals the
			// first edge (x1,y1,z1).
			float r = ((div == 0f) ? 0.0f : 1.0f/div);
			
			Vector3 sdir = new Vector3(
				(t2 * x1 - t1 * x2) * r, 
				(t2 * y1 - t1 * y2) * r, 
				(t2 * z1 - t1 * z2) * r
			);
			Vector3 tdir = new Vector3(
				(s1 * x2 - s2 * x1) * r, 
				(s1 * y2 - s2 * y1) * r,
				(s1 * z2 - s2 * z1) * r
			);
			
			tan1[i1] += sdir;
			tan1[i2] += sdir;
			tan1[i3] += sdir;
			
			tan2[i1] += tdir;
			tan2[i2] += tdir;
			tan2[i3] += tdir;
		}
		
		for (long a = 0; a < vertexCount; ++a) {
			Vector3 n						= mesh.normals[a];
			Vector3 t						= tan1[a];
			
			// Gram–Schmidt makes the tangent perpendicular to the normal and unit length.
			Vector3.OrthoNormalize(ref n, ref t);
			tangents[a].x					= t.x;
			tangents[a].y					= t.y;
			tangents[a].z					= t.z;
			
			// w is -1 when cross(n,t) points away from the summed V direction, which marks
			// mirrored UVs.
			tangents[a].w					= (Vector3.Dot(Vector3.Cross(n, t), tan2[a]) < 0.0f) ? -1.0f : 1.0f;
		}
		mesh.tangents						= tangents;
		return mesh;
	}
	#endregion
}
