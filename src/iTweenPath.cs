/*
 * A Unity component that keeps a named, colored list of 3D points, draws them as a path gizmo in
 * the editor, and lets other code fetch a copy of the points by name. When use_child_objects is
 * set, each point is read from a child object named "iTween Node <index>" before drawing. The
 * other methods set or shift one axis, or the whole position, on every node at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class iTweenPath : MonoBehaviour {
	public string pathName = string.Empty;
	public Color pathColor = Color.cyan;
	public bool initialized = false;
	public string initialName = string.Empty;
	/// <summary>
	/// The list's length decides how many child nodes UpdateNodes looks for.
	/// </summary>
	public List<Vector3> nodes = new List<Vector3>{Vector3.zero,Vector3.zero};
	public int nodeCount = 0;
	public bool show_nodes_toggle = true;
	public bool use_child_objects = false;

	[ContextMenu("Help")]
	void Context_Help()
	{
		Application.OpenURL("http://wiki.example/index.php/"+GetType().Name);
	}

	void OnDrawGizmosSelected(){
        //IF IN SELECTION MODE, DRAW PATH OF SELECTED GAMEOBJECT
        if (enabled && nodes.Count > 0 && !use_child_objects){
			iTween.DrawPath(nodes.ToArray(),pathColor);
		}
	}

	void OnDrawGizmos(){
		if(use_child_objects) {
			UpdateNodes();
			iTween.DrawPath(nodes.ToArray(),pathColor);
		}
	}
	
	public static Vector3[] GetPath(string requestedName){
		// Matching ignores case, so "Loop" finds a pathName of "loop". The first match in
		// FindObjectsOfType order wins, and null comes back when none match.
		requestedName = requestedName.ToLower();
		iTweenPath[] paths = FindObjectsOfType<iTweenPath>();
		foreach(iTweenPath path in paths){
			if(path.pathName.ToLower() == requestedName){
				return path.nodes.ToArray();
			}
		}
		Debug.Log("iTweenPath( \""+requestedName+"\" ): No path with that name exists! Are you sure you wrote it correctly?");
		return null;
	}

	//Use Child Object
	public void UpdateNodes(){
		if(!use_child_objects) return;
		// Only indices already in nodes are filled. A missing child leaves its point unchanged,
		// and extra children are ignored.
		for(int i=0;i<nodes.Count;i++){
			for(int j=0;j<transform.childCount;j++){
				GameObject child = transform.GetChild(j).gameObject;
				if(child.name == "iTween Node "+i.ToString()){
					nodes[i] = child.transform.position;
					break;
				}
			}
		}
	}

	public GameObject GetChildNode(int node_index){
		if(!use_child_objects) return null;
		for(int j=0;j<transform.childCount;j++){
			GameObject child = transform.GetChild(j).gameObject;
			if(child.name == "iTween Node "+node_index){
				return child;
			}
		}
		return null;
	}

	//Node X
	public void SetX(float new_x){
		for(int i=0;i<nodes.Count;i++){
			// Vector3 is a struct, so the element is copied, changed and written back.
			var new_vec = nodes[i];
			new_vec.x = new_x;
			nodes[i] = new_vec;
		}
	}

	//Node Y
	public void SetY(float new_y){
		for(int i=0;i<nodes.Count;i++){
			var new_vec = nodes[i];
			new_vec.y = new_y;
			nodes[i] = new_vec;
		}
	}
	
	//Node Z
	public void SetZ(float new_z){
		for(int i=0;i<nodes.Count;i++){
			var new_vec = nodes[i];
			new_vec.z = new_z;
			nodes[i] = new_vec;
		}
	}

	public void SetPosition(Vector3 new_position){
		for(int i=0;i<nodes.Count;i++){
			// Every node ends up on the same point.
			nodes[i] = new_position;
		}
	}

	//Offset X
	public void OffsetX(float offset_x){
		for(int i=0;i<nodes.Count;i++){
			var new_vec = nodes[i];
			// Adding keeps the path's shape and only moves it.
			new_vec.x += offset_x;
			nodes[i] = new_vec;
		}
	}
	
	//Offset Y
	public void OffsetY(float offset_y){
		for(int i=0;i<nodes.Count;i++){
			var new_vec = nodes[i];
			new_vec.y += offset_y;
			nodes[i] = new_vec;
		}
	}
	
	//Offset Z
	public void OffsetZ(float offset_z){
		for(int i=0;i<nodes.Count;i++){
			var new_vec = nodes[i];
			new_vec.z += offset_z;
			nodes[i] = new_vec;
		}
	}
}
