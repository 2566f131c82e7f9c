/*
 * Holds a named camera setup with a duration, serialized to XML as cameratransitionstate. It
 * carries the same camera properties as CameraTransitionItem but has no component lists. The copy
 * constructor duplicates every field of another state. It appends " Copy" to the name but keeps
 * the same id, so a duplicate shares its source's id.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Xml;

[System.Serializable]
[XmlRootAttribute("cameratransitionstate")]
public class CameraTransitionState
{
	/// <summary>
	/// foldout is written to XML along with the camera settings.
	/// </summary>
	[XmlElement]	public bool foldout;
	[XmlElement]	public string name = string.Empty;
	[XmlElement]	public int id = -1;
	[XmlElement]	public float duration = 3.0f;

	// These are specific from XML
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

	/// <summary>
	/// XmlSerializer needs a public parameterless constructor. Declaring the copy constructor would
	/// otherwise remove the implicit one.
	/// </summary>
	public CameraTransitionState()
	{
	}

	public CameraTransitionState(CameraTransitionState source)
	{
		// For example, a source named "Wide" with id 4 produces "Wide Copy" with id 4. A null
		// source throws when its fields are read.
		this.name = source.name + " Copy";
		this.id = source.id;
		this.duration = source.duration;

		this.clearFlags = source.clearFlags;
		// Color, Rect and Matrix4x4 are structs, so rebuilding them gives the same values as a
		// direct assignment. Either way, the copy shares nothing with its source.
		this.backgroundColor = new Color(source.backgroundColor.r,
										 source.backgroundColor.g,
										 source.backgroundColor.b,
										 source.backgroundColor.a);
		this.cullingMask = source.cullingMask;
		this.orthographic = source.orthographic;
		this.orthographicSize = source.orthographicSize;
		this.fieldOfView = source.fieldOfView;
		this.nearClipPlane = source.nearClipPlane;
		this.farClipPlane = source.farClipPlane;
		this.rect = new Rect(source.rect);
		this.depth = source.depth;
		this.aspect = source.aspect;
		this.use_camera_aspect = source.use_camera_aspect;
		this.useOcclusionCulling = source.useOcclusionCulling;
		this.hdr = source.hdr;

		// The new instance's matrix starts as all zeros. The sixteen assignments copy every
		// element, so no zero is left behind.
		this.projectionMatrix.m00 = source.projectionMatrix.m00;
		this.projectionMatrix.m01 = source.projectionMatrix.m01;
		this.projectionMatrix.m02 = source.projectionMatrix.m02;
		this.projectionMatrix.m03 = source.projectionMatrix.m03;
		this.projectionMatrix.m10 = source.projectionMatrix.m10;
		this.projectionMatrix.m11 = source.projectionMatrix.m11;
		this.projectionMatrix.m12 = source.projectionMatrix.m12;
		this.projectionMatrix.m13 = source.projectionMatrix.m13;
		this.projectionMatrix.m20 = source.projectionMatrix.m20;
		this.projectionMatrix.m21 = source.projectionMatrix.m21;
		this.projectionMatrix.m22 = source.projectionMatrix.m22;
		this.projectionMatrix.m23 = source.projectionMatrix.m23;
		this.projectionMatrix.m30 = source.projectionMatrix.m30;
		this.projectionMatrix.m31 = source.projectionMatrix.m31;
		this.projectionMatrix.m32 = source.projectionMatrix.m32;
		this.projectionMatrix.m33 = source.projectionMatrix.m33;
	}
}
