using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;

using UnityEngine;
using UnityEngine.Events;

namespace SOLRIVEL {
/// <summary>
/// Runs a TransitionState: an optional delay, then pre callbacks, then UIObject, camera and
/// component states chosen by 1-based index. Post callbacks run after the state's duration.
/// </summary>
public class TransitionHandler : MonoBehaviour {
	// Initialized in Unity Inspector
	public bool DEBUG;
	public UIObject m_UIObject;
	public CameraTransitions m_cameraTransitions;
	public ComponentTransitions m_compTransitions;

	// Invokable in the runtime
	public Action onPreCallback; 
	public Action onPostCallback;

	// Initialized in Unity Inspector
	public string m_XMLSaveFile = string.Empty;
	public int m_startState = -1;
	public int m_currentState = -1; // Index of the current state.
	public List<TransitionState> m_states = new List<TransitionState>();

	[ContextMenu("Help")]
	public void Context_Help() {
		HelpSystem.OpenURL(GetType().Name);
	}

	// OnStartup
	void Start () {
		// If no UIObject, res-able...
		if(m_UIObject == null) {
			m_UIObject = GetComponent<UIObject>();
		}

		// If no CameraTransitions, res-able...
		if(m_cameraTransitions == null) {
			m_cameraTransitions = GetComponent<CameraTransitions>();
		}

		// If no CompTransitions, res-able...
		if(m_compTransitions == null) {
			m_compTransitions = GetComponent<ComponentTransitions>();
		}

		// If there is a start state provided...
		if(m_startState > 0) {
			// m_startState is 1-based. Values 0 and -1 run nothing, 1 runs m_states[0], and a
			// value above Count throws.
			SetState(m_states[m_startState - 1]);
		}
	}

	// Return the state reference associated with this state name.
	public TransitionState GetState(string state_name) {
		// Names match without regard to case, and the first match wins. A null state_name throws.
		for(int i = 0; i < m_states.Count; i++) {
			if(state_name.ToLower() == m_states[i].name.ToLower()) {
				return m_states[i];
			}
		}

		// Return none.
		return null;
	}

	// Return the state reference associated with this index.
	public TransitionState GetState(int state_index) {
		// The value is used as a 0-based index, unlike m_startState.
		if(state_index >= 0 && state_index < m_states.Count) {
			return m_states[state_index];
		}

		// Return none.
		return null;
	}

	// Return the state's associated index within the m_states list.
	// - Note that this is an index between 0 and (n-1), inclusive.
	// - The value (-1) implies that there is no element at that index.
	public int GetStateIndex(string state_name) {
		for(int i = 0; i < m_states.Count; i++) {
			if(state_name.ToLower() == m_states[i].name.ToLower()) {
				return i;
			}
		}

		// Return none.
		return -1;
	}
	public int GetStateIndex(TransitionState state) {
		for(int i = 0; i < m_states.Count; i++) {
			// TransitionState does not override equality, so this compares references. A copy with
			// the same name is a different state.
			if(m_states[i] == state) {
				return i;
			}
		}

		// Return none.
		return -1;
	}

	// Return a list of all state names.
	public List<string> GetStateNames() {
		List<string> state_names = new List<string>();

		for(int i = 0; i < m_states.Count; i++) {
			state_names.Add(m_states[i].name);
		}

		return state_names;
	}
	public string GetStateName(TransitionState state) {
		if(state == null) return "<none>";

		return state.name;
	}

	public void AddState() {
		TransitionState new_state = new TransitionState();
		new_state.name = "New Transition State";

		AddState(new_state);
	}
	public void AddState(TransitionState new_state) {
		// determine if state has already been added
		if(!m_states.Contains(new_state)) {
			// add new state
			m_states.Add(new_state);
		}
	}

	public void RemoveState(string state_name) {
		RemoveState(GetState(state_name));
	}
	public void RemoveState(TransitionState state) {
		m_states.Remove(state);
	}
	public void Save(string filename) {
		if(XML.SaveObject<List<TransitionState>>(m_states, filename)) {
			Debug.LogWarning("[ " + gameObject.name + " ] Saved to: " + filename, gameObject);
		} else {
			Debug.LogWarning("[ " + gameObject.name + " ] Error saving to: " + filename, gameObject);
		}
	}

	public void Load(string filename) {
		// Callback GameObjects are XmlIgnore, so loaded states have null pre_callback_obj and
		// post_callback_obj.
		if(XML.LoadObject<List<TransitionState>>(ref m_states, filename)) {
			Debug.LogWarning("[ " + gameObject.name + " ] Loaded from: " + filename, gameObject);
		} else {
			Debug.LogWarning("[ " + gameObject.name + " ] Error loading from: " + filename, gameObject);
		}
	}

	// Wrapper functions for navigation
	public void SetState(string state_name) {
		SetState(GetState(state_name));
	}
	public void SetState(int state_index) {
		SetState(GetState(state_index));
	}
	public void SetState(TransitionState state) {
		string text = string.Format("[ {0} ] {1}.{2}( {3} ): ",
				gameObject.name, GetType().Name, MethodInfo.GetCurrentMethod().Name, GetStateName(state));

		// If the state could not be found, don't do anything.
		if(state == null) {
			text += "No state provided.";
		}

		// If there is a delay, wait for that amount.
		else if(state.delay > 0) {
			text += "Delaying by " + state.delay + " seconds.";
			StartCoroutine(DelaySetState(state));
		}

		// Otherwise, run the state transition.
		else {
			text += "Immediate play.";
			RunState(state);
		}

		if(DEBUG) {
			Debug.Log(text, gameObject);
		}
	}

	IEnumerator DelaySetState(TransitionState state) {
		if(DEBUG) {
			Debug.Log("[ " + gameObject.name + " ] DelaySetState(" + state.delay + ")", gameObject);
		}

		yield return new WaitForSeconds(state.delay);

		RunState(state);
	}

	public void RunState(TransitionState state) {
		string text = string.Format("[ {0} ] {1}.{2}( {3} ):\n",
				gameObject.name, GetType().Name, MethodInfo.GetCurrentMethod().Name, GetStateName(state));

		// Update the currently running state.
		m_currentState = GetStateIndex(state);

		#region PRE_STATE_CALLBACK
		// Call the object callback before the states are evaluated. 
		// Allow specification of the event via string, since it's runtime resolvable.
		if(state.pre_callback_obj != null && state.pre_callback_method != string.Empty) {
			// DontRequireReceiver means a missing method is ignored without an error.
			state.pre_callback_obj.SendMessage(state.pre_callback_method, state.pre_callback_args, SendMessageOptions.DontRequireReceiver);
		}

		// Global OnPreEvent callback function-pointer invocation
		if(onPreCallback != null) {
			onPreCallback();
		}
		#endregion

		#region UI_OBJECT_STATE
		// Determine if there's a UIObject to transition to a specified state.
		if(m_UIObject != null && state.uiobject_index > 0) {

			int index = state.uiobject_index - 1;
			text += "- UIObject.SetState(" + m_UIObject.m_states[index].name + ")\n";

			// Run the UIObject transition.
			m_UIObject.SetState(m_UIObject.m_states[index].name);

		} else {
			text += "- No UIObject Component!\n";
		}
		#endregion

		#region CAMERA_STATE
		// Determine if there's a camera transition to transition to a specified state.
		if(m_cameraTransitions != null && state.camera_index > 0) {

			// Same 1-based rule as uiobject_index.
			int index = state.camera_index - 1;
			text += "- CameraTransitions.SetState(" + m_cameraTransitions.m_states[index].name + ")\n";
			
			// Run the camera transition.
			m_cameraTransitions.SetState(m_cameraTransitions.m_states[index]);

		} else {
			text += "- No CameraTransitions Component!\n";
		}
		#endregion

		#region COMPONENT_STATE
		// Determine if there's a component transition to transition to a specified state.
		if(m_compTransitions != null && state.comp_index > 0) {

			// Same 1-based rule as uiobject_index.
			int index = state.comp_index - 1;
			text += "- ComponentTransitions.SetState(" + m_compTransitions.m_states[index].name + ")\n";
			
			// Run the component transition.
			m_compTransitions.SetState(m_compTransitions.m_states[index]);

		} else {
			text += "- No ComponentTransitions Component!\n";
		}
		#endregion

		// Wait for all states to finish before continuing.
		if(Application.isPlaying) {
			// Each run starts its own wait, so overlapping runs fire their post callbacks in the
			// order their durations end.
			StartCoroutine(DelayRunState(state));
		}

		// If run from an editor script, just run FinishRunState.
		else {
			// Outside play mode the post step runs at once, without waiting for duration.
			FinishRunState(state);
		}

		if(DEBUG) {
			Debug.Log(text, gameObject);
		}
	}

	IEnumerator DelayRunState(TransitionState state) {
		if(DEBUG) {
			Debug.Log(string.Format("[ {0} ] {1}.{2}( {3} ): {4}",
				gameObject.name, GetType().Name, MethodInfo.GetCurrentMethod().Name, GetStateName(state), Time.time));
		}

		// Wait for the given amount of time before finishing.
		yield return new WaitForSeconds(state.duration);

		// Finish up the state transition.
		FinishRunState(state);
	}
	
	public void FinishRunState(TransitionState state) {
		if(DEBUG) {
			Debug.Log(string.Format("[ {0} ] {1}.{2}( {3} ): {4}",
				gameObject.name, GetType().Name, MethodInfo.GetCurrentMethod().Name, GetStateName(state), Time.time));
		}

		#region POST_STATE_CALLBACK
		// Call the object callback after the states are complete. 
		// Allow specification of the event via string, since it's runtime resolvable.
		if(state.post_callback_obj != null && state.post_callback_method != string.Empty) {
			state.post_callback_obj.SendMessage(state.post_callback_method, state.post_callback_args, SendMessageOptions.DontRequireReceiver);
		}

		// Global OnPostEvent callback function-pointer invocation
		if(onPostCallback != null) {
			onPostCallback();
		}
		#endregion
	}
}

[Serializable]
[XmlRoot("transitionstate")]
public class TransitionState {
	// Delay before the state transition starts.
	[XmlElement] public float delay;

	// Because I need to show/hide these variables in the inspector.
	[XmlElement] public bool foldout;
	/// <summary>
	/// Inspector-only flags, though they are still saved to XML.
	/// </summary>
	[XmlElement] public bool pre_callback_foldout;
	[XmlIgnore] public GameObject pre_callback_obj;
	[XmlElement] public bool post_callback_foldout;
	[XmlIgnore] public GameObject post_callback_obj;

	// State properties
	[XmlElement] public string name = string.Empty;
	/// <summary>
	/// Seconds between starting the sub-states and running the post callbacks.
	/// </summary>
	[XmlElement] public float duration = 1f; // The duration of the state's transition.

	// UI transition properties
	[XmlElement] public string uiobject_name = string.Empty; // The name of the UI object.
	/// <summary>
	/// 1-based index. Values 0 and -1 mean none.
	/// </summary>
	[XmlElement] public int uiobject_index = -1; // The index of the UI object.

	// Camera transition properties
	[XmlElement] public string camera_name = string.Empty; // The name of the camera object.
	[XmlElement] public int camera_index = -1; // The index of the camera object.

	[XmlElement] public string comp_name = string.Empty; // The name of the component state.
	[XmlElement] public int comp_index = -1; // The index of the component state.

	// Pre-state callback properties
	[XmlElement] public string pre_callback_obj_name = string.Empty; // The object that will receive the event callback.
	[XmlElement] public string pre_callback_method = string.Empty; // The function that will be called on the receiving object.
	[XmlElement] public string pre_callback_args = string.Empty; // The function arguments to give to receiving object.

	// Post-state callback properties
	[XmlElement] public string post_callback_obj_name = string.Empty; // The object that will receive the event callback.
	[XmlElement] public string post_callback_method = string.Empty; // The function that will be called on the receiving object.
	[XmlElement] public string post_callback_args = string.Empty; // The function arguments to give to receiving object.

	/// <summary>
	/// XmlSerializer needs a parameterless constructor.
	/// </summary>
	public TransitionState(){}
	public TransitionState(TransitionState source) {
		// Copies only the name with " Copy" appended, duration, foldout and the three name/index
		// pairs. Delay and callback fields keep their defaults.
		name = source.name + " Copy";

		duration = source.duration;
		foldout = source.foldout;

		// Initialize the UITransitionState object.
		uiobject_name = source.uiobject_name;
		uiobject_index = source.uiobject_index;

		// Initialize the CameraTransitionState object.
		camera_name = source.camera_name;
		camera_index = source.camera_index;

		// Initialize the ComponentTransitionState object.
		comp_name = source.comp_name;
		comp_index = source.comp_index;
	}
}
}
