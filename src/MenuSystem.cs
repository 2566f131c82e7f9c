/**
 * This class is responsible for managing GUI instances and GUI states.
 * - GUI States are components that are attached to this GameObject.
 * - Handles button processings from touches.
 * - Handles state transitions.
 */

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Reflection;

/// <summary>
/// current_state is a list of layers with the last entry on top, and only the top layer gets button
/// presses. previous_states holds states for Back buttons.
/// </summary>
public class MenuSystem : MonoBehaviour {

	private static MenuSystem instance;
	private static GameObject container;

	public MenuSystem 	public_instance; 	//	Publicly modifies in Inspector - useful to see if we have a reference
	public GameObject	public_container;   //	Gets around Unity's pre-load Instance Variable nulling

	/// <summary>
	/// Finds an existing MenuSystem or creates one on a new GameObject. It refreshes container on
	/// every read.
	/// </summary>
	public static MenuSystem Instance {
		get {
			// check if the global game object has been set
			if(instance == null) {
				instance = (MenuSystem) FindObjectOfType(typeof(MenuSystem)); //  attempt retrieval
				if(instance == null) { //  if failed to find, create a new one
					instance = new GameObject("MenuSystem").AddComponent<MenuSystem>();
					if(instance == null && DEBUG) {
						Debug.Log(typeof(MenuSystem).Name + ": Error creating GameObject with component.");
					}
				}
			}
			container = instance.gameObject;
			return instance;
		}
	}

	void SetupSingleton() {

		// Destroy(this) removes only the duplicate component and leaves its GameObject in place.
		if(instance != null && instance != this) { // singleton logic
			if (Application.isPlaying) { //    playmode cannot destroy immediately - must use this
				Debug.LogError(gameObject.name + "." + GetType().Name + ": Cannot have two instances of this singleton. Self destruction in 3...");
				Destroy(this);
			} else {
				Debug.LogError(gameObject.name + "." + GetType().Name + ": Cannot have two instances of this singleton. Please remove this component.");
			}

			return; // exit 
		} else {
			instance = this;
			container = Instance.gameObject;

			public_instance = instance;
			public_container = container;
		}

	}
		
	public static GameObject GetContainer() {
		return container;
	}

	[ContextMenu("Help")]
	public virtual void Context_Help() {
		Application.OpenURL("http://solrivel.wiki/index.php/" + GetType().Name);
	}

//	Variables
	public static bool DEBUG = true;
	public bool debug = true;

	public Menu_State 				start_state;
	public List<Menu_State>     	menu_states 		= new List<Menu_State> ();

	public List<Menu_State>      	current_state      	= new List<Menu_State> ();
	public Stack<Menu_State>  	 	previous_states 	= new Stack<Menu_State> ();	//  Note: Works like JAVA's stack, not C++

//	Unity Functions

	void Awake() {

		SetupSingleton ();

		// Debug preamble
		string output = string.Format ("{0}.{1}():\n", instance.GetType().Name, MethodBase.GetCurrentMethod().Name);

		// At this point menu_states is still the Inspector list. Start clears it and rebuilds it
		// from the components.
		if (Instance.menu_states.Count == 0) {
			Debug.LogError ("ERROR: You forgot to add menu states to MenuSystem!");
		}

		// Until this runs, the static DEBUG keeps its initial value of true.
		DEBUG = debug;

		if (DEBUG) {
			Debug.Log (output);
		}
	}

	//	Initialization
		void Start () {

		InputHandler4.singleReleaseEvent -= OnButtonPressed;
		InputHandler4.singleReleaseEvent += OnButtonPressed;
	
		string output = string.Format ("{0}.{1}(): ", instance.GetType().Name, MethodBase.GetCurrentMethod().Name);
		Menu_State[] menu_states_array;

		// Only Menu_State components on this GameObject are registered; states on other objects
		// are never found.
		menu_states.Clear ();
		menu_states_array = GetComponents<Menu_State> ();
		output += " "+menu_states_array.Length + " states found.\n";		// debug - there should be X states after this

		//  Assign list of known Menu_State components.
		if (menu_states_array.Length == 0) {
			Debug.Log("MenuSystem.Start(): No Menu_States found! Did you attach them to the wrong object? (Should be on this one)", container); 
			return;
		}

		for (int i = 0; i < menu_states_array.Length; i++) {

			output += string.Format ("\t+ {0} : ", menu_states_array [i].GetType().Name);

			if (menu_states.Contains (menu_states_array[i])) { 	// Already contains state!
				output += "\n";
				continue;
			}

			menu_states.Add (menu_states_array [i]); 			// Add the singleton

			// States start disabled so that only SetState and InsertState enable them.
			if (menu_states_array [i].enabled) {					
				Debug.LogWarning("MenuSystem.Start(): " + menu_states_array[i].GetType().Name + " is not set to disabled prior to app start, this will cause a NullReferenceException to occur (Safe to ignore though).");
				output += " Disabled";
				menu_states_array [i].enabled = false;
			}

			// OnAwake runs once per registered state, before any state is entered.
			menu_states_array [i].OnAwake ();					// Initializations

			output += " Added";
			output += "\n";
		}
			
		// Set the start state
		if (start_state != null) {
			SetState (start_state);
		} else {
			start_state = menu_states_array [0]; 			//  Pick the first one if no start state is chosen
			SetState (start_state);
		}

		if (DEBUG) {
			Debug.Log (output);
		}
	}

//	Functions

	public static Menu_State GetStateByName(string state_name) {
		// Matches on class name, ignoring case, and the first hit wins; returns null if there is
		// none. state_name must not be null, and a MenuSystem must already be set up because
		// instance is read directly.
		foreach (Menu_State state in instance.menu_states) {
			if(state.GetType().Name.ToLower() == state_name.ToLower()) {
				return state;
			}
		}
		return null;
	}

	//	The Real Deal
	public static void SetState( string new_state_name, float delay_input = 0.0f, int state_layer = -1) {
		Menu_State new_state = GetStateByName (new_state_name);
			
		if (new_state == null) {
			string output = string.Format ("{0}.{1}({2}, {3}): State '{2}' not found.\n", instance.GetType().Name, MethodBase.GetCurrentMethod().Name, new_state_name, state_layer);
			Debug.LogError (output, instance.gameObject);
			return;
		}
		// Set state if it exists
		SetState (new_state, delay_input, state_layer);
	}

	// The Real Deal
	public static void SetState( Menu_State new_state, float delay_input = 0.0f, int state_layer = -1) {
		
		// Debug preamble
		string output = string.Format ("{0}.{1}({2}, {3}):\n", instance.GetType().Name, MethodBase.GetCurrentMethod().Name, (new_state == null ? "null" : new_state.GetType().Name), state_layer);

		if (new_state == null) {
			output += "State is null.";
			Debug.LogError (output, instance.gameObject);
			return;
		}

		// Sanity Check
		if (GetStateByName (new_state.GetType().Name) == null) {
			output += "'" + new_state.GetType().Name + "' does not exist on this gameObject.";
			Debug.LogError (output, instance.gameObject);
			return;
		} 

		// Set state
		if (Instance.current_state.Count == 0) {
			Instance.current_state.Add (new_state);
		}	else if (new_state == GetCurrentState()) {
			return;
		}

		// state_layer must be -1 (top) or an existing index; any other value throws.
		if (state_layer == -1) {
			state_layer = Instance.current_state.Count - 1;
		}

		// Set New GUI State
		Instance.current_state [state_layer].enabled = false;
		Instance.current_state [state_layer] = new_state;
			
		if (DEBUG) {
			Debug.Log (output);
		}

		//	Set the state as active
		Instance.current_state [state_layer].enabled = true;
	}

	//	Add a GUI menu state
	public static void AddState(string new_state_name, float delay_input = 0.0f) {
		InsertState (GetStateByName(new_state_name), delay_input);
	}

	public static void AddState(Menu_State new_state, float delay_input = 0.0f) {
		InsertState (new_state, delay_input);
	}

	//	Inserts a GUI menu state
	public static void InsertState(string new_state_name, float delay_input = 0.0f, int insert_at_state_layer = -1) {
		InsertState (GetStateByName(new_state_name), delay_input, insert_at_state_layer);
	}

	public static void InsertState(Menu_State new_state, float delay_input = 0.0f, int insert_at_state_layer = -1) {

		if (new_state == null) {
			return;
		}

		string output = string.Format ("{0}.{1}({2}, {3}):\n", instance.GetType().Name, MethodBase.GetCurrentMethod().Name, new_state.name, delay_input);

		// current_state must hold at least one layer, since the covered layer is read first.
		// RemoveState later calls ToggleButtons(true, true) on whichever layer becomes top.
		if (insert_at_state_layer == -1) {
			Instance.current_state [Instance.current_state.Count-1].ToggleButtons (true, false);

			Instance.current_state.Add (new_state);
		} else {
			// List.Insert shifts the old entry up. With [A, B], inserting X at 1 gives [A, X, B],
			// so B stays above X.
			Instance.current_state[insert_at_state_layer].ToggleButtons(true, false);

			// need to add into list at proper location.
			Instance.current_state.Insert (insert_at_state_layer, new_state);		}

		new_state.enabled = true;

	}

	//	Removes a Menu State
	public static void RemoveState() {
		RemoveState(GetCurrentState(), 0.0f);
	}

	public static void RemoveState(string state_name_to_remove, float delay_input = 0.0f, int remove_at_layer = -1) {
		RemoveState(GetStateByName(state_name_to_remove), delay_input, remove_at_layer);
	}

	public static void RemoveState(Menu_State state_to_remove, float delay_input = 0.0f, int remove_at_layer = -1) {

		if (state_to_remove == null) {
			return;
		}

		string output = string.Format ("{0}.{1}({2}, {3}):\n", instance.GetType().Name, MethodBase.GetCurrentMethod().Name, state_to_remove.name, delay_input);

		if (remove_at_layer == -1) {

			remove_at_layer = Instance.menu_states.Count - 1;

		}
		// At least one layer must remain after removal, because the new top is read at Count - 1
		// afterwards.
		state_to_remove.enabled = false; //  disable this state so we won't update it

		//	Remove the state from the list
		int for_removal_pos = Instance.current_state.IndexOf(state_to_remove);
		// Only the first occurrence is removed. A state that is not in the list is just disabled.
		if (for_removal_pos != -1)
		Instance.current_state.RemoveAt (for_removal_pos); 
	
		if (DEBUG) {
			Debug.Log (output);
		}

		//	Turn the buttons on for the next state layer
		Menu_State new_state = Instance.current_state[Instance.current_state.Count-1];

		new_state.ToggleButtons (true, true); // set all buttons on the state to enabled = true
		new_state.ToggleButtons (new_state.inactive_button_list.ToArray(), true, false); //set all buttons that need be unactive to show = false
	}

	public static Menu_State GetCurrentState(int state_layer = -1) {
	
		// -1 means the top layer. An empty current_state throws.
		if (state_layer == -1) {
			state_layer = Instance.current_state.Count - 1;
		}

		return Instance.current_state [state_layer];
	}

	//	Pushes 1 menu level onto the previous state, used with Back buttons.
	public static void SavePreviousState() {

		 if (DEBUG == true) {
			print ("Saving: " + GetCurrentState ());
		}
		// Pushes without checking for duplicates, so each save should pair with one Back.
		Instance.previous_states.Push (GetCurrentState ());
		 
	}

	//	Pulls 1 menu level off the previous state stack, and goes back to that menu. Used with Back buttons.
	public static void LoadPreviousState() {
		 
		if (Instance.previous_states.Count > 0 ) {
			if (DEBUG == true) {
				print ("Loading: " + Instance.previous_states.Peek ());
			}
		  	// SetState replaces the top layer with the popped state; it does not remove a layer
		  	// from current_state.
		  	SetState (Instance.previous_states.Pop ());
		} else { // Load default state if the stack is empty.. 
			// With nothing saved, Back falls back to start_state.
			SetState (Instance.start_state);
		}
	}

	public static void ClearPreviousStates() {
		if (Instance.previous_states.Count > 0) {
			print ("Clearing Previous States.");
			Instance.previous_states.Clear ();
		}
	}

	//	Callback for when a button is pressed. (Event Subscribed to Button_Menu) 
	public static void OnButtonPressed(GameObject button_obj, RaycastHit hit) {
       
		string output = string.Format ("{0}.{1}(", instance.GetType().Name, MethodBase.GetCurrentMethod().Name);
        output += Instance.current_state [Instance.current_state.Count - 1].GetType().Name + " -> " + 
            button_obj.name + ")";

        if (DEBUG) { 
			Debug.Log (output);
		}

		// Only the top layer gets the press; covered layers never see it.
		Instance.current_state[Instance.current_state.Count-1].ProcessButton(button_obj, hit);
	}

}
