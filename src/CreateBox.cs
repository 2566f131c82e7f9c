/*
 * Builds a box mesh out of six flat bordered planes. Each plane has up to four vertex columns and
 * four rows, so its border strips get their own UV band, nine-slice style. CreateMesh saves and
 * clears the transform and calls CreateBoxMesh. CreateBoxMesh makes each face as a temporary child
 * object with its own material, then merges them through MeshMerge into one mesh with one submesh
 * per distinct material, and recomputes normals, bounds and tangents. CreateMesh can then replace
 * the UVs with world-projected ones and size a BoxCollider. The is_vertical field is state shared
 * between calls: CreateBoxMesh sets it before each CreatePlaneMesh call to choose between an XZ
 * and an XY plane.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// CreateMesh writes the MeshFilter, and CreateBoxMesh reads the MeshRenderer's shared material as
/// the default for every face.
/// </summary>
[RequireComponent( typeof( MeshFilter ) )]
[RequireComponent( typeof( MeshRenderer ) )]

public class CreateBox : MonoBehaviour {

	[ Tooltip( "console debug flag" )]
	public bool DEBUG = false;

	[Range( 0.0001f , 1000 )]
	public float width = 1;

	[Range( 0.0001f , 1000 )]
	public float height = 1;

	[Range( 0.0001f , 1000 )]
	public float depth = 1;
	/// <summary>
	/// Shifts the finished geometry in local space. CreateMesh places the object at offset while
	/// building, and MeshMerge runs the world-space planes through that matrix, so every vertex
	/// ends up moved by offset.
	/// </summary>
	public Vector3 offset = Vector3.zero;

	/// <summary>
	/// Distance in mesh units from each plane edge to its inner cut line. A zero border drops that
	/// cut, leaving fewer vertex columns or rows. The same four values apply in each plane's own
	/// axes on all six faces.
	/// </summary>
	[Range( 0 , 2.0f)]
	public float border_left = 0.1f;

	[Range( 0 , 2.0f)]
	public float border_right = 0.1f;

	[Range( 0 , 2.0f)]
	public float border_top = 0.1f;

	[Range( 0 , 2.0f)]
	public float border_bottom = 0.1f;

	/// <summary>
	/// When false, the bottom plane is turned 180 degrees about X so it faces down. When true, it
	/// keeps the upward facing it is built with.
	/// </summary>
	public bool flip_bottom = false ;

	/// <summary>
	/// Pixel insets into the main texture that place the inner UV cuts. They are read only when the
	/// object's shared material has a Texture2D main texture.
	/// </summary>
	public RectOffset border_uv;

	public bool use_world_uv = false;

	/// <summary>
	/// Each component scales one group of faces in ConvertToWorldUV: y for faces whose normal is
	/// mostly vertical, x for faces mostly along X, and z for the rest.
	/// </summary>
	public Vector3 texture_scale = Vector3.one;

	/// <summary>
	/// Sets where each plane's origin sits. Centre anchors split the size around zero, and the
	/// others put zero at an edge. All nine TextAnchor values are handled on both axes.
	/// </summary>
	public TextAnchor anchor = TextAnchor.MiddleCenter;

	/// <summary>
	/// Chooses the plane layout in CreatePlaneMesh: false builds vertices as (w, 0, h) and true as
	/// (w, h, 0).
	/// </summary>
	private bool is_vertical = false;

	/// <summary>
	/// A null face material falls back to the renderer's shared material in CreateBoxMesh.
	/// </summary>
	public Material top_material = null ;
	public Material bottom_material = null ;
	public Material left_material = null ;
	public Material right_material = null ;
	public Material front_material = null ;
	public Material back_material = null ;

	public List< GameObject > temp_objs = new List< GameObject >();
	public bool delete_temp_objs = true;

	/// <summary>
	/// When true, CreateMesh adds or resizes a BoxCollider to fit the new mesh.
	/// </summary>
	public bool update_collision = false;

	[ ContextMenu("Help") ]
	void Context_Help () {
		HelpSystem.OpenURL( GetType().Name );
	}

	// Setters
	public void SetWidth( float value ) {
		width = value;
	}
	public void SetHeight( float value ) {
		height = value;
	}
	public void SetDepth( float value ) {
		depth = value;
	}
	public void SetBorderLeft( float value ) {
		border_left = value;
	}
	public void SetBorderRight( float value ) {
		border_right = value;
	}
	public void SetBorderTop( float value ) {
		border_top = value;
	}
	public void SetBorderBottom( float value ) {
		border_bottom = value;
	}
	/// <summary>
	/// Writes one material to the renderer and to all six face slots. The next CreateMesh then puts
	/// every face on one material.
	/// </summary>
	public void SetMaterial( Material value ) { 
		MeshRenderer mr = GetComponent<MeshRenderer>();
		if( mr != null ) {
			mr.material = value;
		}
		top_material = value;
		bottom_material = value;
		left_material = value;
		right_material = value;
		front_material = value;
		back_material = value;
	}

	// Get Materials
	public List< Material > CollectMaterials() {
		// Lists the non-null face materials in top, bottom, left, right, front, back order and
		// keeps duplicates. That order differs from the submesh order CreateBoxMesh builds, so
		// positions here do not match submesh indexes.
		List< Material > mat_list = new List< Material >();

		if( top_material != null ) { mat_list.Add( top_material ); }
		if( bottom_material != null ) { mat_list.Add( bottom_material ); }
		if( left_material != null ) { mat_list.Add( left_material ); }
		if( right_material != null ) { mat_list.Add( right_material ); }
		if( front_material != null ) { mat_list.Add( front_material ); }
		if( back_material != null ) { mat_list.Add( back_material ); }

		return mat_list;
	}

	// Create Mesh
	public void CreateMesh() {
		
		// Store for reset
		// to prevent scaling of transform and mesh
		Vector3 pos = this.gameObject.transform.position;
		Quaternion rot = this.gameObject.transform.rotation;
		Vector3 scale = this.gameObject.transform.localScale;
		
		// Wipe transform for calculation
		this.gameObject.transform.position = Vector3.zero + offset;
		this.gameObject.transform.rotation = Quaternion.identity;
		this.gameObject.transform.localScale = Vector3.one;

		// Returns before any geometry is built and puts the saved transform back, so this early
		// exit leaves the object where it was.
		if( GetComponent<Renderer>().sharedMaterial == null ) {
			Debug.LogError( "CreateBox(): No material on " + this.gameObject.name + ", halting.", this.gameObject );
			this.gameObject.transform.position = pos;
			this.gameObject.transform.rotation = rot;
			this.gameObject.transform.localScale = scale;
			return;
		}

		// Ensure we have a mesh filter.
		MeshFilter mf = GetComponent<MeshFilter>();
		if( mf == null ) { return; }
		
		// Create New Mesh Mesh.
		// There are six planes, with one sub-mesh for each plane
		// Each sub-mesh has a de facto material index, and all
		// materials share the same variable names. It's crucial
		// that the order of materials match the index of the side
		mf.mesh = CreateBoxMesh( width, height, depth, border_left, border_right, border_top, border_bottom, border_uv );
		
		// Runs while the transform is still cleared, so the projection uses position offset, no
		// rotation and unit scale. Tangents were already computed from the plane UVs in
		// CreateBoxMesh and are not recomputed here.
		if( use_world_uv == true ) {
			ConvertToWorldUV();
		}

		// Create Collision
		if( update_collision == true ) {
			BoxCollider col = GetComponent<BoxCollider>();
			if( col == null ) {
				col = this.gameObject.AddComponent<BoxCollider>();
			}
			// The collider takes the unscaled box size. The centre comes from the mesh bounds
			// because the box rises from 0 to height rather than being centred on Y.
			Vector3 box_scale = new Vector3( width, height, depth );
			col.size = box_scale;
			// The mesh's own bounds are local and already hold the offset, so they do not include
			// the saved rotation or scale.
			col.center = mf.sharedMesh.bounds.center;
		}

		this.gameObject.transform.position = pos;
		this.gameObject.transform.rotation = rot;
		this.gameObject.transform.localScale = scale;

	}

	/// <summary>
	/// Only logs its own name and builds nothing.
	/// </summary>
	public void CreateTestPlane() {
		string msg = string.Format( "CreateTestPlane()" );

		Debug.Log( msg );

		return;
	}
	
	// Create Box Mesh
	public Mesh CreateBoxMesh( float width , float height , float depth , 
	                          float border_left , float border_right , float border_top , float border_bottom,
	                          RectOffset border_uv ) {

		// mat_list keeps this rule: index 0 is the renderer's material, followed by each distinct
		// face material in the order first met (bottom, top, front, back, left, right). Renderer
		// slot k and submesh k both come from entry k.
		List< GameObject > child_list = new List< GameObject >();
		List< Material > mat_list = new List< Material >();
		MeshRenderer mr = null;

		// populate mat list, start with the parent
		mat_list.Add( GetComponent<MeshRenderer>().sharedMaterial );

		// DEBUG
		if( DEBUG ) {
			Debug.Log( "Editor: mat_list: " + mat_list.Count + " -> " + ((mat_list[0] != null )? mat_list[0].name : "<null>") );
		}

		// Bottom and top are built flat in XZ. The four sides are built after the flag flips to
		// true.
		is_vertical = false;

		// BOTTOM

		// Plane Object
		GameObject bottom_obj = new GameObject( "bottom" , typeof( MeshFilter ) , typeof( MeshRenderer ) );
		mr = bottom_obj.GetComponent<MeshRenderer>();
		// Start from the default material and override it only when this face has its own.
		mr.sharedMaterial = mat_list[0];
		if( bottom_material != null ) {

			mr.sharedMaterial = bottom_material;

			// De-duplicates materials so faces sharing one material share a submesh. For example,
			// if top and left use M and the rest are null, mat_list ends as [default, M] and the
			// mesh has two submeshes.
			if( mat_list.Contains( mr.sharedMaterial ) == false ) {
				mat_list.Add( mr.sharedMaterial ); 
			}

		}

		// The index argument only shows up in CreatePlaneMesh's debug text. Grouping into
		// submeshes happens in MeshMerge by comparing renderer materials.
		bottom_obj.GetComponent<MeshFilter>().mesh = CreatePlaneMesh( width , depth , border_left , border_right , border_top , border_bottom, border_uv, mat_list.IndexOf( mr.sharedMaterial ), "Bottom" );
		
		if( flip_bottom == false ) {
			// The plane is wound to face +Y. Turning it 180 about X makes the bottom face outward,
			// and it stays at y = 0.
			bottom_obj.transform.rotation = Quaternion.Euler( 180 , 0 , 0 );
		}

		bottom_obj.transform.parent = transform;
		
		child_list.Add( bottom_obj );

		// TOP

		// Plane Object
		GameObject top_obj = new GameObject( "top" , typeof( MeshFilter ) , typeof( MeshRenderer ) );
		mr = top_obj.GetComponent<MeshRenderer>();
		mr.sharedMaterial = mat_list[0];
		if( top_material != null ) {

			mr.sharedMaterial = top_material;

			if( mat_list.Contains( mr.sharedMaterial ) == false ) {
				mat_list.Add( mr.sharedMaterial ); 
			}

		}

		top_obj.GetComponent<MeshFilter>().mesh = CreatePlaneMesh( width , depth , border_left , border_right , border_top , border_bottom, border_uv, mat_list.IndexOf( mr.sharedMaterial ), "Top" );
		
		// New objects appear at the world origin, which CreateMesh has cleared, so adding height
		// puts the top face at y = height.
		top_obj.transform.position += new Vector3( 0 , height , 0 );

		top_obj.transform.parent = transform;
		
		child_list.Add( top_obj );
		
		is_vertical = true;
		
		// FRONT
		
		// Plane Object
		GameObject front_obj = new GameObject( "front" , typeof( MeshFilter ) , typeof( MeshRenderer ) );
		mr = front_obj.GetComponent<MeshRenderer>();
		mr.sharedMaterial = mat_list[0];
		if( front_material != null ) {

			mr.sharedMaterial = front_material;

			if( mat_list.Contains( mr.sharedMaterial ) == false ) {
				mat_list.Add( mr.sharedMaterial ); 
			}

		}
		
		// Vertical planes are wound to face -Z. Turning the front 180 about Y makes it face +Z at
		// z = depth / 2. Raising it by height / 2 lines it up with the 0..height span of the
		// centre-anchored top and bottom.
		front_obj.GetComponent<MeshFilter>().mesh = CreatePlaneMesh( width , height , border_left , border_right , border_top , border_bottom, border_uv, mat_list.IndexOf( mr.sharedMaterial ), "Front" );
		
		front_obj.transform.parent = transform;
		front_obj.transform.position += new Vector3( 0 , ( height / 2 ) , ( depth / 2 ) );
		front_obj.transform.rotation = Quaternion.Euler( 0 , 180 , 0 );
		
		child_list.Add( front_obj );

		// BACK
		
		// Plane Object
		GameObject back_obj = new GameObject( "back" , typeof( MeshFilter ) , typeof( MeshRenderer ) );
		mr = back_obj.GetComponent<MeshRenderer>();
		mr.sharedMaterial = mat_list[0];
		if( back_material != null ) {

			mr.sharedMaterial = back_material;

			if( mat_list.Contains( mr.sharedMaterial ) == false ) {
				mat_list.Add( mr.sharedMaterial ); 
			}

		}
		
		back_obj.GetComponent<MeshFilter>().mesh = CreatePlaneMesh( width , height , border_left , border_right , border_top , border_bottom, border_uv, mat_list.IndexOf( mr.sharedMaterial ), "Back" );
		
		back_obj.transform.position += new Vector3( 0 , ( height / 2 ) , ( -depth / 2 ) );
		back_obj.transform.rotation = Quaternion.Euler( 0 , 0 , 0 );
		back_obj.transform.parent = transform;
		
		child_list.Add( back_obj );

		// LEFT
		
		// Plane Object
		GameObject left_obj = new GameObject( "left" , typeof( MeshFilter ) , typeof( MeshRenderer ) );
		mr = left_obj.GetComponent<MeshRenderer>();
		mr.sharedMaterial = mat_list[0];
		if( left_material != null ) {

			mr.sharedMaterial = left_material;

			if( mat_list.Contains( mr.sharedMaterial ) == false ) {
				mat_list.Add( mr.sharedMaterial ); 
			}

		}
		
		// The side faces span depth by height. This one sits at +X and is turned -90 about Y, so
		// it faces +X.
		left_obj.GetComponent<MeshFilter>().mesh = CreatePlaneMesh( depth , height , border_left , border_right , border_top , border_bottom, border_uv, mat_list.IndexOf( mr.sharedMaterial ), "Left" );
		
		left_obj.transform.position += new Vector3( ( width / 2 ) , ( height / 2 ) , 0 );
		left_obj.transform.rotation = Quaternion.Euler( 0 , -90 , 0 );
		left_obj.transform.parent = transform;
		
		child_list.Add( left_obj );
		
		// RIGHT
		
		// Plane Object
		GameObject right_obj = new GameObject( "right" , typeof( MeshFilter ) , typeof( MeshRenderer ) );
		mr = right_obj.GetComponent<MeshRenderer>();
		mr.sharedMaterial = mat_list[0];
		if( right_material != null ) {

			mr.sharedMaterial = right_material;

			if( mat_list.Contains( mr.sharedMaterial ) == false ) {
				mat_list.Add( mr.sharedMaterial ); 
			}

		}
		
		right_obj.GetComponent<MeshFilter>().mesh = CreatePlaneMesh( depth , height , border_left , border_right , border_top , border_bottom, border_uv,  mat_list.IndexOf( mr.sharedMaterial ), "Right" );
		
		// Sits at -X and is turned 90 about Y, so it faces -X.
		right_obj.transform.position += new Vector3( -( width / 2 ) , ( height / 2 ) , 0 );
		right_obj.transform.rotation = Quaternion.Euler( 0 , 90 , 0 );
		right_obj.transform.parent = transform;
		
		child_list.Add( right_obj );
		
		// Create Mesh
		Mesh goMesh = new Mesh();
		goMesh.name = "BoxMesh";
		DestroyImmediate( goMesh );
		
		// MeshHelper merge
		goMesh = MeshMerge( child_list.ToArray(), mat_list.ToArray() );

		// MeshMerge emits one submesh per mat_list entry in order, so this slot order lines up
		// with them. Entry 0 still produces a submesh, with no triangles, when no face uses the
		// default material.
		GetComponent<MeshRenderer>().sharedMaterials = mat_list.ToArray();

		// RecalculateTangents reads the mesh's normals and UVs, so normals must be recalculated
		// first.
		goMesh.RecalculateNormals();
		goMesh.RecalculateBounds();
		goMesh = RecalculateTangents( goMesh );
		
		// Destroy children
		if( delete_temp_objs == true ) {
			// Frees each plane's own mesh as well as its object. With delete_temp_objs false, the
			// six planes stay parented under this object with their own renderers.
			for( int i=child_list.Count-1; i >= 0; i-- ) {
				DestroyImmediate( child_list[i].GetComponent<MeshFilter>().sharedMesh );
				DestroyImmediate( child_list[i].gameObject );
			}
		}
		
		return goMesh;
		
	}

	/// <summary>
	/// Builds one flat grid plane. Its column and row coordinates come from the anchor and borders,
	/// vertices are row-major, and every cell becomes two triangles. Parameters shadow the fields
	/// of the same names, and is_vertical must be set before the call.
	/// </summary>
	public Mesh CreatePlaneMesh( float width, float height, float border_left, float border_right, float border_top, float border_bottom, RectOffset border_uv, int subMeshIndex = 0, string id = "" ) {

		string msg = string.Format( "{0}.{1}( {2}, {3}, Mat {4} ): {5}\n", gameObject.name, "CreatePlaneMesh", width, height, subMeshIndex, id );
		
		Mesh planeMesh = new Mesh();
		planeMesh.name = "PlaneMesh";
		
		// generate width verticies
		List< float > vertex_width_list = new List< float >();
		// Centre anchor halves the size first. With width 2 and both borders 0.1, the columns are
		// -1, -0.9, 0.9, 1.
		if( this.anchor == TextAnchor.LowerCenter || this.anchor == TextAnchor.MiddleCenter || this.anchor == TextAnchor.UpperCenter ) {
			width /= 2;

			vertex_width_list.Add( -width );
			if( border_left > 0 ) {
				vertex_width_list.Add( ( -( width - border_left ) ) ); // cut inside boundry
			}

			if( border_right > 0 ) {
				vertex_width_list.Add( ( width - border_right ) ); // cut inside boundry			
			}

			vertex_width_list.Add( width );

		} else {
			// Left anchor starts at zero. With width 2 and both borders 0.1, the columns are 0,
			// 0.1, 1.9, 2.
			if( this.anchor == TextAnchor.LowerLeft || this.anchor == TextAnchor.MiddleLeft || this.anchor == TextAnchor.UpperLeft ) {

				vertex_width_list.Add( 0 );
				if( border_left > 0 ) {
					vertex_width_list.Add( ( border_left ) ); // cut inside boundry
				}

				if( border_right > 0 ) {
					vertex_width_list.Add( ( width - border_right ) ); // cut inside boundry			
				}

				vertex_width_list.Add( width );
	
			} else {
				// Right anchor ends at zero. With width 2 and both borders 0.1, the columns are
				// -2, -1.9, -0.1, 0.
				if( this.anchor == TextAnchor.LowerRight || this.anchor == TextAnchor.MiddleRight || this.anchor == TextAnchor.UpperRight ) {

					vertex_width_list.Add( -width );
					if( border_left > 0 ) {
						vertex_width_list.Add( ( -( width - border_left ) ) ); // cut inside boundry
					}
	
					if( border_right > 0 ) {
						vertex_width_list.Add( ( -( border_right ) ) ); // cut inside boundry			
					}

					vertex_width_list.Add( 0 );

				}
			}
		}

		// generate height verticies

		List< float > vertex_height_list = new List< float >();
		if( this.anchor == TextAnchor.MiddleLeft || this.anchor == TextAnchor.MiddleCenter || this.anchor == TextAnchor.MiddleRight ) {
			height /= 2;

			vertex_height_list.Add( -height );

			if( border_bottom > 0 ) {
				vertex_height_list.Add( ( -( height - border_bottom ) ) ); // cut inside boundry
			}

			if( border_top > 0 ) {
				vertex_height_list.Add( ( height - border_top ) ); // cut inside boundry			
			}

			vertex_height_list.Add( height );

		} else {
			// Upper anchors put the top edge at zero. With height 2 and both borders 0.1, the rows
			// are -2, -1.9, -0.1, 0.
			if( this.anchor == TextAnchor.UpperLeft || this.anchor == TextAnchor.UpperCenter || this.anchor == TextAnchor.UpperRight ) {

				vertex_height_list.Add( -height );
				if( border_bottom > 0 ) {
					vertex_height_list.Add( ( -( height - border_bottom ) ) ); // cut inside boundry
				}

				if( border_top > 0 ) {
					vertex_height_list.Add( ( -( border_top ) ) ); // cut inside boundry			
				}

				vertex_height_list.Add( 0 );

			} else {
				if( this.anchor == TextAnchor.LowerLeft || this.anchor == TextAnchor.LowerCenter || this.anchor == TextAnchor.LowerRight ) {

					vertex_height_list.Add( 0 );

					if( border_bottom > 0 ) {
						vertex_height_list.Add( ( border_bottom ) ); // cut inside boundry
					}

					if( border_top > 0 ) {
						vertex_height_list.Add( ( height - border_top ) ); // cut inside boundry			
					}

					vertex_height_list.Add( height );

				}
			}
		}

		// generate vertexes

		List< Vector3 > vertexList = new List< Vector3 >();

		// Heights are the outer loop, so vertex index = column + row * column count. The triangle
		// and UV loops depend on this order.
		foreach( float h in vertex_height_list ) {
			foreach( float w in vertex_width_list ) {
				Vector3 vert = new Vector3( w, 0, h );
				if( is_vertical == true ) {
					vert = new Vector3( w, h, 0 );
				}

				vertexList.Add( vert );
			}
		}
					
		msg += "\tVertex List:\n";
		for( int i=0; i<vertexList.Count; i++ ) {
			msg = msg + "\t\t- " + i + ": " + vertexList[i] + "\n";
		}

		planeMesh.vertices = vertexList.ToArray();
		
		// Used only in the debug text. A four-by-four grid gives 3 * 3 * 2 = 18 triangles.
		int triangleCount = ( vertex_height_list.Count - 1 ) * ( vertex_width_list.Count - 1 ) * 2;
		List<int> triList = new List<int>();
		
		msg = msg + "\tCreating " + triangleCount + " triangles from (" + ( vertex_width_list.Count - 1 ) + ", " + ( vertex_height_list.Count - 1 ) + "):\n";

		// Each cell splits into two triangles. With four columns, cell (0, 0) gives (0, 4, 1) and
		// (1, 4, 5), wound so the flat plane faces +Y and the vertical plane faces -Z.
		for( int j=0; j < ( vertex_height_list.Count - 1 ) ; j++ ) {
			for( int i=0; i < ( vertex_width_list.Count - 1 ) ; i++ ) {

				
				msg = msg + string.Format( "\t\t- Face ({0}, {1}): ", i, j );
				
				// first triangle
				int index1 = i + j * vertex_width_list.Count;
				int index2 = i + ( j + 1 ) * vertex_width_list.Count;
				int index3 = ( i + 1 ) + j * vertex_width_list.Count;
				msg = msg + string.Format( "({0}, {1}, {2}), ", index1, index2, index3 );
				triList.Add( index1 );
				triList.Add( index2 );
				triList.Add( index3 );
				
				// second triangle
				index1 = ( i + 1 ) + j * vertex_width_list.Count;
				index2 = i + ( j + 1 ) * vertex_width_list.Count;
				index3 =( i + 1 ) + ( j + 1 ) * vertex_width_list.Count;
				msg = msg + string.Format( "({0}, {1}, {2})", index1, index2, index3 );
				triList.Add( index1 );
				triList.Add( index2 );
				triList.Add( index3 );

				msg = msg + "\n";
			}
		}
		
		planeMesh.triangles = triList.ToArray();

		if( DEBUG == true ) {
			Debug.Log( msg );
		}

		// Calculate UV
		float u_left = 1.0f/3.0f;
		float u_right = 2.0f/3.0f;
		float v_bottom =  1.0f/3.0f;
		float v_top =  2.0f/3.0f;
		// Checks the renderer on this object, not on the plane being built. Debug.Break pauses the
		// editor's play mode.
		if( gameObject.GetComponent<MeshRenderer>() == null ) {
			Debug.Log( "No MeshRenderer component found on " + this.gameObject.name, this.gameObject );
			Debug.Break();

		} else if( GetComponent<Renderer>().sharedMaterial != null ) {

			if( GetComponent<Renderer>().sharedMaterial.mainTexture is Texture2D ) {
				// Without a Texture2D the thirds stay. border_uv must be non-null in this branch.
				Texture2D main_tex = ( Texture2D ) GetComponent<Renderer>().sharedMaterial.mainTexture;

				u_left = 0;
				u_right = 1f;
				v_bottom = 0f;
				v_top = 1.0f;
				// A cut is placed only for a positive inset. For example, left 16 on a
				// 64-pixel-wide texture gives u_left = 0.25.
				if( border_uv.left > 0 ) {
					u_left = (float)border_uv.left / main_tex.width;
				}
				if( border_uv.right > 0 ) {
					u_right = 1.0f - ( (float)border_uv.right / main_tex.width );
				}

				if( border_uv.bottom > 0 ) {
					v_bottom = (float)border_uv.bottom / main_tex.height;
				}
				if( border_uv.top > 0 ) {
					v_top = 1.0f - ( (float)border_uv.top / main_tex.height );
				}
			}


		} else {

			Debug.Log( "No material on " + this.gameObject.name, this.gameObject );

		}

		// UV columns and rows are gated by the mesh borders, not by border_uv. This keeps their
		// count equal to the vertex columns and rows, one UV per vertex. With border_left at 0,
		// u_left is skipped even when border_uv.left is set.
		List< float > uv_width_list = new List< float >();
		uv_width_list.Add( 0 );

		if( border_left > 0 ) {
			uv_width_list.Add( u_left ); // cut inside boundry
		}

		if( border_right > 0 ) {
			uv_width_list.Add( u_right ); // cut inside boundry			
		}

		uv_width_list.Add( 1 );


		List< float > uv_height_list = new List< float >();
		uv_height_list.Add( 0 );

		if( border_bottom > 0 ) {
			uv_height_list.Add( v_bottom ); // cut inside boundry
		}

		if( border_top > 0 ) {
			uv_height_list.Add( v_top ); // cut inside boundry			
		}

		uv_height_list.Add( 1 );

		List< Vector2 > uvList = new List< Vector2 >();

		// Same row-major order as the vertex loops, so uvList[k] belongs to vertex k.
		foreach( float v in uv_height_list ) {
			foreach( float u in uv_width_list ) {
				Vector2 vert = new Vector2( u, v );
				uvList.Add( vert );
			}
		}

		if( DEBUG == true ) {
			for( int i=0; i < uvList.Count; i++ ) {
				Debug.Log(	"UV " + i + ": " + uvList[i] );
			}
		}

		planeMesh.uv = uvList.ToArray();
		
		// Only the temporary plane needs these here. CreateBoxMesh recomputes them on the merged
		// mesh.
		planeMesh.RecalculateNormals();
		planeMesh.RecalculateBounds();

		if( DEBUG == true ) {
			Debug.Log( msg );
		}
		
		return planeMesh;
		
	}

	// Recalculate uvs
	public  void ConvertToWorldUV()  {
		Mesh mesh;
		
		// In play mode .mesh gives this filter its own mesh instance. Outside play mode the shared
		// mesh is edited directly.
		if( Application.isPlaying ) {
			mesh = GetComponent<MeshFilter>().mesh;
		} else {
			mesh = GetComponent<MeshFilter>().sharedMesh;
		}
		
		// Holds one UV per vertex. Faces in the merged box do not share vertices, and each flat
		// face's triangles fall in the same branch below, so later writes to a vertex give it the
		// same projected value again.
		Vector2[] uvs = new Vector2[ mesh.vertices.Length ];
					
		int[] tris = mesh.triangles;
		GameObject go_item = this.gameObject;
		
		for( int i=0; i < tris.Length; i += 3 ) {
			Vector3 v0 = go_item.transform.TransformPoint( mesh.vertices[ tris[i] ] ) ;
			Vector3 v1 = go_item.transform.TransformPoint( mesh.vertices[ tris[i+1] ] ) ;
			Vector3 v2 = go_item.transform.TransformPoint( mesh.vertices[ tris[i+2] ] ) ;
			// The winding direction does not matter, because both signs of each axis are tested. A
			// dot product above 0.5 means the normal lies within 60 degrees of that axis.
			Vector3 normal = Vector3.Cross(v0-v2,v1-v2).normalized;
			
			// up
			if( Vector3.Dot( Vector3.up, normal) > 0.5f
			   || Vector3.Dot( -Vector3.up, normal) > 0.5f ) {
				
				// top
				uvs[ tris[i] ] = new Vector2( v0.z, v0.x );
				// Horizontal faces map world (z, x) to UV.
				uvs[ tris[i+1] ] = new Vector2( v1.z, v1.x );
				uvs[ tris[i+2] ] = new Vector2( v2.z, v2.x );
				
				
				// Example: with texture_scale.y = 0.5, a vertex at z = 2, x = 4 gets UV (1, 2).
				uvs[ tris[i] ] *= texture_scale.y;
				uvs[ tris[i+1] ] *= texture_scale.y;
				uvs[ tris[i+2] ] *= texture_scale.y;
				
				// side x
			} else if( Vector3.Dot( Vector3.right, normal) > 0.5f
			    		 || Vector3.Dot( Vector3.left, normal) > 0.5f ) {
				
				// Faces along X map world (z, y) to UV, scaled by texture_scale.x.
				uvs[  tris[i] ] = new Vector2( v0.z, v0.y );
				uvs[  tris[i+1] ] = new Vector2( v1.z, v1.y);
				uvs[ tris[i+2] ] = new Vector2( v2.z, v2.y );
				
				uvs[ tris[i] ] *= texture_scale.x;
				uvs[ tris[i+1] ] *= texture_scale.x;
				uvs[ tris[i+2] ] *= texture_scale.x;

			} else {// z (doesnt matter unless using custom normals)
				
				// Every other face, including the front and back, maps world (x, y) to UV, scaled
				// by texture_scale.z.
				uvs[ tris[i] ] = new Vector2( v0.x, v0.y );
				uvs[ tris[i+1] ] = new Vector2( v1.x, v1.y );
				uvs[ tris[i+2] ] = new Vector2( v2.x, v2.y );

				uvs[ tris[i] ] *= texture_scale.z;
				uvs[ tris[i+1] ] *= texture_scale.z;
				uvs[ tris[i+2] ] *= texture_scale.z;
			}
			
		}

		mesh.uv = uvs;

	}



	// Recalculate tangents
	public Mesh RecalculateTangents(Mesh mesh)
	{
	    // Computes per-vertex tangents from positions, UVs and normals. The mesh must already hold
	    // normals and one UV per vertex.
	    int[] triangles = mesh.triangles;
	    Vector3[] vertices = mesh.vertices;
	    Vector2[] uv = mesh.uv;
	    Vector3[] normals = mesh.normals;
	    int triangleCount = triangles.Length;
	    int vertexCount = vertices.Length;
	
	    Vector3[] tan1 = new Vector3[vertexCount];
	    Vector3[] tan2 = new Vector3[vertexCount];
	
	    Vector4[] tangents = new Vector4[vertexCount];
	
	    for (long a = 0; a < triangleCount; a += 3)
		{
	        long i1 = triangles[a + 0];
	        long i2 = triangles[a + 1];
	        long i3 = triangles[a + 2];
	
	        Vector3 v1 = vertices[i1];
	        Vector3 v2 = vertices[i2];
	        Vector3 v3 = vertices[i3];
	
	        Vector2 w1 = uv[i1];
	        Vector2 w2 = uv[i2];
	        Vector2 w3 = uv[i3];
	
	        // Edge vectors of the triangle from its first vertex, in position space and in UV
	        // space.
	        float x1 = v2.x - v1.x;
	        float x2 = v3.x - v1.x;
	        float y1 = v2.y - v1.y;
	        float y2 = v3.y - v1.y;
	        float z1 = v2.z - v1.z;
	        float z2 = v3.z - v1.z;
	
	        float s1 = w2.x - w1.x;
	        float s2 = w3.x - w1.x;
	        float t1 = w2.y - w1.y;
	        float t2 = w3.y - w1.y;
	
			float denominator = (s1 * t2 - s2 * t1);
			// A zero denominator means the triangle's UVs are degenerate (collinear or shared). r
			// = 0 then makes that triangle add nothing instead of dividing by zero.
			float r = (denominator==0f) ? 0f : 1f / denominator; 
	
	        // sdir is the direction in which U grows across the triangle, and tdir the direction
	        // in which V grows.
	        Vector3 sdir = new Vector3((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);
			Vector3 tdir = new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);
	
	        // Contributions from every triangle touching a vertex are summed and normalised below.
	        tan1[i1] += sdir;
	        tan1[i2] += sdir;
	        tan1[i3] += sdir;
	
	        tan2[i1] += tdir;
	        tan2[i2] += tdir;
	        tan2[i3] += tdir;
	    }
	
	    for (long a = 0; a < vertexCount; ++a)
		{
	        Vector3 n = normals[a];
	        Vector3 t = tan1[a];
	
	        // Removes the normal component from the summed tangent and normalises both vectors.
	        Vector3.OrthoNormalize(ref n, ref t);
	        tangents[a].x = t.x;
	        tangents[a].y = t.y;
	        tangents[a].z = t.z;
			// The sign in w records UV handedness: -1 when n × t points against the summed V
			// direction.
			tangents[a].w = (Vector3.Dot(Vector3.Cross(n, t), tan2[a]) < 0f) ? -1f : 1f;
		}
	
	    mesh.tangents = tangents;
	    return mesh;
	}

	// Export temp children
	public Mesh MeshMerge( GameObject[] mesh_obj_list, Material[] mat_list ) {
		
		// Makes two passes. First, each material's planes are welded into one mesh in world space.
		// Then those meshes become submeshes in mat_list order.
		string msg = string.Format( "{0}.{1}.( {2}, {3} ):\n", gameObject.name, "MeshMerge", mesh_obj_list.Length, mat_list.Length );


		// Create Mesh
		Mesh goMesh = new Mesh();
		goMesh.name = gameObject.name;
		
		List< Mesh > submeshes = new List<Mesh>();
		
		// Sub-meshes
		foreach( Material mat in mat_list ) {
		
			msg = msg + "Mesh Objects with material " + mat.name + ":\n";
			// Get a list of of game objects with the same code_material
			List< CombineInstance > combines = new List< CombineInstance >();
			// Matches planes by reference to their renderer's shared material. A plane with no
			// filter or renderer is skipped.
			foreach( GameObject mesh_obj in mesh_obj_list ) {
				
				if( mesh_obj.GetComponent<MeshFilter>() == null ) {
				 continue; 
				}
				
				if( mesh_obj.GetComponent<MeshRenderer>() == null ) {
					continue;
				}
				
				if( mesh_obj.GetComponent<MeshRenderer>().sharedMaterial != mat ) {
					continue;
				} 
				
				msg = msg + string.Format( "\t\t+ {0}\n", mesh_obj.name );
							
				// this will be child of the temp parent
				CombineInstance combine = new CombineInstance();
				
				// add the mesh to mesh buffer
				combine.mesh = mesh_obj.GetComponent<MeshFilter>().sharedMesh;

				// ensure the transform is relative to the root parent
				combine.transform = mesh_obj.transform.localToWorldMatrix;
				
				// add to the list
				combines.Add( combine );
			}
			
			// Default merging joins this material's planes into a single submesh. Their own
			// matrices bake each plane's position and rotation into the vertices.
			Mesh combined_mesh = new Mesh();
			combined_mesh.name = mat.name + "_submesh";
			combined_mesh.CombineMeshes( combines.ToArray() );
			msg = msg + "\tFound " + combines.Count + " meshes = " + combined_mesh.triangles.Length + "\n";
			submeshes.Add( combined_mesh );
		}
		
		msg = msg + "Submeshes Count: " + submeshes.Count + "\n";

		// combine the sub-meshes
		List< CombineInstance > subCombines = new List< CombineInstance >();
		
		// For each sub-mesh
		foreach( Mesh submesh in submeshes ) {
			
			// Each per-material mesh goes through this object's matrix. Under CreateMesh's cleared
			// transform, that is only the move by offset.
			msg = msg + string.Format( "\t\t+ {0}\n", submesh.name );
							
			// this will be child of the temp parent
			CombineInstance combine = new CombineInstance();
			
			// add the mesh to mesh buffer
			combine.mesh = submesh;

			// ensure the transform is relative to the root parent
			combine.transform = this.gameObject.transform.localToWorldMatrix;
			
			// add to the list
			subCombines.Add( combine );
		}
		
		// combine submeshes
		goMesh.CombineMeshes( subCombines.ToArray(), false );
		// The final combine keeps one submesh per entry by not merging submeshes. The intermediate
		// meshes are then freed, since their data has already been copied into goMesh.
		foreach( Mesh submesh in submeshes ) {
			DestroyImmediate( submesh );
		}

		if( DEBUG ) {
			Debug.Log( msg );
		}
		
		// Return
		return goMesh;
	}
}
