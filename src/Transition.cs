/*
 * Runs one set of five transition components when the object is enabled and another set when it is
 * disabled. A flag can switch off either set. Reset must bind every component to this object
 * first, or each run only logs a warning. The components run in a fixed order: position, rotation,
 * scale, colour, animation.
 */
using UnityEngine;

public class Transition : MonoBehaviour
{
	[HideInInspector]
	public bool 				foldout;
	[HideInInspector]
	public bool 				posFoldout;
	
	public Transition_Component posOnEnable		= new Transition_Component(TransitionType.position);
	public Transition_Component rotOnEnable		= new Transition_Component(TransitionType.rotation);
	public Transition_Component scaleOnEnable 	= new Transition_Component(TransitionType.scale);
	public Transition_Component colorOnEnable 	= new Transition_Component(TransitionType.color);
	public Transition_Component animOnEnable 	= new Transition_Component(TransitionType.animation);
	
	public Transition_Component posOnDisable	= new Transition_Component(TransitionType.position);
	public Transition_Component rotOnDisable	= new Transition_Component(TransitionType.rotation);
	public Transition_Component scaleOnDisable 	= new Transition_Component(TransitionType.scale);
	public Transition_Component colorOnDisable	= new Transition_Component(TransitionType.color);
	public Transition_Component animOnDisable 	= new Transition_Component(TransitionType.animation);
	
	public bool					onEnableEventTrigger 	= true;
	public bool					onDisableEventTrigger 	= true;
	
	[HideInInspector]
	public string				animation_in		= string.Empty;
	[HideInInspector]
	public string 				animation_out		= string.Empty;
	
	
	/// <summary>
	/// Unity calls this when the component is added or reset in the editor; it assigns the obj each
	/// component needs.
	/// </summary>
	void Reset()
	{
		posOnEnable.obj 	= gameObject;
		rotOnEnable.obj 	= gameObject;
		scaleOnEnable.obj	= gameObject;
		colorOnEnable.obj 	= gameObject;
		animOnEnable.obj	= gameObject;
		
		posOnDisable.obj 	= gameObject;
		rotOnDisable.obj 	= gameObject;
		scaleOnDisable.obj	= gameObject;
		colorOnDisable.obj 	= gameObject;
		animOnDisable.obj	= gameObject;
		
	}
	
	void OnEnable()
	{
		// Clearing this flag skips the whole enable set, whatever each component's enabled value
		// is.
		if(onEnableEventTrigger == false) { return; }
		posOnEnable.RunTranstion();
		rotOnEnable.RunTranstion();
		scaleOnEnable.RunTranstion();
		colorOnEnable.RunTranstion();
		animOnEnable.RunTranstion();
	}
	void OnDisable()
	{
		if(onDisableEventTrigger == false) { return; }
		posOnDisable.RunTranstion();
		rotOnDisable.RunTranstion();
		scaleOnDisable.RunTranstion();
		colorOnDisable.RunTranstion();
		animOnDisable.RunTranstion();
	}
}
