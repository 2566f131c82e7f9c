using UnityEngine;
using UnityEngine.UI;

namespace SOLRIVEL
{
	/*
	 * Input_Testing:
	 * 
	 * Listens to the Input_Touch DoubleTap event and selects an object for the camera to look at. 
	 * 
	 * This component is a good example of how to use the Input_Touch events to allow players to look at game-objects.
	 * 
	 */
	public class Input_Testing : MonoBehaviour 
	{
		public Input_Camera m_targetCamera;
		public GameObject[] m_targetObjects;
		public int m_targetIndex;
		public UnityEngine.UI.Text m_selectedObjectLabel;

		void Start()
		{
			// listen to events
			Input_Touch.OnDoubleTapDown += SelectTargetObject;
			Input_Touch.OnTwist += RotateObject;
			
			// set initial target object to look at
			UpdateCameraTarget();
		}

		void OnDestroy()
		{
			// the events are static: stop listening once this object is gone
			Input_Touch.OnDoubleTapDown -= SelectTargetObject;
			Input_Touch.OnTwist -= RotateObject;
		}

		public void SelectTargetObject(TouchItem touchitem)
		{
			// Compares by hierarchy root, so a double tap on any child of a listed object selects
			// that object. A double tap on nothing leaves the selection as it is.
			if (touchitem.target_object == null) { return; }
			GameObject target_object = touchitem.target_object.transform.root.gameObject;
			if (target_object == null)
			{
				target_object = touchitem.target_object;
			}
			
			// -255 marks no match, so a double tap on an object not in m_targetObjects leaves the
			// selection as it is.
			int target_index = -255;
			for (int i = 0; i < m_targetObjects.Length; i++)
			{
				if (m_targetObjects[i] == target_object)
				{
					target_index = i;
					break;
				}
			}
			
			if (target_index != -255)
			{
				m_targetIndex = target_index;
				UpdateCameraTarget();
			}
		}
		
		public void SelectNextTargetObject()
		{
			// Wraps past the end: with 3 objects, index 2 goes to 0.
			m_targetIndex ++;
			if (m_targetIndex >= m_targetObjects.Length)
			{
				m_targetIndex = 0;
			}
			UpdateCameraTarget();
		}
		
		public void SelectPreviousTargetObject()
		{
			// Wraps before the start: with 3 objects, index 0 goes to 2.
			m_targetIndex --;
			if (m_targetIndex < 0)
			{
				m_targetIndex = m_targetObjects.Length - 1;
			}
			UpdateCameraTarget();
		}
		
		public void UpdateCameraTarget()
		{
			// The label is only updated when a camera is assigned.
			if (m_targetCamera != null)
			{
				// assign new target to camera
				m_targetCamera.SetTarget(m_targetObjects[m_targetIndex], true, true);
				
				// update UI
				if (m_selectedObjectLabel != null)
				{
					m_selectedObjectLabel.text = m_targetObjects[m_targetIndex].name;
				}
			}
			else Debug.LogError("No Input_Camera component.", gameObject);
		}
		
		public void RotateObject(TouchItem touchitem1, TouchItem touchitem2)
		{
			Debug.LogWarning("RotateObject(): ");
		}
	}
}
