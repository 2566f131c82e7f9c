using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;


/// \brief Reorder UI objects according to their distance to the camera
[ RequireComponent ( typeof( Canvas ) ) ]
public class UIDepthSort : MonoBehaviour
{ 
	public bool DEBUG = false;
	public Camera m_camera; //!< Camera used to calculate distance
	public Canvas m_targetCanvas; //!< Target canvas to reorder
	public Canvas m_disabledCanvas; //!< We need to disable target canvas to prevent it from rendering while object is being re-ordered.
	public List< RectTransform > m_targetObjects = new List< RectTransform >(); //!< Target objects
	public bool m_reorderHierarchy = false; //!< Run the re-ordering process?
	public float[] m_distances; //!< Distance custom object by index
	

	private void Start()
	{
		if( m_camera == null )
		{
			m_camera = Camera.main;
		}

		m_targetCanvas = GetComponent<Canvas>();

		// Collects every descendant, not only direct children. When reordering, each one becomes a
		// direct child of this canvas. The array is sized once, so objects added later are not
		// tracked.
		RectTransform[] items = m_targetCanvas.GetComponentsInChildren<RectTransform>();
		for( int i = 0 ; i < items.Length ; i ++ )
		{
			if( items[ i ].gameObject == m_targetCanvas.gameObject )
			{
				continue;
			}

			m_targetObjects.Add( items[ i ] );
		}

		m_distances = new float[ m_targetObjects.Count ];
	}

	private void Update()
	{ 
		UpdateDistances( m_camera );
	}

	public void UpdateDistances( Camera cam )
	{
		if( cam == null )
		{
			return;
		}

		// Add throws if the same RectTransform appears twice in m_targetObjects.
		Dictionary< RectTransform , float > dict = new Dictionary< RectTransform , float >();

		for( int i = 0 ; i < m_targetObjects.Count ; i ++ )
		{
			Vector3[] worldCorners = new Vector3[4];
			m_targetObjects[ i ].GetWorldCorners( worldCorners );

			// Corners 0 and 2 are bottom-left and top-right, so their midpoint is the rect's
			// world-space center.
			Vector3 centerPos = Vector3.Lerp( worldCorners[ 0 ] , worldCorners[ 2 ] , 0.5f );
			dict.Add( m_targetObjects[ i ] , Vector3.Distance( cam.transform.position , centerPos ) );
		}

		List< KeyValuePair< RectTransform , float > > myList = new List< KeyValuePair< RectTransform , float > >(dict);

		// Ascending sort: after this, index 0 holds the object nearest the camera.
		myList.Sort( delegate( KeyValuePair< RectTransform , float > firstPair , KeyValuePair< RectTransform , float > nextPair )
		{
			return ( firstPair.Value ).CompareTo( nextPair.Value );
		} 
		);

		string s = "Target Objects: Distances\n";
		for( int i = 0 ; i < myList.Count ; i ++ )
		{
			m_targetObjects[ i ] = myList[ i ].Key;
			m_distances[ i ] = myList[ i ].Value;

			s += string.Format( "- {0} = {1}\n" , m_targetObjects[ i ].gameObject.name , m_distances[ i ] );

			// Set objects to disabled canvas while reordering hierarchy.
			// Reordered hierarchy must be done backward as object reparenting will always push the reparented object to the last index position.
			// For example:
			// Normal order: 1-2-3
			// Begin reorder: 3-2-1
			// Reorder ( 2 ): 3-1-2
			// Reorder ( 1 ): 3-2-1
			if( m_reorderHierarchy )
			{
				// worldPositionStays keeps each object's world placement while it sits under the
				// disabled canvas.
				m_targetObjects[ i ].SetParent( m_disabledCanvas.transform , true );
			}
		}

		// Set the order from back (index[0] = back = far from camera) to front (index[n] = front = near to camera)
		if( m_reorderHierarchy )
		{
			// Walking from the farthest to the nearest object, each SetParent appends. For
			// example, distances 2, 5, 9 are re-added as 9, 5, 2, so the nearest ends up last and
			// draws on top.
			for( int i = m_targetObjects.Count - 1 ; i >= 0 ; i -- )
			{
				m_targetObjects[ i ].SetParent( gameObject.transform );
			}
		}
	}
}
