using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using UnityEngine.Events;

namespace SOLRIVEL {
/// <summary>
/// Holds named component states. SetState applies a state's pre toggles at once and its post
/// toggles after that state's duration.
/// </summary>
public class ComponentTransitions : MonoBehaviour {
	// Initialized in Unity Inspector
	public bool DEBUG;

	// Initialized in Unity Inspector
	public string m_XMLSaveFile = string.Empty;
	public int m_startState = -1;
	public int m_currentState = -1; // Index of the current state.
	public List<ComponentTransitionState> m_states = new List<ComponentTransitionState>();

	// OnStartup
	void Start () {

	}

	// Return the state reference associated with this state name.
	public ComponentTransitionState GetState(string state_name) {
		// Names match without regard to case, and the first match wins when names repeat. A null
		// state_name throws.
		for(int i = 0; i < m_states.Count; i++) {
			if(state_name.ToLower() == m_states[i].name.ToLower()) {
				return m_states[i];
			}
		}

		// Return none.
		return null;
	}

	// Return the state reference associated with this index.
	public ComponentTransitionState GetState(int state_index) {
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
	/// <summary>
	/// Also renumbers id on each state it passes, up to and including the match. States after the
	/// match keep their old id.
	/// </summary>
	public int GetStateIndex(ComponentTransitionState state) {
		for(int i = 0; i < m_states.Count; i++) {
			m_states[i].id = i;
			if(m_states[i] == state) {
				return i;
			}
		}

		// Return none.
		return -1;
	}

	public ComponentTransitionState GetCurrentState() {
		// Throws while m_currentState is -1 (before any SetState) or out of range.
		return m_states[m_currentState];
	}

	// Return a list of all state names.
	public List<string> GetStateNames() {
		List<string> state_names = new List<string>();

		// Side effect: every state's id is reset to its list position.
		for(int i = 0; i < m_states.Count; i++) {
			// Assign unique identifier.
			m_states[i].id = i;

			state_names.Add(m_states[i].name);
		}

		return state_names;
	}
	public string GetStateName(ComponentTransitionState state) {
		if(state == null) return "<none>";

		return state.name;
	}

	public void AddState() {
		ComponentTransitionState new_state = new ComponentTransitionState();
		new_state.name = "New Component Transition State";

		AddState(new_state);
	}

	public void AddState(ComponentTransitionState new_state) {
		// determine if state has already been added
		if(!m_states.Contains(new_state)) {
			// add new state
			m_states.Add(new_state);
		}
	}

	public void RemoveState(string state_name) {
		RemoveState(GetState(state_name));
	}

	public void RemoveState(ComponentTransitionState state) {
		// An unknown name reaches here as null, and List.Remove(null) leaves the list unchanged.
		m_states.Remove(state);
	}
	public void Save(string filename) {
		if(XML.SaveObject<List<ComponentTransitionState>>(m_states, filename)) {
			Debug.LogWarning(string.Format("[ {0} ] {1}.{2}(): Saved to {3}", 
				name, GetType().Name, MethodInfo.GetCurrentMethod().Name, filename), gameObject);
		} else {
			Debug.LogError(string.Format("[ {0} ] {1}.{2}(): Error saving to {3}", 
				name, GetType().Name, MethodInfo.GetCurrentMethod().Name, filename), gameObject);
		}
	}

	public void Load(string filename) {
		if(XML.LoadObject<List<ComponentTransitionState>>(ref m_states, filename)) {
			Debug.LogWarning(string.Format("[ {0} ] {1}.{2}(): Loaded from {3}", 
				name, GetType().Name, MethodInfo.GetCurrentMethod().Name, filename), gameObject);
		} else {
			Debug.LogError(string.Format("[ {0} ] {1}.{2}(): Error loading from {3}", 
				name, GetType().Name, MethodInfo.GetCurrentMethod().Name, filename), gameObject);
		}
	}

	// Wrapper functions for navigation
	public void SetState(string state_name) {
		SetState(GetState(state_name));
	}
	public void SetState(int state_index) {
		SetState(GetState(state_index));
	}

	// Navigate to the specified state.
	public void SetState(ComponentTransitionState state) {
		if(DEBUG) {
			Debug.Log(string.Format("[ {0} ] {1}.{2}( {3} ): Pre", 
				name, GetType().Name, MethodInfo.GetCurrentMethod().Name, GetStateName(state)), gameObject);
		}

		// If the state could not be found, don't do anything.
		if(state == null) {
			return;
		}

		// Update the currently running state.
		m_currentState = GetStateIndex(state);

		// Toggle the states before the transition.
		state.TogglePre();

		// Wait for the given amount of time before setting new state.
		StartCoroutine(SetStateDelay(state));

		// Refresh the list of Canvases.
		Input_Touch.UpdateCanvasList();
	}

	IEnumerator SetStateDelay(ComponentTransitionState state) {
		// WaitForSeconds uses scaled time, so Time.timeScale stretches or pauses the wait.
		yield return new WaitForSeconds(state.duration);

		if(DEBUG) {
			Debug.Log(string.Format("[ {0} ] {1}.{2}( {3} ): Post", 
				name, GetType().Name, MethodInfo.GetCurrentMethod().Name, state.name), gameObject);
		}

		// Toggle the states after the transition.
		state.TogglePost();

		// Refresh the list of Canvases.
		Input_Touch.UpdateCanvasList();
	}
}
}
