/*
 * Lets UI sliders and buttons edit a target object's world position, rotation and local scale, and
 * the intensity, spot angle and range of a Light on that target. SetTargetObject records the
 * target's current values as a baseline, pushes them into the sliders and resets the transform to
 * them. The Reset methods later restore that baseline, for all axes or for one. The setter methods
 * each take a float per axis, as a slider's value callback supplies, and every one returns early
 * when no target is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransformController : MonoBehaviour
{
    public bool DEBUG = false;

    public GameObject m_targetObject;
    public Text m_targetObjectName;

    public bool m_lockScale = false;
    public Slider m_positionX;
    public Slider m_positionY;
    public Slider m_positionZ;

    public Slider m_rotationX;
    public Slider m_rotationY;
    public Slider m_rotationZ;

    public Slider m_scaleX;
    public Slider m_scaleY;
    public Slider m_scaleZ;

    public Light m_light;
    public Slider m_intensity;
    public Slider m_spotAngle;
    public Slider m_lightRange;
    /// <summary>
    /// Baseline light values, captured in SetTargetObject only when the target has a Light.
    /// </summary>
    private float initial_intensity;
    private float initial_spotangle;
    private float initial_lightrange;

    /// <summary>
    /// Baseline transform values that the Reset methods restore.
    /// </summary>
    private Vector3 initial_position = Vector3.zero;
    public Quaternion initial_rotation = Quaternion.identity;
    public Vector3 rotation3 = Vector3.zero;
    private Vector3 initial_scale = Vector3.one;

    // Use this for initialization
    void Start()
    {
        // Start does nothing when no target is assigned, and the sliders keep their scene values
        // until SetTargetObject is called.
        if (m_targetObject != null)
        {
            // The light comes from the target itself, as SetTargetObject looks it up for each
            // later target.
            m_light = m_targetObject.GetComponent<Light>();
            SetTargetObject(m_targetObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_targetObject != null)
        {
            // Only the rotation is mirrored, not position or scale. The angles come from Unity's
            // decomposition of the quaternion into the 0–360 range, so they may differ from the
            // values set on the sliders.
            rotation3 = m_targetObject.transform.rotation.eulerAngles;
        }
    }

    public void OnLevelLoadedEvent()
    {
        // Re-running the setup on the same target takes its current transform as the new baseline.
        SetTargetObject(m_targetObject);
    }

    public void SetTargetObject(GameObject new_target_object)
    {
        // A null argument leaves the previous target and baseline in place.
        if (new_target_object == null) { return; }

        m_targetObject = new_target_object;
        // The name label must be assigned, and when the target has a Light, so must the three
        // light sliders.
        m_targetObjectName.text = m_targetObject.name;
        m_light = m_targetObject.GetComponent<Light>();

        // Position and rotation are captured in world space and scale as local scale, matching
        // what the setters later change.
        initial_position = m_targetObject.transform.position;
        initial_rotation = m_targetObject.transform.rotation;
        initial_scale = m_targetObject.transform.localScale;

        if (m_light != null)
        {
            // Each chained assignment stores the baseline and moves the slider in one step. A
            // target without a Light keeps the previous target's light baselines.
            m_intensity.value = initial_intensity = m_light.intensity;
            m_spotAngle.value = initial_spotangle = m_light.spotAngle;
            m_lightRange.value = initial_lightrange = m_light.range;
        }

        // Resetting right after capture leaves the transform unchanged but brings every position,
        // rotation and scale slider into line with the baseline.
        ResetTransforms();
    }

    public void ResetTransforms()
    {
        if (m_targetObject == null) { return; }

        ResetPosition();
        ResetRotation();
        ResetScale();
    }

    public void ResetPosition()
    {
        if (m_targetObject == null) { return; }

        m_targetObject.transform.position = initial_position;

        // Setting a slider's value raises its onValueChanged event, so any setter bound to it runs
        // again with the same number.
        m_positionX.value = initial_position.x;
        m_positionY.value = initial_position.y;
        m_positionZ.value = initial_position.z;
    }

    public void ResetPositionX()
    {
        if (m_targetObject == null) { return; }

        m_targetObject.transform.position = new Vector3(initial_position.x, m_targetObject.transform.position.y, m_targetObject.transform.position.z);

        // Only X is restored and only the X slider moves; Y and Z keep their current values.
        m_positionX.value = initial_position.x;
    }

    public void ResetPositionY()
    {
        if (m_targetObject == null) { return; }

        m_targetObject.transform.position = new Vector3(m_targetObject.transform.position.x, initial_position.y, m_targetObject.transform.position.z);

        m_positionY.value = initial_position.y;
    }

    public void ResetPositionZ()
    {
        if (m_targetObject == null) { return; }

        m_targetObject.transform.position = new Vector3(m_targetObject.transform.position.x, m_targetObject.transform.position.y, initial_position.z);

        m_positionZ.value = initial_position.z;
    }

    public void ResetRotation()
    {
        if (m_targetObject == null) { return; }

        m_targetObject.transform.rotation = initial_rotation;

        // The sliders read the rotation back as Euler angles rather than from the stored
        // quaternion, so they show Unity's 0–360 decomposition.
        m_rotationX.value = m_targetObject.transform.rotation.eulerAngles.x;
        m_rotationY.value = m_targetObject.transform.rotation.eulerAngles.y;
        m_rotationZ.value = m_targetObject.transform.rotation.eulerAngles.z;
    }

    public void ResetRotationX()
    {
        if (m_targetObject == null) { return; }

        // Only X comes from the baseline. Y and Z keep their current angles, the three are
        // recombined into a quaternion, and the slider is set from the angle read back.
        m_targetObject.transform.rotation = Quaternion.Euler(initial_rotation.eulerAngles.x, m_targetObject.transform.rotation.eulerAngles.y, m_targetObject.transform.rotation.eulerAngles.z);

        m_rotationX.value = m_targetObject.transform.rotation.eulerAngles.x;
    }

    public void ResetRotationY()
    {
        if (m_targetObject == null) { return; }

        m_targetObject.transform.rotation = Quaternion.Euler(m_targetObject.transform.rotation.eulerAngles.x, initial_rotation.eulerAngles.y, m_targetObject.transform.rotation.eulerAngles.z);

        m_rotationY.value = m_targetObject.transform.rotation.eulerAngles.y;
    }

    public void ResetRotationZ()
    {
        if (m_targetObject == null) { return; }

        m_targetObject.transform.rotation = Quaternion.Euler(m_targetObject.transform.rotation.eulerAngles.x, m_targetObject.transform.rotation.eulerAngles.y, initial_rotation.eulerAngles.z);

        m_rotationZ.value = m_targetObject.transform.rotation.eulerAngles.z;
    }

    public void ResetScale()
    {
        if (m_targetObject == null) { return; }

        m_targetObject.transform.localScale = initial_scale;

        // Unassigned scale sliders are skipped here, while the single-axis scale resets need
        // theirs.
        if (m_scaleX != null) { m_scaleX.value = initial_scale.x; }
        if (m_scaleY != null) { m_scaleY.value = initial_scale.y; }
        if (m_scaleZ != null) { m_scaleZ.value = initial_scale.z; }
    }

    public void ResetScaleX()
    {
        if (m_targetObject == null) { return; }

        m_targetObject.transform.localScale = new Vector3(initial_scale.x, m_targetObject.transform.localScale.y, m_targetObject.transform.localScale.z);

        // Needs m_scaleX assigned. Y and Z keep their current local scale.
        m_scaleX.value = initial_scale.x;
    }

    public void ResetScaleY()
    {
        if (m_targetObject == null) { return; }

        m_targetObject.transform.localScale = new Vector3(m_targetObject.transform.localScale.x, initial_scale.y, m_targetObject.transform.localScale.z);

        m_scaleY.value = initial_scale.y;
    }

    public void ResetScaleZ()
    {
        if (m_targetObject == null) { return; }

        m_targetObject.transform.localScale = new Vector3(m_targetObject.transform.localScale.x, m_targetObject.transform.localScale.y, initial_scale.z);

        m_scaleZ.value = initial_scale.z;
    }


    /// <summary>
    /// Sets one world-space axis to the given value and keeps the other two.
    /// </summary>
    public void PositionX(float x)
    {
        if (m_targetObject == null) { return; }

        m_targetObject.transform.position = new Vector3(x, m_targetObject.transform.position.y, m_targetObject.transform.position.z);
    }

    public void PositionY(float y)
    {
        if (m_targetObject == null) { return; }

        m_targetObject.transform.position = new Vector3(m_targetObject.transform.position.x, y, m_targetObject.transform.position.z);
    }

    public void PositionZ(float z)
    {
        if (m_targetObject == null) { return; }

        m_targetObject.transform.position = new Vector3(m_targetObject.transform.position.x, m_targetObject.transform.position.y, z);
    }

    /// <summary>
    /// Adds a delta instead: at (1, 2, 3), PositionRelativeX(0.5) gives (1.5, 2, 3).
    /// </summary>
    public void PositionRelativeX(float x)
    {
        if (m_targetObject == null) { return; }

        m_targetObject.transform.position = new Vector3(m_targetObject.transform.position.x + x, m_targetObject.transform.position.y, m_targetObject.transform.position.z);
    }

    public void PositionRelativeY(float y)
    {
        if (m_targetObject == null) { return; }

        m_targetObject.transform.position = new Vector3(m_targetObject.transform.position.x, m_targetObject.transform.position.y + y, m_targetObject.transform.position.z);
    }

    public void PositionRelativeZ(float z)
    {
        if (m_targetObject == null) { return; }

        m_targetObject.transform.position = new Vector3(m_targetObject.transform.position.x, m_targetObject.transform.position.y, m_targetObject.transform.position.z + z);
    }

    public void RotationX(float x)
    {
        if (m_targetObject == null) { return; }

        // The other two angles are read from the current Euler decomposition, so they may come
        // back in 0–360 form even if they were set negative.
        m_targetObject.transform.rotation = Quaternion.Euler(x, m_targetObject.transform.rotation.eulerAngles.y, m_targetObject.transform.rotation.eulerAngles.z);
    }

    public void RotationY(float y)
    {
        if (m_targetObject == null) { return; }

        m_targetObject.transform.rotation = Quaternion.Euler(m_targetObject.transform.rotation.eulerAngles.x, y, m_targetObject.transform.rotation.eulerAngles.z);
    }

    public void RotationZ(float z)
    {
        if (m_targetObject == null) { return; }

        m_targetObject.transform.rotation = Quaternion.Euler(m_targetObject.transform.rotation.eulerAngles.x, m_targetObject.transform.rotation.eulerAngles.y, z);
    }

    public void ScaleX(float x)
    {
        if (m_targetObject == null) { return; }

        // With the lock on, any axis sets a uniform scale: ScaleX(2) gives (2, 2, 2) whatever Y
        // and Z were.
        if (m_lockScale == true)
        {
            m_targetObject.transform.localScale = new Vector3(x, x, x);
        }
        else
        {
            m_targetObject.transform.localScale = new Vector3(x, m_targetObject.transform.localScale.y, m_targetObject.transform.localScale.z);
        }
    }

    public void ScaleY(float y)
    {
        if (m_targetObject == null) { return; }

        if (m_lockScale == true)
        {
            m_targetObject.transform.localScale = new Vector3(y, y, y);
        }
        else
        {
            m_targetObject.transform.localScale = new Vector3(m_targetObject.transform.localScale.x, y, m_targetObject.transform.localScale.z);
        }
    }

    public void ScaleZ(float z)
    {
        if (m_targetObject == null) { return; }

        if (m_lockScale == true)
        {
            m_targetObject.transform.localScale = new Vector3(z, z, z);
        }
        else
        {
            m_targetObject.transform.localScale = new Vector3(m_targetObject.transform.localScale.x, m_targetObject.transform.localScale.y, z);
        }
    }

    public void SetScaleLock(bool new_value)
    {
        // Only later Scale calls are affected; the current scale stays as it is.
        m_lockScale = new_value;
    }

    public void ResetLight()
    {
        if (m_targetObject == null) { return; }
        if (m_light == null) { return; }

        // Restores all three light values, but the light sliders are not moved back.
        m_light.intensity = initial_intensity;
        m_light.spotAngle = initial_spotangle;
        m_light.range = initial_lightrange;
    }

    public void ResetLightIntensity()
    {
        if (m_targetObject == null) { return; }
        if (m_light == null) { return; }

        m_light.intensity = initial_intensity;
    }

    public void ResetLightSpotAngle()
    {
        if (m_targetObject == null) { return; }
        if (m_light == null) { return; }

        m_light.spotAngle = initial_spotangle;
    }

    public void ResetLightRange()
    {
        if (m_targetObject == null) { return; }
        if (m_light == null) { return; }

        m_light.range = initial_lightrange;
    }

    public void SetIntensity(float value)
    {
        if (m_targetObject == null) { return; }
        // Both the target and its Light must exist, otherwise the value is dropped.
        if (m_light == null) { return; }

        m_light.intensity = value;
    }

    public void SetSpotAngle(float value)
    {
        if (m_targetObject == null) { return; }
        if (m_light == null) { return; }

        m_light.spotAngle = value;
    }

    public void SetRange(float value)
    {
        if (m_targetObject == null) { return; }
        if (m_light == null) { return; }

        m_light.range = value;
    }
}
