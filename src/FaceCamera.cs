using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Billboard that turns toward the camera each frame and sits at the centre of the target's bounds.
/// </summary>
public class FaceCamera : MonoBehaviour {
	public Camera m_camera;
	public GameObject m_targetObject;

	public bool flip_rotation = true;

	// Use this for initialization
	void Start () {
		// If no Camera is provided, use the main one.
		if(m_camera == null) {
			m_camera = Camera.main;
		}

		// If no target object is provided, use the parent's GameObject ref.
		if(m_targetObject == null && gameObject.transform.parent != null) {
			// With neither an assigned target nor a parent, m_targetObject stays null.
			m_targetObject = gameObject.transform.parent.gameObject;
		}
	}

	Vector3 GetCameraDirection() {
		return (m_camera.transform.position - transform.position).normalized;
	}

	// Update is called once per frame
	void Update () {
		// Keep billboard facing the camera's perspective.
		if(flip_rotation) {
			// With flip_rotation on, forward points from the camera toward this object rather than
			// back at the camera.
			transform.forward = -GetCameraDirection();
		} else {
			transform.forward = GetCameraDirection();
		}


		// Centralize the billboard at the target object.
		transform.position = m_targetObject.GetBounds(BoundsType.center, true, false, false, false);
	}
}
