/*
 * Saves a slider's value at Start and writes it back when the reset click handler runs.
 */
using UnityEngine;

using UnityEngine.UI;

public class SliderResetButton : MonoBehaviour {

	public Slider m_slider;
	public float m_initialValue = 0;

	// Use this for initialization
	void Start () {
		if (m_slider == null) {
			m_slider = GetComponentInParent<Slider>();
		}

		if (m_slider == null) {
			Debug.LogWarning ("Unable to find Slider UI component!", gameObject);
			return;
		}

		// This replaces any value set in the inspector, so a reset returns the slider to the value
		// it had at Start.
		m_initialValue = m_slider.value;
	}
	
	public void OnResetButtonClick(){
		m_slider.value = m_initialValue;
	}
}
