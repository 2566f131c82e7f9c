/*
 * Holds one named set of orbit-camera settings, editable in the Unity inspector, and pushes them
 * onto an Input_Camera in a single call. ApplyInput copies each value onto inputReference field by
 * field, so the Input_Camera fields change only when ApplyInput runs, and later edits here have no
 * effect until it is called again.
 */
using UnityEngine;
using System;
using SOLRIVEL;

[Serializable]
public class CameraData
{
    public string cameraDataName;
    public Input_Camera inputReference;

    public GameObject m_targetObject;

    [InspectorLabel("Distance Settings", -5.0f, 0, 1, 1, 1, true)]
    public InspectorLabelItem _label_distance;
    public float m_targetDistance;
    [InspectorLabel("Camera Rotation/Swipe", -5.0f, 0, 1, 1, 1, true)]
    public InspectorLabelItem _label_settings;
    public bool m_clampYawAxis; // clamp the yaw axis (Y-Axis rotation)
    public bool m_clampPitchAxis; // clamp the pitch axis (X-Axis rotation)
    public float m_targetYaw;
    public float m_targetPitch;
    public Vector3 m_targetPanOffset;
    [InspectorLabel("Target Settings", -5.0f, 0, 1, 1, 1, true)]
    public InspectorLabelItem _label_target;
    public float cameraNearClip = 1.0f;
    public float m_minDistance = 1.0f;
    public float m_maxDistance = 20.0f;
    public bool m_allowSwipe = true;
    public float m_yawSensitivity = 10.0f;
    public float m_pitchSensitivity = 10.0f;
    public float m_minYaw = -360.0f;
    public float m_maxYaw = 360.0f;
    public float m_minPitch = -20.0f;
    public float m_maxPitch = 80.0f;
    public float m_updateSpeed = 1.0f;

    public CameraData()
    {

    }

    /// <summary>
    /// Needs inputReference and its m_targetCamera set. If m_targetObject is null, reading its
    /// position throws after the near clip plane and target object have already been written, which
    /// leaves the Input_Camera partly updated.
    /// </summary>
    public void ApplyInput()
    {
        inputReference.m_targetCamera.nearClipPlane = cameraNearClip;
        inputReference.m_targetObject = m_targetObject;
        // The target's position is read once, at the moment of the call.
        inputReference.m_targetPosition = m_targetObject.transform.position;

        // One distance value fills both the initial and the current distance, so applying these
        // settings rewrites both fields.
        inputReference.m_initialDistance = m_targetDistance;
        inputReference.m_targetDistance = m_targetDistance;
        inputReference.m_minDistance = m_minDistance;
        inputReference.m_maxDistance = m_maxDistance;

        inputReference.m_allowSwipe = m_allowSwipe;
        inputReference.m_yawSensitivity = m_yawSensitivity;
        inputReference.m_pitchSensitivity = m_pitchSensitivity;

        inputReference.m_clampYawAxis = m_clampYawAxis;
        inputReference.m_minYaw = m_minYaw;
        inputReference.m_maxYaw = m_maxYaw;

        inputReference.m_clampPitchAxis = m_clampPitchAxis;
        inputReference.m_minPitch = m_minPitch;
        inputReference.m_maxPitch = m_maxPitch;

        inputReference.targetPanOffset = m_targetPanOffset;
        inputReference.targetYaw = m_targetYaw;
        inputReference.targetPitch = m_targetPitch;
        inputReference.m_updateSpeed = m_updateSpeed;
    }

}
