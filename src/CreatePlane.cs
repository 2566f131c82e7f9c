/*
 * Builds a bordered plane mesh for the attached MeshFilter. CreateMesh passes the inspector fields
 * to CreatePlaneMesh. That method lays out up to four vertex columns and four rows around the
 * origin chosen by the anchor, then triangulates the grid. It then maps the pixel insets of the
 * material's main texture onto matching UV columns and rows, so the border strips keep their
 * texture size while the middle stretches. A border of zero drops its column or row, shrinking the
 * grid from 3 x 3 faces to as few as one. ConvertToWorldUV swaps a mesh's UVs for world-space
 * projections, and RecalculateTangents fills tangents from the existing positions, UVs and
 * normals.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// These attributes make Unity add the MeshFilter and MeshRenderer that CreateMesh and
/// CreatePlaneMesh read.
/// </summary>
[ RequireComponent( typeof( MeshFilter ) ) ]
[ RequireComponent( typeof( MeshRenderer ) ) ]
public class CreatePlane : MonoBehaviour
{
  #region Help

  /// <summary>
  /// Adds a "Help" entry to this component's context menu in the inspector.
  /// </summary>
  [ ContextMenu( "Help" ) ]
  private void Context_Help()
  {
    HelpSystem.OpenURL( this.GetType().Name );
  }

  #endregion // Help

  #region Variables

  public bool DEBUG = false;

  /// <summary>
  /// The Left, Center or Right part sets the horizontal origin and Lower, Middle or Upper sets the
  /// vertical one; Center and Middle centre the plane on zero.
  /// </summary>
  public TextAnchor anchor;
  public float width = 1f;
  public float height = 1f;
  /// <summary>
  /// When true, vertices lie in the XY plane; otherwise they lie in XZ, with height along Z.
  /// </summary>
  public bool is_vertical = true;
  /// <summary>
  /// Border insets are in mesh units; a value of zero or less removes that inner column or row of
  /// vertices.
  /// </summary>
  public float border_left = 1f;
  public float border_right = 1f;
  public float border_top = 1f;
  public float border_bottom = 1f;
  /// <summary>
  /// Pixel insets into the main texture, converted to UV fractions only when that texture is a
  /// Texture2D.
  /// </summary>
  public RectOffset border_uv;
  public float texture_scale = 1f;

  #endregion // Variables

  #region Methods

  /// <summary>
  /// If CreatePlaneMesh returns null because the renderer, material or texture is missing, the
  /// filter's mesh is set to null.
  /// </summary>
  public void CreateMesh()
  {
    MeshFilter mf = GetComponent<MeshFilter>();
    if ( mf == null ) return;

    mf.mesh = CreatePlaneMesh( width, height, border_left, border_right, border_top, border_bottom, border_uv );
  }

  // Creates a new plane mesh.
  public Mesh CreatePlaneMesh( float width, float height, float border_left, float border_right, float border_top, float border_bottom, RectOffset border_uv )
  {
    Mesh new_mesh = new Mesh();
    new_mesh.name = "PlaneMesh";

    // Lets calculate Vertices.
    // 1. Horizontal position of vertices.
    List<float> list_width = new List<float>();
    // Example with width 4 and both borders 1: Center gives -2, -1, 1, 2; Left gives 0, 1, 3, 4;
    // Right gives -4, -3, -1, 0.
    if ( anchor == TextAnchor.LowerCenter || anchor == TextAnchor.MiddleCenter || anchor == TextAnchor.UpperCenter )
    {
      // Only the parameter is halved, so the field keeps its value between calls.
      width /= 2f;
      list_width.Add( -width );
      if ( border_left > 0 ) list_width.Add( -width + border_left );
      if ( border_right > 0 ) list_width.Add( width - border_right );
      list_width.Add( width );
    }
    else if ( anchor == TextAnchor.LowerLeft || anchor == TextAnchor.MiddleLeft || anchor == TextAnchor.UpperLeft )
    {
      list_width.Add( 0 );
      if ( border_left > 0 ) list_width.Add( border_left );
      if ( border_right > 0 ) list_width.Add( width - border_right );
      list_width.Add( width );
    }
    else if ( anchor == TextAnchor.LowerRight || anchor == TextAnchor.MiddleRight || anchor == TextAnchor.UpperRight )
    {
      list_width.Add( -width );
      if ( border_left > 0 ) list_width.Add( -width + border_left );
      if ( border_right > 0 ) list_width.Add( -border_right );
      list_width.Add( 0 );
    }
    // 2. Vertical position of vertices.
    List<float> list_height = new List<float>();
    // The same rule applies vertically: an Upper anchor hangs the plane below the origin, with its
    // top edge at 0.
    if ( anchor == TextAnchor.MiddleLeft || anchor == TextAnchor.MiddleCenter || anchor == TextAnchor.MiddleRight )
    {
      height /= 2f;
      list_height.Add( -height );
      if ( border_bottom > 0 ) list_height.Add( -height + border_bottom );
      if ( border_top > 0 ) list_height.Add( height - border_top );
      list_height.Add( height );
    }
    else if ( anchor == TextAnchor.UpperLeft || anchor == TextAnchor.UpperCenter || anchor == TextAnchor.UpperRight )
    {
      list_height.Add( -height );
      if ( border_bottom > 0 ) list_height.Add( -height + border_bottom );
      if ( border_top > 0 ) list_height.Add( -border_top );
      list_height.Add( 0 );
    }
    else if ( anchor == TextAnchor.LowerLeft || anchor == TextAnchor.LowerCenter || anchor == TextAnchor.LowerRight )
    {
      list_height.Add( 0 );
      if ( border_bottom > 0 ) list_height.Add( border_bottom );
      if ( border_top > 0 ) list_height.Add( height - border_top );
      list_height.Add( height );
    }
    // Vertices are stored row by row from the bottom, so a vertex index is column + row *
    // list_width.Count; the triangle indices and the UV order below rely on this layout.
    List<Vector3> list_vertex = new List<Vector3>();
    foreach ( float h in list_height )
    {
      foreach ( float w in list_width )
      {
        Vector3 new_vertex = new Vector3( w, 0, h );
        if ( is_vertical ) new_vertex = new Vector3( w, h, 0 );
        list_vertex.Add( new_vertex );
      }
    }
    new_mesh.vertices = list_vertex.ToArray();

    // 2. Lets calculate triangles.
    // NOTE: Every face is made of two triangles.
    int number_of_triangles = ( list_height.Count - 1 ) * ( list_width.Count - 1 ) * 2;
    // There is one face fewer than vertices on each axis; with all four borders set, 3 x 3 faces
    // give 18 triangles.
    string log_text = "Creating " + number_of_triangles + " triangles from (" + ( list_width.Count - 1 ) + ", " + ( list_height.Count - 1 ) + "):\n";
    List<int> list_triangle = new List<int>();

    for ( int h = 0; h < list_height.Count - 1; ++h )
    {
      for ( int w = 0; w < list_width.Count - 1; ++w )
      {
        log_text += "\tFace (" + w + ", " + h + "): ";

        // Bottom triangle.
        int v_0 = w + h * list_width.Count;
        // For a 4-column grid, face (1, 0) gives 1, 5, 2: bottom-left, top-left, bottom-right.
        int v_2 = w + ( h + 1 ) * list_width.Count;
        int v_1 = w + 1 + h * list_width.Count;
        log_text += "(" + v_0 + ", " + v_2 + ", " + v_1 + "), ";
        list_triangle.Add( v_0 );
        list_triangle.Add( v_2 );
        list_triangle.Add( v_1 );

        // Top triangle.
        v_0 = w + 1 + h * list_width.Count;
        // For the same face this gives 2, 5, 6. Both triangles turn the same way, so every face
        // shows the same side.
        v_2 = w + ( h + 1 ) * list_width.Count;
        v_1 = ( w + 1 ) + ( h + 1 ) * list_width.Count;
        log_text += "(" + v_0 + ", " + v_2 + ", " + v_1 + ")";
        list_triangle.Add( v_0 );
        list_triangle.Add( v_2 );
        list_triangle.Add( v_1 );

        log_text += "\n";
      }
    }
    new_mesh.triangles = list_triangle.ToArray();

    // These thirds are kept when the main texture is not a Texture2D.
    float u_left = 1f/3f;
    float u_right = 2f/3f;
    float v_bottom = 1f/3f;
    float v_top = 2f/3f;
    // These checks run after vertices and triangles are built; any missing piece discards the new
    // mesh and returns null.
    if ( GetComponent<Renderer>() == null )
    {
      Debug.LogError( "MeshRenderer component is missing.", gameObject );
      return null;
    }
    if ( GetComponent<Renderer>().sharedMaterial == null )
    {
      Debug.LogError( "Material is missing.", gameObject );
      return null;
    }
    if ( GetComponent<Renderer>().sharedMaterial.mainTexture == null )
    {
      Debug.LogError( "Texture is missing.", GetComponent<Renderer>().sharedMaterial );
      return null;
    }
    Texture2D t2d = GetComponent<Renderer>().sharedMaterial.mainTexture as Texture2D;
    if ( t2d != null )
    {
      // Pixel borders become 0..1 coordinates. A left border of 16 on a 64-pixel texture gives
      // u_left = 0.25.
      u_left = (float)border_uv.left / t2d.width;
      // Right and top insets count in from the far edge: a right border of 16 on a 64-pixel
      // texture gives 0.75.
      u_right = 1 - (float)border_uv.right / t2d.width;
      v_bottom = (float)border_uv.bottom / t2d.height;
      v_top = 1 - (float)border_uv.top / t2d.height;
    }

    // First set horizontal UV positions.
    List<float> list_u = new List<float>();
    // UV columns follow the same border conditions as the vertex columns, so list_u matches
    // list_width in count and each UV lines up with its vertex by index.
    list_u.Add( 0 );
    if ( border_left > 0 ) list_u.Add( u_left );
    if ( border_right > 0 ) list_u.Add( u_right );
    list_u.Add( 1 );
    // Do the same with vertical UV positions.
    List<float> list_v = new List<float>();
    list_v.Add( 0 );
    if ( border_bottom > 0 ) list_v.Add( v_bottom );
    if ( border_top > 0 ) list_v.Add( v_top );
    list_v.Add( 1 );
    List<Vector2> list_uv = new List<Vector2>();
    // Rows then columns, bottom first, in the same order as the vertex loop.
    foreach ( float vc in list_v )
    {
      foreach ( float uc in list_u )
      {
        Vector2 new_uv = new Vector2( uc, vc );
        list_uv.Add( new_uv );
      }
    }
    new_mesh.uv = list_uv.ToArray();

    // Normals come from the triangle winding, so they point toward the visible side.
    new_mesh.RecalculateNormals();
    new_mesh.RecalculateBounds();

    return new_mesh;
  }

  /// <summary>
  /// Converts current plane to WordUV's, so that texturing dirt plane always goes properly...
  /// </summary>
  public void ConvertToWorldUV()
  {
    Mesh mesh;
    // In play mode the filter's own mesh instance is edited; in the editor the shared mesh is
    // changed in place.
    if ( Application.isPlaying ) mesh = GetComponent<MeshFilter>().mesh;
    else  mesh = GetComponent<MeshFilter>().sharedMesh;
    // A vertex shared by triangles facing different ways keeps the UV from the last triangle that
    // writes it.
    Vector2[] uvs = new Vector2[ mesh.vertices.Length ];
    int[] triangles = mesh.triangles;
    GameObject go = gameObject;
    for ( int i = 0; i < triangles.Length; i += 3 )
    {
      // TransformPoint gives world positions, so the texture repeats once per world unit whatever
      // the object's scale.
      Vector3 p0 = go.transform.TransformPoint( mesh.vertices[ triangles[ i ] ] );
      Vector3 p1 = go.transform.TransformPoint( mesh.vertices[ triangles[ i + 1 ] ] );
      Vector3 p2 = go.transform.TransformPoint( mesh.vertices[ triangles[ i + 2 ] ] );
      Vector3 normal = Vector3.Cross( p0 - p2, p1 - p2 ).normalized;

      // A dot product above 0.5 means the normal is within 60 degrees of that axis. Triangles
      // facing up or down project onto XZ, those facing sideways onto YZ, and all others onto Y
      // and X.
      if ( Vector3.Dot( Vector3.up, normal ) > 0.5f || Vector3.Dot( -Vector3.up, normal ) > 0.5f )
      {
        uvs[ triangles[ i + 0 ] ] = new Vector2( p0.x, p0.z );
        uvs[ triangles[ i + 1 ] ] = new Vector2( p1.x, p1.z );
        uvs[ triangles[ i + 2 ] ] = new Vector2( p2.x, p2.z );
      }
      else if ( Vector3.Dot( Vector3.right, normal ) > 0.5f || Vector3.Dot( Vector3.left, normal ) > 0.5f )
      {
        uvs[ triangles[ i + 0 ] ] = new Vector2( p0.y, p0.z );
        uvs[ triangles[ i + 1 ] ] = new Vector2( p1.y, p1.z );
        uvs[ triangles[ i + 2 ] ] = new Vector2( p2.y, p2.z );
      }
      else
      {
        uvs[ triangles[ i + 0 ] ] = new Vector2( p0.y, p0.x );
        uvs[ triangles[ i + 1 ] ] = new Vector2( p1.y, p1.x );
        uvs[ triangles[ i + 2 ] ] = new Vector2( p2.y, p2.x );
      }
    }
    // Assigning uv replaces the whole array; vertices used by no triangle get a UV of zero.
    mesh.uv = uvs;
  }

  // Recalculates tangents of a planemesh.
  public Mesh RecalculateTangents( Mesh mesh )
  {
    // UVs and normals are read per vertex, so both arrays must be at least as long as vertices.
    int[] triangles = mesh.triangles;
    Vector3[] vertices = mesh.vertices;
    Vector2[] uv = mesh.uv;
    Vector3[] normals = mesh.normals;
    int triangleCount = triangles.Length;
    int vertexCount = vertices.Length;
    Vector3[] tan1 = new Vector3[ vertexCount ];
    Vector3[] tan2 = new Vector3[ vertexCount ];
    Vector4[] tangents = new Vector4[ vertexCount ];
    for ( long a = 0; a < triangleCount; a += 3 )
    {
      long i1 = triangles[ a + 0 ];
      long i2 = triangles[ a + 1 ];
      long i3 = triangles[ a + 2 ];

      Vector3 v1 = vertices[ i1 ];
      Vector3 v2 = vertices[ i2 ];
      Vector3 v3 = vertices[ i3 ];
      Vector2 w1 = uv[ i1 ];
      Vector2 w2 = uv[ i2 ];
      Vector2 w3 = uv[ i3 ];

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

      // div is the determinant of the triangle's UV edges; it is zero when the UVs are collinear
      // or coincide, and r = 0 then drops that triangle's contribution instead of dividing by
      // zero.
      float div = s1 * t2 - s2 * t1;
      float r = ( div == 0f ) ? 0f : 1f / div;

      // sdir points where u increases across the triangle and tdir where v increases.
      Vector3 sdir = new Vector3( t2 * x1 - t1 * x2, t2 * y1 - t1 * y2, t2 * z1 - t1 * z2 ) * r;
      Vector3 tdir = new Vector3( s1 * x2 - s2 * x1, s1 * y2 - s2 * y1, s1 * z2 - s2 * z1 ) * r;

      // Contributions add up over every triangle sharing a vertex, so a shared vertex gets their
      // combined direction.
      tan1[ i1 ] += sdir;
      tan1[ i2 ] += sdir;
      tan1[ i3 ] += sdir;

      tan2[ i1 ] += tdir;
      tan2[ i2 ] += tdir;
      tan2[ i3 ] += tdir;
    }

    for ( long a = 0; a < vertexCount; ++a )
    {
      Vector3 n = normals[ a ];
      Vector3 t = tan1[ a ];

      // OrthoNormalize normalizes n and makes t a unit vector perpendicular to it.
      Vector3.OrthoNormalize( ref n, ref t );
      tangents[ a ].x = t.x;
      tangents[ a ].y = t.y;
      tangents[ a ].z = t.z;
      // w records handedness and is -1 when cross(n, t) opposes the accumulated v direction, as
      // with mirrored UVs.
      tangents[ a ].w = ( Vector3.Dot( Vector3.Cross( n, t ), tan2[ a ] ) < 0.0f ) ? -1.0f : 1.0f;
    }

    // The same mesh passed in is modified and returned.
    mesh.tangents = tangents;
    return mesh;
  }

  #endregion // Methods
}
