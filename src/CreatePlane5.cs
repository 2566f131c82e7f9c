using UnityEngine;
using System.Collections.Generic;
using SOLRIVEL;

/// <summary>
/// Builds a grid of (segments.x + 1) * (segments.y + 1) vertices, row by row along y, so vertex (x,
/// y) sits at index x + y * columns. Triangles, UVs and ignored faces all rely on that order.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class CreatePlane5 : MonoBehaviour
{
	public bool DEBUG = false;
	private MeshFilter meshf;
	private MeshRenderer meshr;

	[Header("Settings")]
	public bool m_updateCollision = false;
	public bool flip_normals = false;
	public Camera m_targetCamera;

	[InspectorLabel("Segment Dimensions", -5, 0, 1, 1, 1, true)]
	public InspectorLabelItem _label_segment;

	public Vector2 size = Vector2.one;
	public Vector2 segments = Vector2.one;
	public Vector3 offset = Vector3.zero;
	public TextAnchor anchor = TextAnchor.MiddleCenter;

	public bool is_vertical = true;

	public bool use_custom_x = false;
	public bool use_custom_y = false;
	public float[] custom_x_pos;
	public float[] custom_y_pos;

	[InspectorLabel("Texture UV", -5, 0, 1, 1, 1, true)]
	public InspectorLabelItem _label_texture;

	public Vector3 texture_scale = Vector3.one;
	public Vector2 texture_offset = Vector2.zero;

	public bool use_custom_u = false;
	public bool use_custom_v = false;
	public int[] custom_u;
	public int[] custom_v;
	
	public bool use_world_u = false;
	public bool use_world_v = false;

	[InspectorLabel("Ignore Faces", -5, 0, 1, 1, 1, true)]
	public InspectorLabelItem _label_ignorefaces;

	public List<int> ignore_face_list = new List<int> ();

	[ContextMenu ("Help")]
	void Context_Help() {
		HelpSystem.OpenURL (GetType ().Name);
	}

	void Start()
	{
		GetMeshComponents();
	}

	public void Create()
	{
		string debug_msg = string.Format("CreatePlane( {0}, {1} ):\n", size, segments);

		// Save Position
		Vector3 pos = gameObject.transform.position;
		Quaternion rot = gameObject.transform.rotation;
		Vector3 scale = gameObject.transform.localScale;
		// The transform stays at identity until after ConvertToWorldUV, so TransformPoint there
		// returns the mesh's own coordinates. Restoring it earlier would bake this object's
		// placement into the UVs.
		gameObject.transform.position = Vector3.zero;
		gameObject.transform.rotation = Quaternion.identity;
		gameObject.transform.localScale = Vector3.one;

		// Calculate the Offset
		if(anchor == TextAnchor.LowerLeft ||
		   anchor == TextAnchor.MiddleLeft ||
		   anchor == TextAnchor.UpperLeft){
			// Anchor overwrites offset.x and offset.y on every call; only offset.z keeps its
			// inspector value. For size.x 4, a centre anchor gives -2, so x runs -2 to 2. Lower
			// anchors leave y at 0 to size.y, and upper anchors give -size.y to 0.
			offset.x = 0;
		}
		else if(anchor == TextAnchor.LowerCenter ||
		        anchor == TextAnchor.MiddleCenter ||
		        anchor == TextAnchor.UpperCenter){
			offset.x = -(size.x / 2);
		}
		else if(anchor == TextAnchor.LowerRight ||
		        anchor == TextAnchor.MiddleRight ||
		        anchor == TextAnchor.UpperRight){
			offset.x = -size.x;
		}

		if(anchor == TextAnchor.LowerLeft ||
		   anchor == TextAnchor.LowerCenter ||
		   anchor == TextAnchor.LowerRight){
			offset.y = 0;
		}
		else if(anchor == TextAnchor.MiddleLeft ||
		        anchor == TextAnchor.MiddleCenter ||
		        anchor == TextAnchor.MiddleRight){
			offset.y = -(size.y / 2);
		}
		else if(anchor == TextAnchor.UpperLeft ||
		        anchor == TextAnchor.UpperCenter ||
		        anchor == TextAnchor.UpperRight){
			offset.y = -size.y;
		}

		// Create the Mesh
		if (meshf.mesh != null)
		{
			// Destroy old mesh
			Destroy(meshf.mesh);
		}
		meshf.mesh = CreateMesh();

		// Flip Normals
		if (flip_normals){
			// Must follow CreateMesh, which recalculates normals from the winding; flipping first
			// would be undone.
			meshf.mesh = ReverseNormals (meshf.mesh);
		}
		
		// Fix World UV/World Texture UVs
		if (use_world_u || use_world_v){
			ConvertToWorldUV (use_world_u, use_world_v);
		}

		// Restore Position
		gameObject.transform.position = pos;
		gameObject.transform.rotation = rot;
		gameObject.transform.localScale = scale;

		// Update the Mesh Collider
		if (m_updateCollision){
			// The collider gets the renderer's shared mesh, so it matches the new shape.
			MeshCollider meshc = gameObject.GetOrAddComponent<MeshCollider> ();
			if (meshc != null) {
				meshc.sharedMesh = meshf.sharedMesh;
			}
		}

		if (DEBUG) {
			Debug.Log (debug_msg, gameObject);
		}
	}

	public Mesh CreateMesh()
	{
		string debug_msg = string.Format("CreateMesh():\n", size, segments);
		
		// Setup Mesh object
		Mesh mesh = new Mesh();
		mesh.name = gameObject.name + "Mesh";
		
		// Create X and Y vertices
		List<float> segment_x_list = new List<float> ();
		List<float> segment_y_list = new List<float> ();

		// X
		if (use_custom_x) {
			segment_x_list = CreateSegmentSize (size.x, (int)segments.x, custom_x_pos, "X");
		} else {
			segment_x_list = CreateSegmentSize (size.x, (int)segments.x, "X");
		}

		// Y
		if (use_custom_y) {
			segment_y_list = CreateSegmentSize (size.y, (int)segments.y, custom_y_pos, "Y");
		} else {
			segment_y_list = CreateSegmentSize (size.y, (int)segments.y, "Y");
		}
		
		debug_msg += "Creating Segments, "+segment_x_list.Count+", "+segment_y_list.Count+"\n";
		
		// Add verticies
		List<Vector3> vert_list = new List<Vector3>();
		foreach(float y_val in segment_y_list){
			foreach(float x_val in segment_x_list){
				Vector3 new_vert = new Vector3(x_val + offset.x, y_val + offset.y, offset.z);

				// Horizontal mode lays the grid in XZ, with grid y along world z and offset.z as
				// the height.
				if (!is_vertical) {
					new_vert = new Vector3(x_val + offset.x, offset.z, y_val + offset.y);
				}

				vert_list.Add(new_vert);
			}
		}
		mesh.vertices = vert_list.ToArray();
		
		debug_msg += "Created "+vert_list.Count + " vertices.\n";
		
		// Create the triangles
		// 2 triangles per segments, segments * segments * 2
		int count = ((segment_y_list.Count - 1) * (segment_x_list.Count - 1) * 2);
		List<int> tri_list = new List<int>();
		
		// Three by two segments give 12 triangles; the count only feeds this log.
		debug_msg += "Creating "+count+" triangles for ("+(segment_x_list.Count - 1)+", "+(segment_y_list.Count - 1)+") segments:\n";
		for (int y = 0; y < segment_y_list.Count - 1; y++)
		{
			for (int x = 0; x < segment_x_list.Count - 1; x++)
			{
				debug_msg += string.Format("    - Face ({0}, {1}): ", x, y);
				
				// Check if in ignore list
				int tri_index = (int)(y * segments.x + x);

				// Face index is y * segments.x + x, the same formula as AddIgnoreFace. With 4
				// segments across, face (1, 2) is 9.
				if(IgnoreFace(tri_index, ignore_face_list)){
					debug_msg += "Face on ignore list, skipping.";
					
				} else {
					// Triangle 1
					int a = (x + y * segment_x_list.Count);
					int b = (x + (y + 1) * segment_x_list.Count);
					int c = ((x + 1) + y * segment_x_list.Count);
					debug_msg += string.Format("({0}, {1}, {2}), ", a, b, c);
					tri_list.Add(a);
					tri_list.Add(b);
					tri_list.Add(c);
					
					// Triangle 2
					a = ((x + 1) + y * segment_x_list.Count);
					b = (x + (y + 1) * segment_x_list.Count);
					c = ((x + 1) + (y + 1) * segment_x_list.Count);
					debug_msg += string.Format("({0}, {1}, {2})", a, b, c);
					tri_list.Add(a);
					tri_list.Add(b);
					tri_list.Add(c);
				}
				debug_msg += "\n";
			}
		}
		mesh.triangles = tri_list.ToArray();
		
		debug_msg += "Creating UVs...\n";
		
		// Setup the proper UV coords
		List<float> uv_x = new List<float> ();
		List<float> uv_y = new List<float> ();

		// NOTE: You cannot just assume the image dimenstion is will fit the plane.
		// --- The best bet is make the images square and the plane dimensions is
		// --- 		also square, then scale the image to fit...
		// Texture is always done X=0-1 and Y=0-1, use texture scale to scale to proper dimensions

		// Generate U and V indexes
		uv_x = CreateUVCoords((int) segments.x, texture_scale.x, "U");
		uv_y = CreateUVCoords((int) segments.y, texture_scale.y, "V");

		// Get the image size (if possible)
		Material mat = meshr.sharedMaterial;
		// The shared material is read, so this renderer gets no material instance of its own.
		if (mat != null) {
			Texture2D image_tex = mat.mainTexture as Texture2D;
			if (image_tex != null) {
				// Convert to custom uv size
				if (use_custom_u) {
					// Pixel-based custom UVs need a Texture2D for its size; without one the even
					// spacing above stays.
					uv_x = CreateUVCoords (image_tex.width, (int) segments.x, custom_u, texture_scale.x, "U");
				}
				if (use_custom_v) {
					uv_y = CreateUVCoords (image_tex.height, (int) segments.y, custom_v, texture_scale.y, "V");
				}
			} else {
				debug_msg += "- No Texture2D with this material.\n";
			}
		} else {
			debug_msg += "- No material assigned.\n";
		}

		// Create one big array of uv coords
		List<Vector2> uvs = new List<Vector2>();
		// Y outer and x inner, as in the vertex loop, so each UV lines up with its vertex.
		foreach(float y_coord in uv_y){
			foreach (float x_coord in uv_x) {
				Vector2 uv_pos = new Vector2(x_coord, y_coord) + texture_offset;
				uvs.Add(uv_pos);
			}
		}
		mesh.uv = uvs.ToArray();

		// Final Mesh Settings
		debug_msg += "Recalculate Normals\n";
		mesh.RecalculateNormals();
		debug_msg += "Recalculate Bounds\n";
		mesh.RecalculateBounds();
		
		if (DEBUG) {
			Debug.Log (debug_msg, gameObject);
		}
		return mesh;
	}
	
	public void GetMeshComponents(){
		meshf = GetComponent<MeshFilter>();
		if (meshf == null)
		{
			Debug.LogError("" + name + ": Missing MeshFilter!", gameObject);
		}
		meshr = GetComponent<MeshRenderer>();
		if (meshr == null)
		{
			Debug.LogError("" + name + ": Missing MeshRenderer!", gameObject);
		}
	}
	
	/// <summary>
	/// Returns segments + 1 running positions from 0 up to size; size 4 with 2 segments gives 0, 2,
	/// 4. Zero segments yields only [0], so no faces.
	/// </summary>
	public List<float> CreateSegmentSize(float size, int segments, string label=""){
		string debug_msg = string.Format("CreateSegmentSize( {0}, {1} ): {2}\n", size, segments, label);

		float segment_size = (size / segments);

		debug_msg += string.Format("- {0} = {1}m ({2} segs) = {3}m size\n", label, size, segments, segment_size);

		// Create the array
		List<float> sizes = new List<float>();

		for (int x = 0; x < segments + 1; x++){
			float s = segment_size;
			
			// First is always 0, last is always size
			if (x == 0){
				s = 0;
			} else {
				// Add last value
				s += sizes[x-1];
			}
			sizes.Add (s);
		}

		if (DEBUG) {
			Debug.Log (debug_msg, gameObject);
		}

		return sizes;
	}
	
	/// <summary>
	/// Positive entries are fixed widths; zero or negative entries share what is left equally. Size
	/// 10 with [2, 0, 0] gives 0, 2, 6, 10. Entries up to index segments - 1 are read, so the array
	/// needs at least segments items.
	/// </summary>
	public List<float> CreateSegmentSize(float size, int segments, float[] custom_size_list, string label=""){
		string debug_msg = string.Format("CreateSegmentSize( {0}, {1}, {2} ): {3}\n", size, segments, custom_size_list.Length, label);

		int custom_size_count = 0;
		float custom_size_total = 0;
		for(int i=0; i<custom_size_list.Length; i++){
			if(custom_size_list[i] > 0){
				custom_size_count++;
				custom_size_total += custom_size_list[i];
			}
		}
		
		// 0 indexes = auto generate size
		int auto_size_count = custom_size_list.Length - custom_size_count;
		
		// Get the remaining size for auto generate
		float auto_size_total = size - custom_size_total;
		
		// Get the new segment_size
		float segment_size = auto_size_total / auto_size_count;
		
		debug_msg += string.Format("- {0} = {1}m ({2} segs) = \n", label, size, segments);
		debug_msg += string.Format("    + {0}m ({1} segs @ {2}m size)\n", auto_size_total, auto_size_count, segment_size);
		debug_msg += string.Format("    + {0}m ({1} segs)\n", custom_size_total, custom_size_count);
		
		// Create the array
		List<float> sizes = new List<float>();
		
		for (int x = 0; x < segments + 1; x++){
			float s = segment_size;
			
			// First is always 0, last is always size
			if (x == 0){
				s = 0;
			} else {
				if(custom_size_list[x-1] > 0) {
					s = custom_size_list[x-1];
				}
				s += sizes[x - 1];
			}
			sizes.Add (s);
		}
		
		return sizes;
	}

	/// <summary>
	/// Spans 0 to texture_scale rather than 0 to 1. Four segments at scale 2 give 0, 0.5, 1, 1.5,
	/// 2, repeating the texture twice.
	/// </summary>
	public List<float> CreateUVCoords(int segments, float texture_scale, string label=""){
		float size = 1; // Always 1
		string debug_msg = string.Format("CreateUVCoords( {0}, {1}, *{2} ): {3}\n", size, segments, texture_scale, label);
		
		float segment_size = (size / segments) * texture_scale;
		
		debug_msg += string.Format("- {0} = {1} ({2} segs) = {3} size\n", label, size, segments, segment_size);
		
		// Create the array
		List<float> sizes = new List<float>();
		
		for (int x = 0; x < segments + 1; x++){
			float s = segment_size;
			
			// First is always 0, last is always size
			if (x == 0){
				s = 0;
			} else {
				// Add last value
				s += sizes[x-1];
			}
			sizes.Add (s);
		}

		if (DEBUG) {
			Debug.Log (debug_msg, gameObject);
		}

		return sizes;
	}
	
	/// <summary>
	/// Custom entries are pixel widths divided by image_size; only the auto widths are multiplied
	/// by texture_scale. Width 256 with [64, 0] at scale 1 gives 0, 0.25, 1.
	/// </summary>
	public List<float> CreateUVCoords(float image_size, int segments, int[] custom_uv_list, float texture_scale, string label=""){
		string debug_msg = string.Format("CreateUVCoords( {0}, {1}, {2}, *{3} ): {4}\n", image_size, segments, custom_uv_list.Length, texture_scale, label);

		int custom_uv_count = 0;
		float custom_uv_total = 0;
		for(int i=0; i<custom_uv_list.Length; i++){
			if(custom_uv_list[i] > 0){
				custom_uv_count++;
				custom_uv_total += custom_uv_list[i];
			}
		}
		
		// 0 indexes = auto generate size
		int auto_uv_count = custom_uv_list.Length - custom_uv_count;
		
		// Get the remaining size for auto generate
		float auto_uv_total = image_size - custom_uv_total;
		
		// Get the new segment_uv
		float segment_uv = auto_uv_total / auto_uv_count;
		
		debug_msg += string.Format("- {0} = {1} pixels ({2} segs) = \n", label, image_size, segments);
		debug_msg += string.Format("    + {0} pixels ({1} segs @ {2} pixels)\n", auto_uv_total, auto_uv_count, segment_uv);
		debug_msg += string.Format("    + {0} pixels ({1} segs)\n", custom_uv_total, custom_uv_count);
		
		// Create the array
		List<float> uv = new List<float>();
		
		for (int x = 0; x < segments + 1; x++){
			// Convert to percentage
			float s = (segment_uv / image_size) * texture_scale;
			
			// First is always 0, last is always size
			if (x == 0){
				s = 0;
			} else {
				if(custom_uv_list[x-1] > 0) {
					// More than 0 = actual size
					s = custom_uv_list[x-1] / image_size;
				}

				// Add last image dimension
				s += uv[x - 1];
			}
			uv.Add (s);
		}
		
		if (DEBUG) {
			Debug.Log (debug_msg, gameObject);
		}

		return uv;
	}

	/* Ignore Faces
	 * 
	 */

	bool IgnoreFace( int tri_index, List<int> ignore_tri_list ){
		bool result = false;

		for (int i = 0; i < ignore_tri_list.Count; i++) {
			if (ignore_tri_list [i] == tri_index) {
				result = true;
			}
		}

		return result;
	}
	public void AddIgnoreFace( float x, float y, ref List<int> ignore_tri_list ){
		AddIgnoreFace (new Vector2 (x, y), ref ignore_tri_list);
	}
	public void AddIgnoreFace( Vector2 face_coords, ref List<int> ignore_tri_list ){
		// Fractional coordinates are truncated after the multiply, and an index already present is
		// not added again.
		int tri_index = (int)(face_coords.y * segments.x + face_coords.x);

		if (!ignore_tri_list.Contains (tri_index)) {
			ignore_tri_list.Add (tri_index);
		}
	}
	
	// http://wiki.unity3d.com/index.php/ProceduralPrimitives
	public Mesh ReverseNormals(Mesh mesh)
	{
		if (mesh == null)
		{
			return null;
		}
		
		Vector3[] normals = mesh.normals;
		for (int i = 0; i < normals.Length; i++)
			normals[i] = -normals[i];
		mesh.normals = normals;

		for (int m = 0; m < mesh.subMeshCount; m++)
		{
			int[] triangles = mesh.GetTriangles(m);
			for (int i = 0; i < triangles.Length; i += 3)
			{
				// Swapping the first two indices reverses each triangle's winding, so culling
				// agrees with the negated normals.
				int temp = triangles[i + 0];
				triangles[i + 0] = triangles[i + 1];
				triangles[i + 1] = temp;
			}
			mesh.SetTriangles(triangles, m);
		}
		
		return mesh;
	}

	//https://forum.unity3d.com/threads/world-texture-mapping-script.286538/
	public void ConvertToWorldUV(bool use_u, bool use_v){
		Mesh mesh;

		// Outside play mode the shared mesh is edited, since reading mesh there would create a
		// per-object copy.
		if(Application.isPlaying){
			//Use run-time mesh
			mesh = meshf.mesh;
		} else {
			//Use saved mesh
			mesh = meshf.sharedMesh;
		}

		// Sized to the vertex count. Vertices no triangle uses, such as those of ignored faces,
		// keep UV (0, 0).
		Vector2[] uvs = new Vector2[mesh.vertices.Length]; 
		int[] tris = mesh.triangles;
		GameObject root = gameObject;

		for (int i = 0; i < tris.Length; i += 3){
			// Get the triangle vertexes
			Vector3 p = root.transform.TransformPoint(mesh.vertices[tris[i]]);
			Vector3 p2 = root.transform.TransformPoint(mesh.vertices[tris[i + 1]]);
			Vector3 p3 = root.transform.TransformPoint(mesh.vertices[tris[i + 2]]);

			// Get the normals
			Vector3 normal = Vector3.Cross(p - p3, p2 - p3).normalized;

			// Check if Vertical/Top
			if ((Vector3.Dot(Vector3.up, normal) > 0.5f) || (Vector3.Dot(-Vector3.up, normal) > 0.5f)){
				// The normal is within 60 degrees of up or down (dot above 0.5), so world (z, x)
				// is used. The next branch does the same for facing along x, using (z, y). Faces
				// along z fall through to the flags below.
				uvs[tris[i]] = new Vector2(p.z, p.x) * texture_scale.y;
				uvs[tris[i+1]] = new Vector2(p2.z, p2.x) * texture_scale.y;
				uvs[tris[i+2]] = new Vector2(p3.z, p3.x) * texture_scale.y;
			} 
			// Vertical Wall X
			else if ((Vector3.Dot(Vector3.right, normal) > 0.5f) || (Vector3.Dot(Vector3.left, normal) > 0.5f)){
				uvs[tris[i]] = new Vector2(p.z, p.y) * texture_scale.x;
				uvs[tris[i+1]] = new Vector2(p2.z, p2.y) * texture_scale.x;
				uvs[tris[i+2]] = new Vector2(p3.z, p3.y) * texture_scale.x;
			}
			// Use existing UVs, but override the X coords
			else if (use_u && !use_v){
				uvs[tris[i]] = new Vector2(p.x * texture_scale.z + texture_offset.x, mesh.uv[tris[i]].y);
				uvs[tris[i+1]] = new Vector2(p2.x * texture_scale.z + texture_offset.x, mesh.uv[tris[i+1]].y);
				uvs[tris[i+2]] = new Vector2(p3.x * texture_scale.z + texture_offset.x, mesh.uv[tris[i+2]].y);
			}
			// Use existing UVs, but override the Y coords
			else if (!use_u && use_v){
				uvs[tris[i]] = new Vector2(mesh.uv[tris[i]].x, p.y * texture_scale.z + texture_offset.y);
				uvs[tris[i+1]] = new Vector2(mesh.uv[tris[i+1]].x, p2.y * texture_scale.z + texture_offset.y);
				uvs[tris[i+2]] = new Vector2(mesh.uv[tris[i+2]].x, p3.y * texture_scale.z + texture_offset.y);
			}
			// Override both X & Y coords
			else {
				uvs[tris[i]] = new Vector2(p.x, p.y) * texture_scale.z + texture_offset;
				uvs[tris[i+1]] = new Vector2(p2.x, p2.y) * texture_scale.z + texture_offset;
				uvs[tris[i+2]] = new Vector2(p3.x, p3.y) * texture_scale.z + texture_offset;
			}
		}
		
		mesh.uv = uvs;
	}

	// http://forum.unity3d.com/threads/calculate-world-screen-width-and-height-at-a-certain-z-distance-from-camera.300596/#post-4904718
	public void UseCameraFrustrum(){
		if (m_targetCamera == null) {
			Debug.LogError ("No Camera is assigned to this component.");
			return;
		}

		// offset.z is the distance from the camera at which the screen corners are projected.
		if (offset.z <= 0) {
			Debug.LogError ("Unable to create mesh, check that the Z offset is >0. This is used for augmented reality.");
			return;
		}

		string debug_msg = string.Empty;

		// 1. Create LL/UL points from Screen Space of Camera
		Vector3 ll = new Vector3 (0, 0, offset.z);
		Vector3 ur = new Vector3 (m_targetCamera.pixelWidth, m_targetCamera.pixelHeight, offset.z);
		debug_msg += "Screen: LL = "+ll+" UR = "+ur+"\n";

		// 2. Convert the ScreenSpace points to WorldSpace points
		ll = m_targetCamera.ScreenToWorldPoint (ll);
		ur = m_targetCamera.ScreenToWorldPoint (ur);
		// Width and height below are world X and Y differences, so they match the view only while
		// the camera looks along world Z.
		debug_msg += "ScreenToWorldPoint: LL = "+ll+" UR = "+ur+"\n";

		// 3. Update the size using LL/UR points
		size.x = ur.x - ll.x;
		size.y = ur.y - ll.y;

		// 4. Generate the plane mesh
		Create();

		// Debug the Normals
		if (DEBUG) {
			Vector3 normal = (ll - m_targetCamera.transform.position).normalized;
			ll.DrawNormal (normal, Color.cyan, 10.0f, 0.2f);
			ur.DrawNormal (normal, Color.cyan, 10.0f, 0.2f);

			Debug.Log (debug_msg);
		}
	}
}
