/*
 * Moves a UI element each frame so it sits over a world-space object as seen by a camera.
 */
using UnityEngine;


public class UIFollowObject : MonoBehaviour
{ 
	public GameObject m_targetObject;
	public Camera m_camera;
	public Canvas m_canvas;
	RectTransform m_rectT;
	RectTransform m_canvasRectT;

	Vector2 canvas_center = Vector2.zero;

	[ ContextMenu( "Help" ) ]
	void Context_Help()
	{
		HelpSystem.OpenURL( GetType().Name );
	}

	private void Start()
	{
		if( m_camera == null )
		{
			m_camera = Camera.main;
		}

		if( m_rectT == null )
		{
			m_rectT = GetComponent<RectTransform>();
		}

		if( m_canvas == null )
		{
			m_canvas = gameObject.GetComponentInParent<Canvas>();
		}

		m_canvasRectT = m_canvas.GetComponent<RectTransform>();

		// Half the canvas size, taken only once in Start, so later canvas resizes are not picked
		// up.
		canvas_center = new Vector2( m_canvasRectT.sizeDelta.x * 0.5f , m_canvasRectT.sizeDelta.y * 0.5f );
	}

	private void Update()
	{
		Vector2 ViewportPosition = m_camera.WorldToViewportPoint( m_targetObject.transform.position );
		// Viewport coordinates run from 0 to 1 and are scaled to canvas units, then offset to the
		// canvas centre: on a 1920×1080 canvas, viewport (0.75, 0.5) gives (480, 0). This only
		// lines up when the element is anchored at the canvas centre.
		Vector2 WorldObject_ScreenPosition = new Vector2( (( ViewportPosition.x * m_canvasRectT.sizeDelta.x ) - canvas_center.x  ), ( ViewportPosition.y * m_canvasRectT.sizeDelta.y ) - canvas_center.y );

		m_rectT.anchoredPosition = WorldObject_ScreenPosition;
	}
}
