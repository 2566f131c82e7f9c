/*
 * Moves an object between two stored poses, on and off, by interpolating position and rotation
 * over m_animationDuration seconds. ToggleState flips the target state, snapshots the current
 * transform as the start pose and sets the time window. Update then lerps each frame while the
 * current and target states differ, and marks them equal once the interpolation index reaches 1.
 * The Save methods record the transform as a pose, and SetStateOn and SetStateOff snap to a pose
 * without touching the state flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractiveItem : MonoBehaviour
{
    public bool m_currentState = false;
    public bool m_targetState = false;

    private float start_time;
    private float end_time;
    public float m_animationDuration = 1.0f;

    public Vector3 m_OnPosition = Vector3.zero;
    public Quaternion m_OnRotation = Quaternion.identity;
    public Vector3 m_OffPosition = Vector3.zero;
    public Quaternion m_OffRotation = Quaternion.identity;

    private Vector3 m_currentPosition = Vector3.zero;
    private Quaternion m_currentRotation = Quaternion.identity;
    private Vector3 m_targetPosition = Vector3.zero;
    private Quaternion m_targetRotation = Quaternion.identity;

    // Use this for initialization
    void Start()
    {
        // Starting with equal states means Update runs no animation until the first toggle.
        m_currentState = m_targetState;

        if(m_currentState == true)
        {
            transform.position = m_OnPosition;
            transform.rotation = m_OnRotation;
        }
        else
        {
            transform.position = m_OffPosition;
            transform.rotation = m_OffRotation;
        }

        m_currentPosition = transform.position;
        m_currentRotation = transform.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        if(m_currentState != m_targetState)
        {
            float timeScale = Float_Extensions.GetLerpIndex(Time.time, start_time, end_time);            

            transform.position = Vector3.Lerp(m_currentPosition, m_targetPosition, timeScale);
            transform.rotation = Quaternion.Lerp(m_currentRotation, m_targetRotation, timeScale);

            if(timeScale >= 1.0f)
            {
                m_currentState = m_targetState;
            }
        }
    }

    public void ToggleState()
    {
        m_targetState = !m_targetState;
        // The item now heads away from the other state, also when a toggle is still running.
        m_currentState = !m_targetState;

        if(m_targetState == true)
        {
            m_targetPosition = m_OnPosition;
            m_targetRotation = m_OnRotation;
        }
        else
        {
            m_targetPosition = m_OffPosition;
            m_targetRotation = m_OffRotation;
        }

        // Starting from the live transform lets a reversal mid-animation continue from where the
        // object is, rather than jumping to a pose.
        m_currentPosition = transform.position;
        m_currentRotation = transform.rotation;

        start_time = Time.time;
        end_time = Time.time + m_animationDuration;
    }    

    public void SetStateOnAnimated()
    {
        // Forcing both flags off first makes the toggle always target the on pose, whatever state
        // the item was in.
        m_currentState = m_targetState = false;
        ToggleState();
    }

    public void SetStateOffAnimated()
    {
        // The same idea reversed: the toggle then always heads to the off pose.
        m_currentState = m_targetState = true;
        ToggleState();
    }

    public void SetStateOn()
    {
        transform.position = m_OnPosition;
        transform.rotation = m_OnRotation;
    }

    public void SetStateOff()
    {
        transform.position = m_OffPosition;
        transform.rotation = m_OffRotation;
    }

    public void SaveOnState()
    {
        m_OnPosition = transform.position;
        m_OnRotation = transform.rotation;
    }

    public void SaveOffState()
    {
        m_OffPosition = transform.position;
        m_OffRotation = transform.rotation;
    }
}
