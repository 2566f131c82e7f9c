// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's UI controls (Selectable, Button, Toggle, Slider, Scrollbar, InputField, Dropdown), written from the project's calls.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;

		// Pointer pressed (or dragged) on the control at a screen point; click is true on a release over it.
		internal virtual void Press(Vector2 screen, bool click) { }
	}

	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();

		internal override void Press(Vector2 screen, bool click) { if (click) onClick.Invoke(); }
	}

	public class Toggle : Selectable
	{
		bool m_isOn = true;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

		public bool isOn { get { return m_isOn; } set { if (m_isOn == value) return; m_isOn = value; onValueChanged.Invoke(value); } }

		internal override void Press(Vector2 screen, bool click) { if (click) isOn = !isOn; }
	}

	public class Slider : Selectable
	{
		float m_max = 1f, m_value;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();

		public float maxValue { get { return m_max; } set { m_max = value; Set(m_value); } }
		public float value { get { return m_value; } set { Set(value); } }

		void Set(float v)
		{
			v = Mathf.Clamp(v, 0f, m_max);
			if (v == m_value) return;
			m_value = v;
			onValueChanged.Invoke(v);
		}

		// Left to right along the slider's rect.
		internal override void Press(Vector2 screen, bool click)
		{
			Rect r = ((RectTransform)transform).rect;
			if (r.width <= 0f) return;
			Vector3 l = transform.InverseTransformPoint(new Vector3(screen.x, screen.y, 0f));
			value = Mathf.Lerp(0f, m_max, (l.x - r.x) / r.width);
		}
	}

	public class Scrollbar : Selectable
	{
		float m_value;

		public float value { get { return m_value; } set { m_value = Mathf.Clamp01(value); } }
	}

	public class InputField : Selectable
	{
		string m_text = "";
		public UnityEvent<string> onValueChanged = new UnityEvent<string>();
		public UnityEvent<string> onEndEdit = new UnityEvent<string>();

		public string text { get { return m_text; } set { value = value ?? ""; if (m_text == value) return; m_text = value; onValueChanged.Invoke(value); } }
		// While focused, a host's typing sets text a character at a time; the focus ends with onEndEdit.
		public bool isFocused { get; private set; }
		public void ActivateInputField() { isFocused = true; }
		public void DeactivateInputField() { if (!isFocused) return; isFocused = false; onEndEdit.Invoke(m_text); }
	}

	public class Dropdown : Selectable
	{
		public class OptionData
		{
			public string text;

			public OptionData(string text) { this.text = text; }
		}

		int m_value;
		public List<OptionData> options = new List<OptionData>();
		public UnityEvent<int> onValueChanged = new UnityEvent<int>();

		public int value
		{
			get { return m_value; }
			set
			{
				if (value == m_value || options.Count == 0) return;
				m_value = Mathf.Clamp(value, 0, options.Count - 1);
				onValueChanged.Invoke(m_value);
			}
		}
	}
}
