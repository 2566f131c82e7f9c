using UnityEngine;

/// <summary>
/// One tweenable property chosen by transType. useSecondaryFunction selects world instead of local
/// space for position and rotation, alpha-only for colour, and a message call instead of a clip for
/// animation.
/// </summary>
[System.Serializable]
public class Transition_Component
{
	public TransitionType 	transType;
	
	public GameObject 		obj;
	public bool 			enabled;
	public float 			delay;
	public float 			time 					= 0.5f;
	public iTween.EaseType	ease 					= iTween.EaseType.easeInOutQuad;
	
	public bool				useSecondaryFunction;
	
	public Vector3 			vector;
	public Color 			color 				= new Color(1, 1, 1, 1);
	public AnimationClip 	anim;
	public string 			animation_func 		= string.Empty;
	
	public int 				index;
	
	
	/// <summary>
	/// Initializes a new instance of the <see cref="Transition_Component"/> class.
	/// </summary>
	/// <param name='_type'>
	/// _type.
	/// </param>
	public Transition_Component(TransitionType _type)
	{
		transType = _type;
	}
	
	
	/// <summary>
	/// Sets this transition
	/// </summary>
	public void SetTransition()
	{
		if(obj == null)
		{
			Debug.LogWarning("The " + transType + " transition component doesn't have a gameObject assigned to it! \n make sure you assign it within the Reset() function of your script");
			return;
		}
		
		if(enabled == false) { enabled = true; }
		
		if(transType == TransitionType.position)
		{
			SetPosition();
		} else if(transType == TransitionType.rotation)
		{
			SetRotation();
		} else if(transType == TransitionType.scale)
		{
			SetScale();
		} else if(transType == TransitionType.color)
		{
			SetColor();
		} else
		{
			// Animation has no capture step.
			Debug.LogWarning("The " + transType + " transition component on \"" + obj.name + "\" does not have a \"Set\" function");
		}
	}
	
	/// <summary>
	/// Sets the position.
	/// </summary>
	void SetPosition()
	{
		if(useSecondaryFunction == true) {
			vector = obj.gameObject.transform.position;
		} else {
			vector = obj.gameObject.transform.localPosition;
		}
	}
	/// <summary>
	/// Sets the rotation.
	/// </summary>
	void SetRotation()
	{
		if(useSecondaryFunction == true) {
			vector = obj.gameObject.transform.rotation.eulerAngles;
		} else {
			vector = obj.gameObject.transform.localRotation.eulerAngles;
		}
	}
	/// <summary>
	/// Sets the scale.
	/// </summary>
	void SetScale()
	{
		if(useSecondaryFunction == true) {
			// lossyScale is the world scale.
			vector = obj.gameObject.transform.lossyScale;
		} else {
			vector = obj.gameObject.transform.localScale;
		}
		
	}
	/// <summary>
	/// Sets the color.
	/// </summary>
	void SetColor()
	{
		color = obj.gameObject.GetComponent<Renderer>().sharedMaterial.color;
	}
	
	
	/// <summary>
	/// Gets the transition.
	/// </summary>
	public void GetTransition()
	{
		if(obj == null)
		{
			Debug.LogWarning("The " + transType + " transition component doesn't have a gameObject assigned to it! \n make sure you assign it within the Reset() function of your script");
			return;
		}
		
		if(enabled == true)
		{
			if(transType == TransitionType.position)
			{
				GetPosition();
			} else if(transType == TransitionType.rotation)
			{
				GetRotation();
			} else if(transType == TransitionType.scale)
			{
				GetScale();
			} else if(transType == TransitionType.color)
			{
				GetColor();
			} else
			{
				Debug.LogWarning("The " + transType + " transition component on \"" + obj.name + "\" does not have a \"Get\" function");
			}
		}
	}
	
	void GetPosition()
	{
		if(useSecondaryFunction == true) {
			obj.gameObject.transform.position = vector;
		} else {
			obj.gameObject.transform.localPosition = vector;
		}
	}
	/// <summary>
	/// Sets the rotation.
	/// </summary>
	void GetRotation()
	{
		Quaternion uiRotation = Quaternion.Euler(vector);
		if(useSecondaryFunction == true) {
			obj.gameObject.transform.rotation = uiRotation;
		} else {
			obj.gameObject.transform.localRotation = uiRotation;
		}
	}
	/// <summary>
	/// Sets the scale.
	/// </summary>
	void GetScale()
	{
		// Writes local scale in both modes.
		obj.gameObject.transform.localScale = vector;	
	}
	/// <summary>
	/// Sets the color.
	/// </summary>
	void GetColor()
	{
		obj.gameObject.GetComponent<Renderer>().sharedMaterial.color = color;
	}
	
	
	
	/// <summary>
	/// Runs the transtion.
	/// </summary>
	public void RunTranstion()
	{
		if(obj == null)
		{
			Debug.LogWarning("The " + transType + " transition component doesn't have a gameObject assigned to it! \n make sure you assign it within the Reset() function of your script");
			return;
		}
		
		if(enabled == true)
		{
			if(transType == TransitionType.position)
			{
				RunPosition();
			} else if(transType == TransitionType.rotation)
			{
				RunRotation();
			} else if(transType == TransitionType.scale)
			{
				RunScale();
			} else if(transType == TransitionType.color)
			{
				RunColor();
			} else if(transType == TransitionType.animation)
			{
				if(useSecondaryFunction == true) {
					RunAnimationFunc();
				} else {
					RunAnimation();
				}
			} else
			{
				Debug.LogWarning("The " + transType + " transition component on \"" + obj.name + "\" does not have a \"Run\" function");
			}
		}
	}
	/// <summary>
	/// Runs the position.
	/// </summary>
	void RunPosition()
	{
		// Stops an earlier tween of the same kind so two do not fight over the property.
		iTween.Stop(obj, "pos");
		// islocal is the inverse of useSecondaryFunction.
		iTween.MoveTo(obj, iTween.Hash("position", vector, "delay", delay, "time", time, "easeType", ease.ToString(), "islocal", !useSecondaryFunction));
	}
	/// <summary>
	/// Runs the rotation.
	/// </summary>
	void RunRotation()
	{
		iTween.Stop(obj, "rot");
		iTween.RotateTo(obj, iTween.Hash("rotation", vector, "delay", delay, "time", time, "easeType", ease.ToString(), "islocal", !useSecondaryFunction));
	}
	/// <summary>
	/// Runs the scale.
	/// </summary>
	void RunScale()
	{
		iTween.Stop(obj, "scale");
		iTween.ScaleTo(obj, iTween.Hash("scale", vector, "delay", delay, "time", time, "easeType", ease.ToString(), "islocal", !useSecondaryFunction));
	}
	/// <summary>
	/// Runs the color.
	/// </summary>
	void RunColor()
	{
		Color tempColor = color;
		
		// Alpha-only mode keeps the current RGB and tweens just the alpha.
		if(useSecondaryFunction == true)
		{
			tempColor			= obj.GetComponent<Renderer>().sharedMaterial.color;
			tempColor.a 		= color.a;
		}
		iTween.Stop(obj, "col");
		iTween.ColorTo(obj, iTween.Hash("color", tempColor, "delay", delay, "time", time, "easeType", ease.ToString()));
	}
	/// <summary>
	/// Runs the animation.
	/// </summary>
	void RunAnimation()
	{	
		if(anim == null) {
			Debug.LogWarning("The 'Animation transition' component on \"" + obj + "\" object needs an AnimationClip assigned to it!");
			return;
		}
		
		// This serves as a failsafe in the event I forget to attach an animation component
		if(!obj.GetComponent<Animation>()) {
			Debug.LogWarning("WARNING: the 'Animation transition' on \"" + obj.name + "\" needs an 'Animation' component added to it.");
			obj.AddComponent<Animation>();
		}
		
		// This serves as a failsafe in the event I forget to attach an animation component
		if(!obj.GetComponent<Animation>().GetClip(anim.name)) {
			Debug.LogWarning("WARNING: the 'Animation' component on \"" + obj.name + "\" needs to have the AnimationClip \"" + anim.name + "\" added to it's list.");
			obj.GetComponent<Animation>().AddClip(anim, anim.name);
		}
		
		// Finally play back the animation
		obj.GetComponent<Animation>().Play(anim.name);
	}
	/// <summary>
	/// Runs the animation function.
	/// </summary>
	void RunAnimationFunc()
	{
		if(animation_func == null || animation_func == string.Empty || animation_func == "<none>")
		{
			if(MenuSystem.DEBUG) { Debug.Log("Clip: " + animation_func + "!", obj); }
			return;
		}
		
		if(animation_func == null && !animation_func.EndsWith("()")) { return; }
		
		// "Name()" becomes SendMessage("Name"). SendMessage by default logs an error when no
		// receiver exists.
		if(animation_func.EndsWith("()"))
		{
			obj.SendMessage(animation_func.Substring(0, animation_func.Length - 2) );
		} else {
			// Anything else is looked up as an exact clip name, then as a suffix, and only logged.
			string tempClipName = GetClipName(animation_func);
			if(tempClipName == string.Empty) { tempClipName = GetClipName(animation_func, true); }
			
			Debug.Log(tempClipName);
		}
		
		
	}
	/// <summary>
	/// Gets the name of the clip.
	/// </summary>
	/// <returns>The clip name.</returns>
	/// <param name="clip_to_find">Clip to find.</param>
	/// <param name="is_suffix">If set to <c>true</c> is suffix.</param>
	public virtual string GetClipName( string clip_to_find, bool is_suffix = false )
	{	
		string name = string.Empty;
		if(obj.GetComponent<Animation>() == null) { return name; }
		foreach(AnimationState state in obj.GetComponent<Animation>())
		{
			if(is_suffix == true) {
				if(state.name.ToLower().EndsWith(clip_to_find.ToLower()) == true ) {
					name = state.name;
					break;
				}
			} else {
				if(state.name.ToLower() == clip_to_find.ToLower() ) {
					name = state.name;
					break;
				}
			}
		}
		return name;
	}
}
