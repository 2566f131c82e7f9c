/*
 * Plain data records for a camera transition, saved both by Unity serialization and by
 * XmlSerializer. CameraTransitionItem holds timing, camera properties, and lists of components to
 * act on before and after the transition. CameraTransitionComponentItem names a component or game
 * object along with toggle flags. Fields marked XmlIgnore hold runtime indices or references that
 * are not written to XML, so only names and stored indices survive a save.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Xml;
using System.Collections.Generic;

/*
	http://docs.unity3d.com/ScriptReference/Camera.html
	http://docs.unity3d.com/ScriptReference/RenderTexture.html
*/

[System.Serializable]
[XmlRootAttribute("cameratransitionitem")]
public class CameraTransitionItem
{
	[XmlElement]	public string name = string.Empty;
	[XmlElement]	public int id = -1;
	[XmlElement]	public float transition_time = 3.0f;
	[XmlElement]	public string uiobject_state = string.Empty;
	/// <summary>
	/// This field is not saved to XML, so after loading it keeps its default of -1 until something
	/// sets it.
	/// </summary>
	[XmlIgnore]		public int uiobject_index = -1;
	[XmlElement]	public string component_state = string.Empty;
	[XmlIgnore]		public int component_index = -1;

	// These are Camera specific from XML
	[XmlElement]	public CameraClearFlags clearFlags = CameraClearFlags.Nothing;
	[XmlElement]	public Color backgroundColor = Color.black;
	[XmlElement]	public int cullingMask;
	[XmlElement]	public bool orthographic;
	[XmlElement]	public float orthographicSize;
	[XmlElement]	public float fieldOfView;
	[XmlElement]	public float nearClipPlane;
	[XmlElement]	public float farClipPlane;
	[XmlElement]	public Rect rect;
	[XmlElement]	public float depth;
	[XmlElement]	public float aspect;
	[XmlElement]	public bool use_camera_aspect;
	[XmlElement]	public bool useOcclusionCulling;
	[XmlElement]	public bool hdr;
	[XmlElement]	public Matrix4x4 projectionMatrix;

	[XmlElement]	public List<CameraTransitionComponentItem> pre_components = new List<CameraTransitionComponentItem>();
	[XmlElement]	public bool show_precomponent;
	[XmlElement]	public List<CameraTransitionComponentItem> post_components = new List<CameraTransitionComponentItem>();
	[XmlElement]	public bool show_postcomponent;
}

[System.Serializable]
[XmlRootAttribute("cameratransitionitem")]
public class CameraTransitionComponentItem
{
	[XmlElement]	public bool toggle;
	/// <summary>
	/// The live component reference is not saved. The name and component_index are written instead.
	/// </summary>
	[XmlIgnore]		public Component component = null;
	[XmlElement]	public string name = string.Empty;
	[XmlElement]	public int component_index = -1;
	[XmlElement]	public bool gameobject_toggle;
	[XmlIgnore]		public GameObject gameobject = null;
	[XmlElement]	public string gameobject_name = string.Empty;
}
