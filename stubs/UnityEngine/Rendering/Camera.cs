// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's Camera, written from the project's calls.
using System;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	// Looks down its +Z; screen origin bottom-left; a result's z is the distance along forward.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		/// <summary>
		/// depth, cullingMask, clearFlags, backgroundColor, useOcclusionCulling and hdr are only
		/// stored in this stub, which renders nothing, unlike Unity, where they set draw order,
		/// visible layers, clearing and render settings.
		/// </summary>
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		public Rect rect = new Rect(0, 0, 1, 1);
		public bool useOcclusionCulling = true;
		public bool hdr;
		float m_aspect = -1f;
		bool m_customProjection;
		Matrix4x4 m_projection;

		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		public Rect pixelRect
		{
			get
			{
				float x0 = Mathf.Clamp01(rect.xMin), x1 = Mathf.Clamp01(rect.xMax), y0 = Mathf.Clamp01(rect.yMin), y1 = Mathf.Clamp01(rect.yMax);
				return new Rect(x0 * Screen.width, y0 * Screen.height, Math.Max(0f, x1 - x0) * Screen.width, Math.Max(0f, y1 - y0) * Screen.height);
			}
		}
		public int pixelWidth { get { return (int)Math.Round(pixelRect.width); } }
		public int pixelHeight { get { return (int)Math.Round(pixelRect.height); } }

		public float aspect
		{
			get { return m_aspect > 0f ? m_aspect : (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); }
			set { m_aspect = value; }
		}
		public void ResetAspect() { m_aspect = -1f; }

		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (m_customProjection) return m_projection;
				if (!orthographic) return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
				float w = orthographicSize * aspect;
				return Matrix4x4.Ortho(-w, w, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
			}
			// Once set, the custom matrix is kept for good: this stub has no
			// ResetProjectionMatrix, which in Unity returns the camera to the matrix built from
			// fieldOfView or orthographicSize.
			set { m_projection = value; m_customProjection = true; }
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = transform.InverseTransformDirection(position - transform.position);
			Vector3 v = projectionMatrix.MultiplyPoint(new Vector3(c.x, c.y, -c.z));
			return new Vector3((v.x + 1f) * 0.5f, (v.y + 1f) * 0.5f, c.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}

		Vector3 ViewportToWorld(float vx, float vy, float d)
		{
			// Solves the projection for the camera-space x, y at view depth d.
			Matrix4x4 p = projectionMatrix;
			float nx = vx * 2f - 1f, ny = vy * 2f - 1f, z = -d;
			float a1 = p[0, 0] - nx * p[3, 0], b1 = p[0, 1] - nx * p[3, 1];
			float a2 = p[1, 0] - ny * p[3, 0], b2 = p[1, 1] - ny * p[3, 1];
			float w = p[3, 2] * z + p[3, 3];
			float r1 = nx * w - (p[0, 2] * z + p[0, 3]);
			float r2 = ny * w - (p[1, 2] * z + p[1, 3]);
			float det = a1 * b2 - a2 * b1;
			Vector3 c = new Vector3((r1 * b2 - r2 * b1) / det, (a1 * r2 - a2 * r1) / det, d);
			return transform.position + transform.TransformDirection(c);
		}

		Vector2 ScreenToViewport(Vector3 s)
		{
			Rect r = pixelRect;
			return new Vector2((s.x - r.x) / r.width, (s.y - r.y) / r.height);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector2 v = ScreenToViewport(position);
			return ViewportToWorld(v.x, v.y, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector2 v = ScreenToViewport(position);
			Vector3 a = ViewportToWorld(v.x, v.y, nearClipPlane);
			Vector3 b = ViewportToWorld(v.x, v.y, nearClipPlane + 1f);
			return new Ray(a, (b - a).normalized);
		}
	}

	// The IMGUI layer component of a camera: only switched on and off.
	public class GUILayer : Behaviour
	{
	}

	// The listener that sits on a camera: only switched on and off.
	public class AudioListener : Behaviour
	{
	}
}
