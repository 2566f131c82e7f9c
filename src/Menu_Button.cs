/**
 * This class allows a button to be color tinted if it needs to be.
 */

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Menu_Button : MonoBehaviour{

	/// <summary>
	/// has_initial makes InitButton capture the baseline only once, on the first of OnEnable or
	/// Start. Later re-enables then keep the original pose and colour and do not record a moved or
	/// tinted one.
	/// </summary>
	bool has_initial;

	/// <summary>
	/// Baseline world position, rotation and local scale. RevertPosition, RevertScale and
	/// iTween_Off return to these, and iTween_PulseScale resets to initial_scale before it pulses.
	/// </summary>
	Vector3 initial_position;
	Quaternion initial_rotation;
	Vector3 initial_scale;

	GameObject initial_parent;

	/// <summary>
	/// Holds the material colour at init, for RevertColor to tween back to. It keeps its default
	/// value if the object has no Renderer.
	/// </summary>
	Color initial_color;

	/// <summary>
	/// Target object whose position, scale and renderer colour the activate and on tweens move
	/// toward. iTween_Activated and iTween_On return at once when it is null.
	/// </summary>
	public GameObject button_clicked;

	[HideInInspector] public bool		table_foldout = false;
	/// <summary>
	/// InitButton, FinishAnimation_In and FinishAnimation_Active set this true, and
	/// FinishAnimation_Out sets it false. OnMouseDown does nothing while it is false.
	/// </summary>
	public bool       	can_be_pressed = false;  // if the button can be pressed or not.
	[HideInInspector] public bool		foldout = false;

	/// <summary>
	/// Seconds for each leg of the activate tweens and for each revert tween.
	/// </summary>
	public float		activate_duration = 0.25f;

	/// <summary>
	/// The dictionary is rebuilt in Start from the parallel table_key and table_value lists, where
	/// key i pairs with value i.
	/// </summary>
	[HideInInspector] public Dictionary<string, string> table = new Dictionary<string, string>();
	[HideInInspector] public List<string> table_key = new List<string>();
	[HideInInspector] public List<string> table_value = new List<string>();
	
	//	Animation Variables
	public  string			animation_in        = string.Empty;
	[HideInInspector] public string			animation_on        = string.Empty;
	[HideInInspector] public string			animation_out       = string.Empty;
	[HideInInspector] public string			animation_off       = string.Empty;
	[HideInInspector] public string			animation_active    = string.Empty;
	[HideInInspector] public string			animation_idle      = string.Empty;
	[HideInInspector] public string			animation_hoverin   = string.Empty;
	[HideInInspector] public string			animation_hover     = string.Empty;
	[HideInInspector] public string			animation_hoverout  = string.Empty;

	//	Initialization

	[ContextMenu("Help")]
	void Context_Help() {
		Application.OpenURL("http://solrivel.wiki/index.php/"+GetType().BaseType);
	}

	public virtual void Start () {

		string output = name + ".Start():\n";

		// OnEnable runs before Start, so InitButton has usually run already, and has_initial makes
		// this call return at once.
		InitButton();
		// Save Data
		for (int i = 0; i < table_key.Count; i++) {
			// A repeated key keeps its last value. For example, keys [a, a] with values [1, 2]
			// give a = 2.
			if (table.ContainsKey (table_key [i])) {
				table [table_key [i]] = table_value [i];
			} else {
				table.Add (table_key [i], table_value [i]);
			}
		}

		// reset data
		table_key.Clear ();
		// Both lists are refilled from the dictionary, so duplicate keys collapse and the lists
		// stay aligned pair by pair.
		table_value.Clear ();

		foreach (KeyValuePair<string, string> temp in table) {
			table_key.Add (temp.Key);
			table_value.Add (temp.Value);
		}
	}

	public virtual void OnEnable() {
		InitButton ();
	}



	
	void InitButton() {
		if (has_initial) {
			return;
		}

		initial_position = transform.position;
		initial_scale = transform.localScale;
		initial_rotation = transform.rotation;

		if (transform.parent != null) {
			initial_parent = transform.parent.gameObject;
		}

		if (GetComponent<Renderer> () != null) {
			initial_color = GetComponent<Renderer> ().material.color;
		}

		// The button becomes pressable only once its baseline has been captured.
		can_be_pressed = true;
		has_initial = true;
	}

	public virtual void Update () {
	
	}

	public virtual void OnMouseDown() {

		if (can_be_pressed == false) {
			return;
		}
			
		if (animation_active != string.Empty && animation_active != "<none>") {
			Button_Active ();
		}

	}

	public virtual void OnMouseEnter() {
		if (animation_hoverin != string.Empty) {
			Button_HoverIn ();
		}
	}

	public virtual void OnMouseOver() {
		if (animation_hover != string.Empty) {
			Button_Hover ();
		}
	}
	 
	public virtual void OnMouseExit() {
		if (animation_hoverout != string.Empty) {
			Button_HoverOut ();
		}
	}

	public virtual void SetCanBePressed(bool new_state) {
		can_be_pressed = new_state;
	}

	public virtual bool GetCanBePressed() {
		return can_be_pressed;
	}

	/// <summary>
	/// Both names are lowercased, so clip_to_find matches in any case.
	/// With is_suffix, the first clip ending in it wins. Returns empty when nothing matches or
	/// there is no Animation component.
	/// </summary>
	public virtual string GetClipName(string clip_to_find, bool is_suffix = false) {

		string output = string.Empty;

		if (GetComponent<Animation> () == null) { // bail out - no animation
			return output;
		}

		foreach (AnimationState state in GetComponent<Animation>()) {
			if (is_suffix == true && state.name.ToLower ().EndsWith (clip_to_find.ToLower ())) {
				output = state.name;
				break; 
			} else if (state.name.ToLower () == clip_to_find.ToLower ()) {
				output = state.name;
				break;
			}
		}
		return output;
	}

	public virtual void DeactivateButton () {
		this.gameObject.SetActive (false);
	}

	void AdjustCollision() {

	}
 
	/// <summary>
	/// Every Button_* method uses its own animation field unless override_animation is non-empty,
	/// then passes the result to Button_Play.
	/// </summary>
	public void Button_Off(float speed = 1.0f, string override_animation = "") {
		string animation = animation_off;

		if (override_animation != string.Empty) {
			animation = override_animation;
		}

		Button_Play (animation, speed);
    }

	public void Button_In(float speed = 1.0f, string override_animation = "") {
		string animation = animation_in;

		if (override_animation != string.Empty) {
			animation = override_animation;
		} 

		if (animation == "<none>") {
			SetCanBePressed (true);
		} else {
			Button_Play (animation, speed);
		}
	}

	public void Button_On(float speed = 1.0f, string override_animation = "") {
		string animation = animation_on;

		if (override_animation != string.Empty) {
			animation = override_animation;
		}

		Button_Play (animation, speed);
    }

	public void Button_Out(float speed = 1.0f, string override_animation = "") {
		string animation = animation_out;

		if (override_animation != string.Empty) {
			animation = override_animation;
		}

		if (animation == "<none>") {
			gameObject.SetActive (false); //  don't play animation (THIS ALSO DISABLES THE SCRIPT!)
		} else {
			Button_Play (animation, speed);
		}
    }		

	public void Button_Active(float speed = 1.0f, string override_animation = "") {
		string animation = animation_active;

		if (override_animation != string.Empty) {
			animation = override_animation;
		}

		Button_Play (animation, speed);

    }

	public void Button_Idle(float speed = 1.0f, string override_animation = "") {
		string animation = animation_idle;

		if (override_animation != string.Empty) {
			animation = override_animation;
		}

		Button_Play (animation, speed);
    }

    public void Button_Hover(float speed = 1.0f, string override_animation = "") {
		string animation = animation_hover;

		if (override_animation != string.Empty) {
			animation = override_animation;
		}

		Button_Play (animation, speed);
    }

    public void Button_HoverIn(float speed = 1.0f, string override_animation = "") {
		string animation = animation_hoverin;

		if (override_animation != string.Empty) {
			animation = override_animation;
		}

		Button_Play (animation, speed);
    }

    public void Button_HoverOut(float speed = 1.0f, string override_animation = "") {
		string animation = animation_hoverout;

		if (override_animation != string.Empty) {
			animation = override_animation;
		}

		Button_Play (animation, speed);
    }

    private void Button_Play(string clipname, float speed = 1.0f) {

		if (clipname == null || clipname == string.Empty || clipname == "<none>" ) {
			if (MenuSystem.DEBUG) {
				Debug.Log ("Clip: " + clipname + "!", gameObject);
			}
			return;
		} 

		//	Animation Check
		if (GetComponent<Animation>()==null && clipname.EndsWith("()") == false) {
			// Without an Animation component, only "()" callbacks can go on past this point.
			return;
		}

		// Callback function call
		if (clipname.EndsWith("()") == true) {
			// The name loses its "()" before sending. For example, "iTween_FadeInHalf()" sends
			// iTween_FadeInHalf to this GameObject's components, with no argument.
			SendMessage (clipname.Substring (0, clipname.Length - 2));
			return;
		}
    
        // The first lookup is an exact, case-insensitive match. If that fails, the second lookup
        // matches a suffix, so "in" finds a clip named "Button_In". GetClipName returns the clip's
        // real name, which is what the indexer needs.
        string animation_clip_name = GetClipName(clipname);
		if (animation_clip_name == string.Empty)
			animation_clip_name = GetClipName (clipname, true); //  if we didn't find anything, try looking for anything ending with the same clipname

		AnimationState anim = GetComponent<Animation>()[animation_clip_name];
        // Playback happens only when the indexer returns a state. That state's speed is set before
        // Play.
        if (anim != null)
        {
            anim.speed = speed;
            GetComponent<Animation>().Play(animation_clip_name);
        }
    }

	//	Animation Callbacks are specific to each state fyi
	public virtual void FinishAnimation_In() {
		// The in path chains into the on animation when one is set, then makes the button
		// pressable.
		if (animation_on != string.Empty && animation_on != "<none>") {
			Button_On ();
		}
		SetCanBePressed (true);
	}

	public virtual void FinishAnimation_Out() {
		if (animation_off != string.Empty && animation_off != "<none>") {
			Button_Off ();
		}
		// The out path ends with the button unpressable and its GameObject inactive.
		SetCanBePressed (false);
		gameObject.SetActive (false);
	}

	public virtual void FinishAnimation_Active() {
		SetCanBePressed (true);
	}

	//	iTween
	public virtual void iTween_FadeIn() {
		// These parameterless wrappers can be named in an animation field, for example
		// "iTween_FadeIn()". Button_Play's SendMessage passes no argument, so it can only call
		// them.
		iTween_FadeIn (1.0f, 1.0f);
	}

	public virtual void iTween_FadeInHalf() {
		iTween_FadeIn (0.5f, 1.0f);
	}

	public virtual void iTween_FadeIn(float alpha = 1.0f, float fade_duration = 1.0f) {
		iTween.FadeTo (gameObject, alpha, fade_duration);
	}

	//ITWEEN FADEIN/OUT LOOP
	public virtual void iTween_PulseOpacity(float minAlpha = 0f,float maxAlpha = 1f,float time = 1f)
	{
		Color c = gameObject.GetComponent<Renderer>().material.color;
		c.a = minAlpha;
		// Starts from the current colour at minAlpha, then ping-pongs alpha toward maxAlpha,
		// with time seconds per leg.
		gameObject.GetComponent<Renderer>().material.color = c;
		iTween.FadeTo(gameObject,iTween.Hash("time",time,"alpha",maxAlpha,"looptype","pingPong"));
	}

	// ITWEEN SCALE PULSE
	public virtual void iTween_PulseScale()
	{
		// Scale is reset to initial_scale first so that repeated calls don't compound. A (1, 1, 1)
		// button always pulses between 1 and 1.1, not from an already enlarged size.
		float pulseScale = 1.1f;
		float pulseTime = 1f;
		gameObject.transform.localScale = initial_scale;
		Vector3 pulseScaleV = gameObject.transform.localScale * pulseScale;
		iTween.ScaleTo(gameObject,iTween.Hash("time",pulseTime,"scale",pulseScaleV,"looptype","pingPong","easetype","easeoutquad"));
	}

	// ITWEEN FADE OUT
	public virtual void iTween_FadeOut() {
		iTween_FadeOut (0.0f, 1.0f);
	}

	public virtual void iTween_FadeOut(float alpha = 0.0f, float fade_duration = 1.0f) {
		iTween.FadeTo (gameObject, alpha, fade_duration);
	}

	public virtual void iTween_FadeOut_Deactivate () {
		iTween_FadeOut_Deactivate (1.0f);
	}

	public virtual void iTween_FadeOut_Deactivate (float duration = 1f) {
		// Fades alpha to 0 over duration. iTween then calls DeactivateButton on this object, which
		// deactivates it.
		iTween.FadeTo (gameObject, iTween.Hash("alpha",0.0f, "time",duration,"oncompletetarget",gameObject,"oncomplete","DeactivateButton"));
	}

	public virtual void iTween_FadeTo(float target_alpha, float fade_duration = 1.0f) {
		iTween.FadeTo (gameObject, target_alpha, fade_duration);
	}

	//ITWEEN ACTIVE
	public void iTween_Activated()
	{
		if (button_clicked == null) {
			return;
		}

		// Any running tweens on this object are stopped so that a pulse or revert doesn't compete
		// with the new move.
		iTween.Stop (gameObject);
		// Each tween's oncomplete calls the matching Revert method. The button tweens toward
		// button_clicked over activate_duration, then back over another activate_duration: with
		// 0.25, the round trip takes 0.5 s.
		iTween.MoveTo(gameObject,iTween.Hash("position",button_clicked.transform.position,"time",activate_duration,"oncomplete", "RevertPosition"));
		iTween.ScaleTo (gameObject, iTween.Hash ("scale", button_clicked.transform.localScale, "time", activate_duration, "oncomplete", "RevertScale"));

		if (GetComponent<Renderer>() != null) {
			iTween.ColorTo (gameObject, iTween.Hash ("color", button_clicked.GetComponent<Renderer>().material.color, "time", activate_duration, "oncomplete", "RevertColor"));
		}
 
		// This runs right away and not when the tweens finish, so the button is pressable again
		// during the motion.
		FinishAnimation_Active();
	}

	public void iTween_FadeInOut() {

		if (GetComponent<Renderer>() != null) {
			// Only the colour tween runs here, with the same RevertColor callback.
			iTween.ColorTo (gameObject, iTween.Hash ("color", button_clicked.GetComponent<Renderer>().material.color, "time", activate_duration, "oncomplete", "RevertColor"));
		}

		FinishAnimation_Active();
	}

	//ITWEEN ENABLE / DISABLE
    public void EnableImmediately()
    {
        this.gameObject.SetActive(true);
    }

    public void DisableImmediately()
    {
        this.gameObject.SetActive(false);
    }

    public void DisableAfterOneSecond()
    {
        // The coroutine runs on this MonoBehaviour, so deactivating the object before the delay
        // ends stops it.
        StartCoroutine(DisableAfterTime(1.0f));

    }
    public void DisableAfterHalfSecond()
    {
        StartCoroutine(DisableAfterTime(0.5f));
    }
	IEnumerator DisableAfterTime(float time){
		yield return new WaitForSeconds(time);
		this.gameObject.SetActive(false);

	}
	
	//ITWEEN VOIDS // for reverting back to original state.
	public void RevertPosition()
	{
		// This is a world-space move, matching initial_position, which came from
		// transform.position.
		iTween.MoveTo(gameObject,initial_position,activate_duration);
	}

	public void RevertScale()
	{
		iTween.ScaleTo(gameObject,initial_scale,activate_duration);
	}

	public void RevertColor()
	{
		if (GetComponent<Renderer>() != null) {
			iTween.ColorTo (gameObject, initial_color, activate_duration);
		}
	}

	public void RevertTransforms() {
		RevertPosition ();
		RevertScale ();
	}
	
	
	public void iTween_On()
	{

		if (button_clicked == null) {
			return;
		}



		// Unlike iTween_Activated, this uses a fixed 0.25 s and has no revert callback. iTween_Off
		// brings the button back.
		iTween.MoveTo(gameObject,iTween.Hash("position",button_clicked.transform.position,"time",0.25f));
		iTween.ScaleTo(gameObject,iTween.Hash ("scale",button_clicked.transform.localScale,"time",0.25f));
	}
	
	public void iTween_Off()
	{
		// Each axis is compared exactly, and only a position or scale that differs is reverted.
		if (transform.position.x != initial_position.x || transform.position.y != initial_position.y || transform.position.z != initial_position.z) {
			RevertPosition ();
		}

		if (transform.localScale.x != initial_scale.x || transform.localScale.y != initial_scale.y || transform.localScale.z != initial_scale.z) {
			RevertScale ();
		}
	}


}
