/*
 * Shows a slider's value in a Text label between a prefix and a suffix. It can also snap the value
 * to steps, and it can restore the value the slider had at Start.
 */
using UnityEngine;
using UnityEngine.UI;

using SOLRIVEL;

public class SliderTextMatch : MonoBehaviour {
	public Text m_labelText;
	public Slider m_slider;

	// Use this to force step values
	public bool m_enableSteps = false;
	public float m_valueSteps = 0.1f;

	public float m_defaultSliderValue = 0.0f;

	public string m_prefix = "";
	public string m_suffix = "";

	[ContextMenu ("Help")]
	void Context_Help() {
		HelpSystem.OpenURL (GetType ().Name);
	}

	// Use this for initialization
	void Start () {
		if (m_labelText == null) {
			m_labelText = GetComponent<Text>();
		}

		if (m_labelText == null) {
			Debug.LogWarning ("Unable to get text object.", gameObject);
		}

		if (m_slider == null) {
			// When no slider is assigned, only the direct parent is searched, not any higher
			// ancestor.
			m_slider = transform.parent.gameObject.GetComponent<Slider>();
		}

		if (m_slider == null) {
			Debug.LogWarning ("Unable to get slider object.", gameObject);
			return;
		}

		// This is saved before UpdateValue runs, so the default is the value before any step
		// rounding.
		m_defaultSliderValue = m_slider.value;

		UpdateValue (m_slider.value);
	}

	public void UpdateValue(float value){
		// Set slider value steps
		if (m_enableSteps) {
			// The rounded value is written back to the slider itself, not only to the label.
			m_slider.value = value.Round (m_valueSteps);
		}

		// Update the label
		if(m_labelText != null && m_slider != null){
			// The label shows the slider's current value, not the argument passed in.
			m_labelText.text = m_prefix + m_slider.value.ToString () + m_suffix;
		}
	}

	public void ResetSliderValue(){
		m_slider.value = m_defaultSliderValue;
		// UpdateValue is called again so that the label and any step rounding follow the restored
		// value.
		UpdateValue (m_slider.value);
	}
}
