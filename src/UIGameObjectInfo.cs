/*
 * Every frame, writes the target's world position, rotation as Euler angles, and local scale into
 * a Text, headed by the target's name; Start disables the component when no target is set, so
 * Update never runs without one.
 */
using UnityEngine;

using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UIGameObjectInfo : MonoBehaviour {
    public Text m_text;

    public GameObject m_targetObject;
    public bool m_showPosition = true;
    public bool m_showRotation = true;
    public bool m_showScale = true;

    void Start() {
        if (m_text == null) { m_text = GetComponent<Text>(); }

        if (m_targetObject == null) {
            Debug.LogError("UIGameObjectInfo(): TargetObject has not been assigned!", gameObject);
            enabled = false;
        }
    }

    void Update() {
        string value = string.Empty;
        if (m_showPosition) { value += "Position: " + m_targetObject.transform.position + "\n"; }
        if (m_showRotation) { value += "Rotation: " + m_targetObject.transform.rotation.eulerAngles + "\n"; }
        if (m_showScale) { value += "Scale: " + m_targetObject.transform.localScale + "\n"; }

        // The name header is added only when at least one section is shown; with all three off,
        // the text is cleared to empty.
        if (value != string.Empty) { value = m_targetObject.name + ":\n" + value; }

        if (m_text != null) { m_text.text = value; }
    }
}
