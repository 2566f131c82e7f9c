/*
 * Groups five transition components under one name so a caller can capture, apply or play them
 * together. Reset binds them to an object. UpdateComponent either records the object's current
 * values or writes stored values back. Run plays every component unless eventTrigger is off.
 */
using UnityEngine;

[System.Serializable]
public class Transition_State
{
	GameObject 				obj;
	
	[HideInInspector]
	public bool 			foldout;
	[HideInInspector]
	public bool 			animation_foldout;
	
	public Transition_Component pos			= new Transition_Component(TransitionType.position);
	public Transition_Component rot			= new Transition_Component(TransitionType.rotation);
	public Transition_Component scale 		= new Transition_Component(TransitionType.scale);
	public Transition_Component color 		= new Transition_Component(TransitionType.color);
	public Transition_Component anim		= new Transition_Component(TransitionType.animation);
	
	public bool				eventTrigger	= true;
	
	public string 			name 			= "Transition";
	public Transition_State(string _name)
	{
		name				= _name;
	}
	
	/// <summary>
	/// Sets obj on the state and on all five components; unbound components only warn when used.
	/// </summary>
	public void Reset(GameObject _obj)
	{
		obj 		= _obj;
		
		pos.obj  	= _obj;
		rot.obj  	= _obj;
		scale.obj	= _obj;
		color.obj 	= _obj;
		anim.obj 	= _obj;
	}
	
	/// <summary>
	/// "Set" records the current transform and colour, "Get" applies the stored values, and single
	/// names record one component; other strings are ignored and animation is never included.
	/// </summary>
	public void UpdateComponent(string componentName)
	{
		if(componentName == "Set")
		{
			pos.SetTransition();
			rot.SetTransition();
			scale.SetTransition();
			color.SetTransition();
		} else if (componentName == "Get")
		{
			pos.GetTransition();
			rot.GetTransition();
			scale.GetTransition();
			color.GetTransition();
		} else if (componentName == "Pos")
		{
			pos.SetTransition();
		} else if (componentName == "Rot")
		{
			rot.SetTransition();
		} else if (componentName == "Scale")
		{
			scale.SetTransition();
		} else if (componentName == "Color")
		{
			color.SetTransition();
		}
	}
	
	public void Run()
	{
		// False here skips all five components, even enabled ones.
		if(eventTrigger == false) { return; }
		
		pos.RunTranstion();
		rot.RunTranstion();
		scale.RunTranstion();
		color.RunTranstion();
		anim.RunTranstion();
	}
	
	/// <summary>
	/// eventTrigger becomes true if any component is enabled, false only when all five are off.
	/// </summary>
	public void CheckTransition()
	{
		if(pos.enabled == true) {
			eventTrigger = true;
		} else if(rot.enabled == true) {
			eventTrigger = true;
		} else if(scale.enabled == true) {
			eventTrigger = true;
		} else if(color.enabled == true) {
			eventTrigger = true;
		} else if(anim.enabled == true) {
			eventTrigger = true;
		} else {
			eventTrigger = false;
		}
	}
}
