using System.Collections.Generic;
using UnityEngine;

namespace SOLRIVEL
{
	/*
	 * Input_Camera:
	 * 
	 * Orbits m_targetCamera around m_targetPosition from the Input_Touch events: a lone pointer's swipe
	 * turns yaw and pitch, a pinch or the mouse wheel changes the distance, a two pointer drag pans.
	 * The events move the target values, kept within the clamps and distances; each frame the camera
	 * eases toward them at m_updateSpeed.
	 * 
	 */
	public class Input_Camera : Input_Base
	{
		public Camera m_targetCamera;
		/// <summary>
		/// The point orbited, sampled from m_targetObject by Start, SetTarget and CameraData; it does
		/// not follow the object.
		/// </summary>
		public Vector3 m_targetPosition;

		public float m_initialDistance = 10.0f;
		public float m_targetDistance = 10.0f;
		public float m_minDistance = 1.0f;
		public float m_maxDistance = 20.0f;

		public bool m_allowSwipe = true;
		public float m_yawSensitivity = 10.0f;
		public float m_pitchSensitivity = 10.0f;

		public bool m_clampYawAxis = false;
		public float m_minYaw = -360.0f;
		public float m_maxYaw = 360.0f;

		public bool m_clampPitchAxis = true;
		public float m_minPitch = -20.0f;
		public float m_maxPitch = 80.0f;

		/// <summary>
		/// Each frame covers deltaTime x m_updateSpeed of the way to the target values, e.g. a twelfth
		/// at 60 fps with 5.
		/// </summary>
		public float m_updateSpeed = 5.0f;

		public Vector3 targetPanOffset;
		public float targetYaw;
		public float targetPitch;

		// current values, eased toward the targets
		public float m_distance;
		public float m_yaw;
		public float m_pitch;
		public Vector3 m_panOffset;

		private float m_initialYaw;
		private float m_initialPitch;
		// last spread and centre of the two pointers
		private float m_pinchSpread;
		private Vector2 m_dragCenter;
		private bool m_dragBegun;

		public override void Awake()
		{
			if (m_targetCamera == null)
			{
				m_targetCamera = Camera.main;
			}
		}

		void Start()
		{
			if (m_targetCamera == null)
			{
				Debug.LogWarning("[ " + name + " ] Input_Camera: Unable to find a camera.", gameObject);
				enabled = false;
				return;
			}
			if (m_targetObject != null)
			{
				m_targetPosition = m_targetObject.transform.position;
			}

			SetInitialProperties();
		}

		public override void OnEnable()
		{
			Input_Touch.OnDown += OnDown_Handler;
			Input_Touch.OnSwipe += OnSwipe_Handler;
			Input_Touch.OnPinch += OnPinch_Handler;
			Input_Touch.OnDrag += OnDrag_Handler;
		}

		public override void OnDisable()
		{
			Input_Touch.OnDown -= OnDown_Handler;
			Input_Touch.OnSwipe -= OnSwipe_Handler;
			Input_Touch.OnPinch -= OnPinch_Handler;
			Input_Touch.OnDrag -= OnDrag_Handler;
		}

		void LateUpdate()
		{
			if (m_targetCamera == null) { return; }

			m_targetDistance = Mathf.Clamp(m_targetDistance, m_minDistance, m_maxDistance);
			if (m_clampYawAxis)
			{
				targetYaw = Mathf.Clamp(targetYaw, m_minYaw, m_maxYaw);
			}
			if (m_clampPitchAxis)
			{
				targetPitch = Mathf.Clamp(targetPitch, m_minPitch, m_maxPitch);
			}

			float t = Mathf.Clamp01(Time.deltaTime * m_updateSpeed);
			m_distance = Mathf.Lerp(m_distance, m_targetDistance, t);
			m_yaw = Mathf.Lerp(m_yaw, targetYaw, t);
			m_pitch = Mathf.Lerp(m_pitch, targetPitch, t);
			m_panOffset = Vector3.Lerp(m_panOffset, targetPanOffset, t);

			Quaternion rotation = Quaternion.Euler(m_pitch, m_yaw, 0.0f);
			m_targetCamera.transform.rotation = rotation;
			m_targetCamera.transform.position = m_targetPosition + m_panOffset + rotation * new Vector3(0.0f, 0.0f, -m_distance);
		}

		/// <summary>
		/// Orbits target_object, optionally recentring the pan and easing back to the initial yaw,
		/// pitch and distance.
		/// </summary>
		public void SetTarget(GameObject target_object, bool reset_pan_offset, bool reset_transforms)
		{
			m_targetObject = target_object;
			m_targetPosition = target_object.transform.position;

			if (reset_pan_offset) { ResetPanOffset(); }
			if (reset_transforms) { ResetTransforms(); }
		}

		public void ResetPanOffset()
		{
			targetPanOffset = Vector3.zero;
		}

		public void ResetTransforms()
		{
			targetYaw = m_initialYaw;
			targetPitch = m_initialPitch;
			m_targetDistance = m_initialDistance;
		}

		/// <summary>
		/// Takes the camera's placement as it is now (after a transition or from the scene) as the
		/// current, target and initial values.
		/// </summary>
		public void SetInitialProperties()
		{
			Vector3 angles = m_targetCamera.transform.eulerAngles;
			m_initialDistance = m_targetDistance = m_distance = Vector3.Distance(m_targetCamera.transform.position, m_targetPosition + targetPanOffset);
			m_initialYaw = targetYaw = m_yaw = (angles.y > 180.0f) ? angles.y - 360.0f : angles.y;
			m_initialPitch = targetPitch = m_pitch = (angles.x > 180.0f) ? angles.x - 360.0f : angles.x;
			m_panOffset = targetPanOffset;
		}

		//=================================================================
		// HANDLERS
		//=================================================================

		void OnDown_Handler(TouchItem touch)
		{
			// A second pointer sets where a pinch or drag of the pair starts from.
			List<TouchItem> items = Input_Touch.Instance.m_touchItems;
			m_dragBegun = (items.Count == 2);
			m_pinchSpread = 0.0f;
			if (m_dragBegun)
			{
				m_pinchSpread = Vector2.Distance(items[0].position, items[1].position);
				m_dragCenter = (items[0].position + items[1].position) * 0.5f;
			}

			// A press off the UI gets the scene object under it, so double tap listeners such as
			// Input_Testing know what was picked.
			if (touch.over_ui == false && m_targetCamera != null)
			{
				Input_Touch.GetSceneObject(touch, m_targetCamera, Physics.DefaultRaycastLayers);
			}
		}

		void OnSwipe_Handler(TouchItem touch)
		{
			// The moves of a pinch or drag are swipes too: only a lone pointer off the UI orbits.
			if (m_allowSwipe == false || touch.over_ui || Input_Touch.isPinching || Input_Touch.isDragging) { return; }
			if (Input_Touch.Instance.m_touchItems.Count != 1) { return; }

			// The move since the last swipe (its last two stored points), so speed does not matter.
			Vector2 move = touch.points2[touch.points2.Count - 1] - touch.points2[touch.points2.Count - 2];
			targetYaw += move.x * m_yawSensitivity * 0.02f;
			targetPitch -= move.y * m_pitchSensitivity * 0.02f;
		}

		void OnPinch_Handler(TouchItem touch1, TouchItem touch2)
		{
			if (touch1.over_ui) { return; }

			// The mouse wheel comes as two items outside m_touchItems carrying the scroll: each pixel
			// of it brings the camera 1% closer.
			if (Input_Touch.Instance.m_touchItems.Contains(touch1) == false)
			{
				m_targetDistance *= 1.0f - touch1.delta.y * 0.01f;
				return;
			}

			// Pointers spreading to twice their distance halve the camera's.
			Input_Touch.isPinching = true;
			float spread = Vector2.Distance(touch1.position, touch2.position);
			if (m_pinchSpread > 0.0f && spread > 0.0f)
			{
				m_targetDistance *= m_pinchSpread / spread;
			}
			m_pinchSpread = spread;
		}

		void OnDrag_Handler(TouchItem touch1, TouchItem touch2)
		{
			if (touch1.over_ui) { return; }

			Input_Touch.isDragging = true;
			Vector2 center = (touch1.position + touch2.position) * 0.5f;
			if (m_dragBegun)
			{
				// World units per pixel at the orbit distance, so the target stays under the pointers.
				float scale = 2.0f * m_distance * Mathf.Tan(m_targetCamera.fieldOfView * 0.5f * Mathf.Deg2Rad) / Screen.height;
				Vector2 move = (center - m_dragCenter) * scale;
				targetPanOffset -= m_targetCamera.transform.right * move.x + m_targetCamera.transform.up * move.y;
			}
			m_dragCenter = center;
			m_dragBegun = true;
		}
	}
}
