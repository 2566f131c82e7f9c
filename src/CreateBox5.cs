/*
 * Builds a six-sided box mesh on this object's MeshFilter from six temporary child objects, each
 * running CreatePlane5 as a 3×3 grid whose edge cells take the border sizes and border UV values.
 * Create saves the object's own position, rotation and scale and resets them, works out
 * pivot_offset from the anchor, and calls CreateMesh, which places the six faces around that pivot
 * and gathers their distinct materials. MeshMerge then fuses them into one mesh with one sub-mesh
 * per material, and the temporaries are destroyed. pivot_offset is state that Create writes and
 * CreateMesh reads, so calling CreateMesh on its own uses whatever the last Create left.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
 
#region Require Components
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
#endregion
 
public class CreateBox5 : MonoBehaviour {
	#region Variables
		#region User Variables
		/// <summary>Display debug messages</summary>
		public bool DEBUG							= false;

		/// <summary>
		/// Full extents of the box; each face sits half of the matching axis away from the pivot.
		/// </summary>
		public Vector3 size							= Vector3.one;
		/// <summary>
		/// Only the horizontal and vertical placement is used, because Create always leaves the Z
		/// pivot at 0. For example, LowerCenter with size (2,1,1) gives a pivot_offset of
		/// (0,0.5,0), which puts the bottom face on the object's origin.
		/// </summary>
		public TextAnchor anchor					= TextAnchor.LowerCenter;
		/// <summary>
		/// Written by Create from anchor and size, and never set from outside.
		/// </summary>
		private Vector3 pivot_offset				= Vector3.zero;
		/// <summary>
		/// Added to pivot_offset for every face position, so it moves the whole box in object
		/// space.
		/// </summary>
		public Vector3 offset						= Vector3.zero;

		/// <summary>The size of the smaller/inner panels that make up border around the outer perimeter</summary>
		public RectOffsetFloat border				= new RectOffsetFloat();

		/// <summary>If any of the variables are set, they overrite the other material options</summary>
		public BoxMaterial override_materials		= new BoxMaterial();

		/// <summary>The inner UV for the "frame" part of the box</summary>
		public RectOffset border_uv					= new RectOffset();

		/// <summary>
		/// Each face takes the two components for the axes it spans. ConvertToWorldUV instead uses
		/// y for horizontal faces, x for faces pointing along ±X and z for all the others.
		/// </summary>
		public Vector3 texture_scale				= Vector3.one;
		public Vector2 texture_offset				= Vector2.zero;

		/// <summary>Should the bottom panel(s) face toward the +Z axis, instead of -Z</summary>
		public bool bottom_faces_up					= false;
		
		/// <summary>When 'true' the UV is remapped from world positions.  If 'false' the UV is wrapped around the sides of the box.</summary>
		public bool use_world_uv					= false;
		
		#endregion
		#region Non-User Variables
		/// <summary>
		/// Cached by GetMeshComponents, which Start calls; Create and SetDefaultMaterial also fetch
		/// them when they are null, so both work in edit mode before Start has run.
		/// </summary>
		private MeshFilter meshf					= null;
		private MeshRenderer meshr					= null;
		#endregion
	#endregion
	
	#region Methods
		#region System
		
		/// <summary>Open URL in browser</summary>
		[ContextMenu("Help")]
		private void Context_Help() {
			HelpSystem.OpenURL((GetType().Name));
		}
		
		private void Start () {
			GetMeshComponents();
		}
		#endregion
		#region Public
		
		/// <summary>Set the box's size (width,height,depth)</summary>
		public void SetSize( Vector3 value ) {
			// The setters only store values; the mesh is not rebuilt until Create is called.
			this.size = value;
		}
		public void SetWidth( float value ) {
			this.size.x = value;
		}
		public void SetHeight( float value ) {
			this.size.y = value;
		}
		public void SetDepth( float value ) {
			this.size.z = value;
		}
		
		public void SetBorder( RectOffsetFloat new_rect ) {
			this.border = new_rect;
		}
		public void SetBorder( float left, float right, float top, float bottom ) {
			this.border.left = left;
			this.border.right = right;
			this.border.top = top;
			this.border.bottom = bottom;
		}
		public void SetBorderLeft( float value ) {
			this.border.left = value;
		}
		public void SetBorderRight( float value ) {
			this.border.right = value;
		}
		public void SetBorderTop( float value ) {
			this.border.top = value;
		}
		public void SetBorderBottom( float value ) {
			this.border.bottom = value;
		}
		
		/// <summary>
		/// UnityEngine.RectOffset is a class, so this stores the caller's object, and the per-edge
		/// setters below then change that same instance.
		/// </summary>
		public void SetBorderUV( RectOffset new_rect ) {
			this.border_uv = new_rect;
		}
		public void SetBorderUV( int left, int right, int top, int bottom ) {
			this.border_uv.left = left;
			this.border_uv.right = right;
			this.border_uv.top = top;
			this.border_uv.bottom = bottom;
		}
		public void SetBorderUVLeft( int value ) {
			this.border_uv.left = value;
		}
		public void SetBorderUVRight( int value ) {
			this.border_uv.right = value;
		}
		public void SetBorderUVTop( int value ) {
			this.border_uv.top = value;
		}
		public void SetBorderUVBottom( int value ) {
			this.border_uv.bottom = value;
		}
		
		/// <summary>If the overrides are ALL null, then we are going to use this material for all sides</summary>
		public void SetDefaultMaterial( Material mat ) {
			if ((this.meshf == null) || (this.meshr == null))	this.GetMeshComponents();
			// Play mode assigns the renderer's own material, while edit mode assigns the shared
			// material.
			if (Application.isPlaying) this.meshr.material = mat;
			else this.meshr.sharedMaterial = mat;
		}
		
		/// <summary>Create the panel at the GameObject's transform (NOTE: delete old mesh first)</summary>
		public void Create() {
			// The message is only logged when DEBUG is set.
			string debug_msg = String.Format("CreateBox( {0} ):\n", size);
			if ((meshf == null) || (meshr == null)) GetMeshComponents();
			
			{ // Early exit checks
				bool okay = true;
				// In play mode the instance material is checked; otherwise the shared material is.
				// With neither set, Create stops before changing the transform or the mesh.
				if ( Application.isPlaying && meshr.material==null ) okay = false;
				else if ( meshr.sharedMaterial==null ) okay = false;
				if (!okay) {
					Debug.LogError(gameObject.name+".CreateBox(): No material set, halting. Check MeshRenderer.", gameObject);
					return;
				}
			}
			
			// MeshMerge bakes each face's localToWorldMatrix into its vertices. With the object's
			// own position, rotation and scale neutralised, those matrices express the faces in
			// the box's local space. ConvertToWorldUV also runs under this reset before the values
			// are restored below.
			Vector3 prev_pos = transform.position;
			Quaternion prev_rot = transform.rotation;
			Vector3 prev_scale = transform.localScale;
			transform.position = Vector3.zero;
			transform.rotation = Quaternion.identity;
			transform.localScale = Vector3.one;
			
			// Set Pivot offset based on anchor TextAnchor
			if ((anchor==TextAnchor.LowerLeft) || (anchor==TextAnchor.MiddleLeft) || (anchor==TextAnchor.UpperLeft)) {
				// Left anchors shift the box by +half its width, so its left face lands on the
				// origin. For example, size.x = 2 gives an offset of 1, and the left face moves
				// from -1 to 0.
				this.pivot_offset.x = size.x/2;
			} else if ((anchor==TextAnchor.LowerCenter) || (anchor==TextAnchor.MiddleCenter) || (anchor==TextAnchor.UpperCenter)) {
				this.pivot_offset.x = 0;
			} else if ((anchor==TextAnchor.LowerRight) || (anchor==TextAnchor.MiddleRight) || (anchor==TextAnchor.UpperRight)) {
				this.pivot_offset.x = -(size.x/2);
			}
			if ((anchor==TextAnchor.LowerLeft) || (anchor==TextAnchor.LowerCenter) || (anchor==TextAnchor.LowerRight)) {
				// Lower anchors shift the box up by half its height, so the bottom face sits on
				// the origin.
				this.pivot_offset.y = size.y/2;
			} else if ((anchor==TextAnchor.MiddleLeft) || (anchor==TextAnchor.MiddleCenter) || (anchor==TextAnchor.MiddleRight)) {
				this.pivot_offset.y = 0;
			} else if ((anchor==TextAnchor.UpperLeft) || (anchor==TextAnchor.UpperCenter) || (anchor==TextAnchor.UpperRight)) {
				this.pivot_offset.y = -(size.y/2);
			}
			this.pivot_offset.z = 0;
			
			// Delete old mesh
			if (meshf.mesh != null) GameObject.Destroy(meshf.mesh);
			// CreateMesh reads the pivot_offset computed just above.
			meshf.mesh = CreateMesh();
			
			// Recalculate mesh UV based on world coords, so the texture is 'contintuous' when the sides are folded.
			if(use_world_uv) ConvertToWorldUV();

			// Restored only after the mesh and UVs are built, so the saved placement is applied to
			// the finished box.
			transform.position = prev_pos;
			transform.rotation = prev_rot;
			transform.localScale = prev_scale;
			
			if (DEBUG) Debug.Log(debug_msg, gameObject);
		}
		
		/// <summary>Build the box mesh from six panels, one sub-mesh per material</summary>
		public Mesh CreateMesh() {
			string debug_msg = String.Format("CreateMesh():\n", size);

			Mesh mesh = new Mesh();
			mesh.name = "BoxMesh";
			
			// Fallback for every face whose entry in override_materials is null.
			Material prim_mat = Application.isPlaying ? meshr.material : meshr.sharedMaterial;
			List<GameObject> meshes = new List<GameObject>();
			Vector3 pivot = (this.pivot_offset+this.offset);
			
			// === Create 6 Quads ===================================================
			
			GameObject temp_top = CreateBoxSide("Box Top", 
				size.x, size.z,
				( (this.override_materials.top!=null) ? this.override_materials.top : prim_mat ),
				texture_scale.x, texture_scale.z, false
			);
			// The front face uses an identity rotation and spans size.x by size.y, so the plane
			// lies in XY. A 90° turn about X lays the top face flat across X and Z.
			temp_top.transform.position = new Vector3(0, size.y/2, 0) + pivot;
			temp_top.transform.rotation = Quaternion.Euler(90, 0, 0);
			temp_top.transform.parent = transform;
			meshes.Add(temp_top);
			
			// Left and right share the same rotation, and so do front and back, so one face of
			// each pair flips its normals to face the opposite way.
			GameObject temp_left = CreateBoxSide("Box Left",
				size.z, size.y,
				( (this.override_materials.left!=null) ? this.override_materials.left : prim_mat ),
				texture_scale.z, texture_scale.y, true
			);
			temp_left.transform.position = new Vector3(-(size.x/2), 0, 0) + pivot;
			temp_left.transform.rotation = Quaternion.Euler(0, -90, 0);
			temp_left.transform.parent = transform;
			meshes.Add(temp_left);
			
			GameObject temp_right = CreateBoxSide("Box Right",
				size.z, size.y,
				( (this.override_materials.right!=null) ? this.override_materials.right : prim_mat ),
				texture_scale.z, texture_scale.y, false
			);
			temp_right.transform.position = new Vector3(size.x/2, 0, 0) + pivot;
			temp_right.transform.rotation = Quaternion.Euler(0, -90, 0);
			temp_right.transform.parent = transform;
			meshes.Add(temp_right);
			
			GameObject temp_front = CreateBoxSide("Box Front",
				size.x, size.y,
				( (this.override_materials.front!=null) ? this.override_materials.front : prim_mat ),
				texture_scale.x, texture_scale.y, false
			);
			temp_front.transform.position = new Vector3(0, 0, -(size.z/2)) + pivot;
			temp_front.transform.rotation = Quaternion.Euler(0, 0, 0);
			temp_front.transform.parent = transform;
			meshes.Add(temp_front);
			
			GameObject temp_back = CreateBoxSide("Box Back",
				size.x, size.y,
				( (this.override_materials.back!=null) ? this.override_materials.back : prim_mat ),
				texture_scale.x, texture_scale.y, true
			);
			temp_back.transform.position = new Vector3(0, 0, (size.z/2)) + pivot;
			temp_back.transform.rotation = Quaternion.Euler(0, 0, 0);
			temp_back.transform.parent = transform;
			meshes.Add(temp_back);

			GameObject temp_bottom = CreateBoxSide("Box Bottom",
				size.x, size.z,
				( (this.override_materials.bottom!=null) ? this.override_materials.bottom : prim_mat ),
				texture_scale.x, texture_scale.z, false
			);
			temp_bottom.transform.position = new Vector3(0, -(size.y/2), 0) + pivot;
			// By default the bottom is turned the opposite way from the top (-90 against 90). With
			// bottom_faces_up set it uses the top's rotation.
			temp_bottom.transform.rotation = Quaternion.Euler(bottom_faces_up ? 90 : -90, 0, 0);
			temp_bottom.transform.parent = transform;
			meshes.Add(temp_bottom);
			
			// === Merge Mesh(s) ====================================================
			
			// Collect list of materials to use for 'subMeshes'
			List<Material> sub_mats = new List<Material>();
			// Distinct materials are collected in face order: top, left, right, front, back,
			// bottom. For example, if only top is overridden the result is [topMat, prim_mat],
			// which gives two sub-meshes.
			foreach (GameObject mesh_obj in meshes) {
				MeshRenderer mr = mesh_obj.GetComponent<MeshRenderer>();
				// The shared material is the one CreateBoxSide set; reading material would copy it
				// for each side.
				Material other_mat = mr.sharedMaterial;
				if (!sub_mats.Contains(other_mat))
					sub_mats.Add(other_mat);
			}
			
			// The empty mesh created above is replaced by the merged one, which MeshMerge names
			// after the GameObject.
			DestroyImmediate(mesh);
			mesh = MeshMerge(meshes.ToArray(), sub_mats.ToArray());
			// The faces were parented to this object, and deleting them here keeps them out of the
			// hierarchy.
			DeleteObjs(meshes);
			
			if (DEBUG) Debug.Log(debug_msg, gameObject);
			return mesh;
		}
		#endregion
		#region Internal
		/// <summary>Creates a quad with some specific attributes</summary>
		private GameObject CreateBoxSide(string name, float width, float height, Material mat, float scale_u, float scale_v, bool flip_normals=false) {
			GameObject temp_obj = new GameObject( name, typeof(CreatePlane5) );
			temp_obj.transform.position = Vector3.zero;
			MeshRenderer temp_mr = temp_obj.GetComponent<MeshRenderer>();
			temp_mr.material = mat;
			CreatePlane5 temp_plane = temp_obj.GetComponent<CreatePlane5>();
			
			temp_plane.anchor = TextAnchor.MiddleCenter;
			temp_plane.size = new Vector2(width,height);
			
			// The three-element arrays below set only the first entry (left or bottom) and the
			// last (right or top). The middle entry keeps its default of 0.
			temp_plane.segments = new Vector2(3, 3);
			// The plane's components are fetched before its settings are used by Create.
			temp_plane.GetMeshComponents();
			
			temp_plane.use_custom_x = true;
			temp_plane.custom_x_pos = new float[3];
			temp_plane.custom_x_pos[0] = border.left;
			temp_plane.custom_x_pos[2] = border.right;
			
			temp_plane.use_custom_y = true;
			temp_plane.custom_y_pos = new float[3];
			temp_plane.custom_y_pos[0] = border.bottom;
			temp_plane.custom_y_pos[2] = border.top;
			
			temp_plane.use_custom_u = true;
			temp_plane.custom_u = new int[3];
			temp_plane.custom_u[0] = border_uv.left;
			temp_plane.custom_u[2] = border_uv.right;

			temp_plane.use_custom_v = true;
			temp_plane.custom_v = new int[3];
			temp_plane.custom_v[0] = border_uv.bottom;
			temp_plane.custom_v[2] = border_uv.top;
			
			temp_plane.texture_scale.x = scale_u;
			temp_plane.texture_scale.y = scale_v;
			
			temp_plane.flip_normals = flip_normals;
			
			// The plane builds its own mesh here, and MeshMerge later reads it from the plane's
			// MeshFilter.
			temp_plane.Create();
			return temp_obj;
		}
		/// <summary>Fetch Common Components</summary>
		public void GetMeshComponents() {
			meshf = gameObject.GetComponent<MeshFilter>();
			if (meshf == null) {
				// The error is logged and the field is left null.
				Debug.LogError(name+": Missing MeshFilter!", gameObject);
			}
			
			meshr = gameObject.GetComponent<MeshRenderer>();
			if (meshr == null) {
				Debug.LogError(name+": Missing MeshRenderer!", gameObject);
			}
		}
		/// <summary>Destroy a List of GameObjects</summary>
		public void DeleteObjs( List<GameObject> temp_objs ) {
			// Null entries are skipped, and Destroy is used in play mode while DestroyImmediate is
			// used otherwise.
			for (int i=0; i<temp_objs.Count; i++) {
				if (temp_objs[i]==null) continue;
				// Destroy is refused outside play mode.
				if (Application.isPlaying) GameObject.Destroy(temp_objs[i]);
				else GameObject.DestroyImmediate(temp_objs[i]);
			}
			// The caller's list is emptied so that no destroyed references remain in it.
			temp_objs.Clear();
		}
		
		/// <summary>Remap mesh UV based on world positions</summary>
		public void ConvertToWorldUV() {
			Mesh mesh = null;
			// In play mode this reads the instance mesh; otherwise it reads the shared mesh.
			if (Application.isPlaying) mesh = meshf.mesh;
			else mesh = meshf.sharedMesh;
			
			// There is one UV per vertex. A vertex used by no triangle keeps (0,0), and a vertex
			// shared by triangles in different classes keeps the value written last.
			Vector2[] new_uvs = new Vector2[mesh.vertices.Length];
			int[] triangles = mesh.triangles;
			
			GameObject target_object = this.gameObject;
			for (int i=0; i<triangles.Length; i+=3) {
				Vector3 p1 = target_object.transform.TransformPoint(mesh.vertices[triangles[i]]);
				Vector3 p2 = target_object.transform.TransformPoint(mesh.vertices[triangles[i+1]]);
				Vector3 p3 = target_object.transform.TransformPoint(mesh.vertices[triangles[i+2]]);
				Vector3 n = Vector3.Cross(p1-p3, p2-p3).normalized;
				// Triangles are classed by their face normal: within 60° of ±Y (dot > 0.5), then
				// ±X, otherwise treated as facing Z. Each class projects onto the other two axes.
				// For example, a top vertex at (1,0.5,2) with texture_scale.y = 1 gets the UV
				// (2,1).
				if ((Vector3.Dot(Vector3.up, n)>0.5f) || (Vector3.Dot(-Vector3.up, n)>0.5f)) {
					new_uvs[triangles[i]]   = new Vector2(p1.z, p1.x)   * texture_scale.y;
					new_uvs[triangles[i+1]] = new Vector2(p2.z, p2.x)   * texture_scale.y;
					new_uvs[triangles[i+2]] = new Vector2(p3.z, p3.x)   * texture_scale.y;
					
				} else if ((Vector3.Dot(Vector3.right, n)>0.5f) || (Vector3.Dot(Vector3.left, n)>0.5f)) {
					new_uvs[triangles[i]]   = new Vector2(p1.z, p1.y)   * texture_scale.x;
					new_uvs[triangles[i+1]] = new Vector2(p2.z, p2.y)   * texture_scale.x;
					new_uvs[triangles[i+2]] = new Vector2(p3.z, p3.y)   * texture_scale.x;
					
				} else {
					new_uvs[triangles[i]]   = new Vector2(p1.x, p1.y)   * texture_scale.z;
					new_uvs[triangles[i+1]] = new Vector2(p2.x, p2.y)   * texture_scale.z;
					new_uvs[triangles[i+2]] = new Vector2(p3.x, p3.y)   * texture_scale.z;
				}
			}
			mesh.uv = new_uvs;
		}
		/// <summary>Will combine various meshes, with different materials, into a single mesh with sub-meshes for each material.</summary>
		public Mesh MeshMerge(GameObject[] mesh_obj_list, Material[] mat_list) {
			// Works in two passes: it first builds one mesh per material, then combines those
			// meshes as separate sub-meshes. The result keeps sub-mesh i paired with mat_list[i].
			string debug_msg = $"{gameObject.name}.MeshMerge( {mesh_obj_list.Length} meshes, {mat_list.Length} materials ):\n";

			Mesh final_mesh = new Mesh();
			final_mesh.name = gameObject.name;
			
			// Create merged submeshes, one per material
			List<Mesh> submeshes = new List<Mesh>();
			foreach (Material mat in mat_list) {
				debug_msg += $"Material: '{mat.name}' :\n";
				List<CombineInstance> combine = new List<CombineInstance>();
				foreach (GameObject mesh_obj in mesh_obj_list) {
					MeshFilter mf = mesh_obj.GetComponent<MeshFilter>();
					MeshRenderer mr = mesh_obj.GetComponent<MeshRenderer>();
					// Objects without a MeshFilter or a MeshRenderer are left out of every group.
					if (mf==null) continue;
					if (mr==null) continue;
					// Faces are grouped by reference equality with the shared material that
					// CreateBoxSide assigned.
					if (mr.sharedMaterial != mat) continue;
					CombineInstance new_ci = new CombineInstance();
					new_ci.mesh = Application.isPlaying ? mf.mesh : mf.sharedMesh;
					// The face's position and rotation are baked into its vertices.
					new_ci.transform = mesh_obj.transform.localToWorldMatrix;
					debug_msg += $"  + {mesh_obj.name}, {new_ci.mesh.triangles.Length}\n";
					combine.Add(new_ci);
				}
				Mesh submesh = new Mesh();
				submesh.name = mat.name+"_submesh";
				// Passing true merges all of this material's faces into one sub-mesh.
				submesh.CombineMeshes(combine.ToArray(), true);
				debug_msg += $"    = Found {combine.Count} meshes = {submesh.triangles.Length}\n";
				submeshes.Add(submesh);
			}
			debug_msg += "\n";
			
			debug_msg += "Sub-meshes Count: "+submeshes.Count+"\n";
			List<CombineInstance> combineMeshes = new List<CombineInstance>();
			for (int i=0; i<submeshes.Count; i++) {
				Mesh submesh = submeshes[i];
				debug_msg += $"    + {submesh.name}\n";
				CombineInstance ci = new CombineInstance();
				ci.mesh = submesh;
				// Under Create's reset this is the identity matrix.
				ci.transform = gameObject.transform.localToWorldMatrix;
				combineMeshes.Add(ci);
			}
			
			debug_msg += "Merging sub-meshes...\n";
			// Passing false keeps each per-material mesh as its own sub-mesh, in list order.
			final_mesh.CombineMeshes( combineMeshes.ToArray(), false );
			// CombineMeshes has already copied the data, so the intermediate meshes can be freed.
			foreach (Mesh submesh in submeshes) DestroyImmediate(submesh);
			
			debug_msg += "Updating sub-materials...\n";
			// The materials array is ordered to match the sub-mesh indices.
			if (Application.isPlaying) meshr.materials = mat_list;
			else meshr.sharedMaterials = mat_list;
			
			if(DEBUG) Debug.Log(debug_msg);
			
			return final_mesh;
		}

		#endregion
	#endregion
}
