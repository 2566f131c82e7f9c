using UnityEngine;
using System;

/// <summary>
/// This is a helper script server for UI Transform data settings. This will allow the UITransform data to plaster over all UI Rect Transform types
/// This way if you switch out a game object of RectTransform to a basic Game Object with Transform the data will remain identical.
/// </summary>
public class UITransform : MonoBehaviour
{
    /// <summary>
    /// Mirrors a RectTransform's values into public fields every frame, so they stay visible and
    /// identical whatever transform type the object uses.
    /// </summary>
    public bool DEBUG = false;

    // path of the UI elements to find
    public Canvas m_canvasParent;
    /// <summary>
    /// Must be assigned before the first Update; UpdateTransforms reads it without a null check.
    /// </summary>
    public RectTransform m_UIRect;

    public Vector2 m_anchorPosition = Vector2.zero;
    public Vector3 m_anchorPosition3D = Vector3.zero;
    public Vector2 m_anchorMax = Vector2.zero;
    public Vector2 m_anchorMin = Vector2.zero;
    public Vector3 m_pivot = Vector2.zero;
    public Vector3 m_localEulerAngles = Vector3.zero;
    public Vector3 m_localPosition = Vector3.zero;
    public Quaternion m_localRotation = Quaternion.identity;
    public Vector3 m_localScale = Vector3.one;
    public Vector3 m_position = Vector3.zero;
    public Quaternion m_rotation = Quaternion.identity;
    public Vector3 m_lossyScale = Vector3.one;

    void Start ()
	{}
        
    void Update ()
	{
        UpdateTransforms();
	}

    /// <summary>
    /// Copies local, anchored and world values alike. lossyScale is the combined world scale.
    /// </summary>
    public void UpdateTransforms()
    {
        m_anchorPosition = m_UIRect.anchoredPosition;
        m_anchorPosition3D = m_UIRect.anchoredPosition3D;
        m_anchorMax = m_UIRect.anchorMax;
        m_anchorMin = m_UIRect.anchorMin;
        m_pivot = m_UIRect.pivot;
        m_localEulerAngles = m_UIRect.localEulerAngles;
        m_localPosition = m_UIRect.localPosition;
        m_localRotation = m_UIRect.localRotation;
        m_localScale = m_UIRect.localScale;
        m_position = m_UIRect.position;
        m_rotation = m_UIRect.rotation;
        m_lossyScale = m_UIRect.lossyScale;
    }
}
