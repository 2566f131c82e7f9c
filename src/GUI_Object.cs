/*
 * Drives a clickable or draggable UI object through five Transition_State sets: in, out, active,
 * idle and hover. It ties them to Unity's enable and disable events. Enabling runs the in set and
 * turns the collider on. Disabling runs the out set, then a coroutine waits for the object's
 * iTween tweens to end before deactivating the targets and the object. A touch coroutine shares
 * isTouched and the last-position fields with the simulated-touch and bounds coroutines; it eases
 * localPosition toward a target clamped to a 2D box.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUI_Object : MonoBehaviour
{
	[HideInInspector]
	public bool 								table_foldout;
	[HideInInspector]
	public Dictionary<string, string> 			table = new Dictionary<string, string>();
	[HideInInspector]
	public List<string> 						table_key = new List<string>();
	[HideInInspector]
	public List<string>							table_value = new List<string>();
	/// <summary>
	/// Every entry needs a GUI_Object while ScrollTargetObjects runs, because each one is fetched
	/// with GetComponent each frame; the entries are also deactivated after the out transition when
	/// disableTargets is set.
	/// </summary>
	public GameObject[]							target_objects;
	public bool									disableTargets;
	[HideInInspector]
	public GameObject							touchPlane;
	public bool 								xAxis;
	public bool 								yAxis;
	public bool 								zAxis;
	/// <summary>
	/// Loop condition shared by UpdateTouchTransform and CheckTargetObjectBounds; EndTouch or
	/// UpdateSimulatedTouch clears it.
	/// </summary>
	bool 										isTouched;
	Vector3 									localPositionToGo;
	Vector3 									localScaleToGo;
	Quaternion 									localRotationToGo;
	/// <summary>
	/// Position the touch coroutine wrote on the previous frame; if the transform differs from it,
	/// other code has moved the object.
	/// </summary>
	Vector3 									lastLocalPosition;
	Vector3 									lastLocalScale;
	Quaternion 									lastLocalRotation;
	/// <summary>
	/// Lets OnDisable skip out transitions and coroutines while the application shuts down.
	/// </summary>
	bool 										isApplicationQuiting;

	public bool 								canInteract 	= true;
	public bool 								AutoDisable		= true;
	public bool									affectCollider	= true;

	public Transition_State	transition_in	 				= new Transition_State("In");
	public Transition_State transition_out					= new Transition_State("Out");
	public Transition_State transition_active				= new Transition_State("Active");
	public Transition_State transition_idle					= new Transition_State("Idle");
	public Transition_State transition_hover				= new Transition_State("Hover");

	/// <summary>
	/// Only x and y are checked against these bounds; z is never limited.
	/// </summary>
	public Vector2 											maxBoundaries 	= new Vector2 (1, 1);
	public Vector2 											minBoundaries 	= new Vector2 (-1, -1);
	/// <summary>
	/// Share of the remaining gap covered per second; at 10 and 60 fps each frame moves about 0.167
	/// of the distance.
	/// </summary>
	public float 											Speed 			= 10;

	[ContextMenu("Help")]
	void Context_Help() { Application.OpenURL("http://guiwiki.example/index.php/" + GetType().BaseType ); }
	
	/// <summary>
	/// Binds every component of the five states to this object; until it runs, each RunTranstion
	/// only logs a warning.
	/// </summary>
	public void Reset ()
	{
		transition_in.Reset (gameObject);
		transition_out.Reset (gameObject);
		transition_active.Reset (gameObject);
		transition_idle.Reset (gameObject);
		transition_hover.Reset (gameObject);
	}

	/// <summary>
	/// Starts the object at the out colour so the in transition animates away from it; the
	/// secondary mode copies only alpha onto the instance material, the other writes the full
	/// colour to the shared material.
	/// </summary>
	public virtual void Start ()
	{
		if(transition_out.color.enabled) {
			if(transition_out.color.useSecondaryFunction) {
				Color color = gameObject.GetComponent<Renderer>().material.color;
				color.a = transition_out.color.color.a;
				gameObject.GetComponent<Renderer>().material.color = color;
			} else {
				gameObject.GetComponent<Renderer>().sharedMaterial.color = transition_out.color.color;
			}
		}
	}

	void OnEnable ()
	{
		GUI_In ();
		if(affectCollider && GetComponent<Collider>() != null) {
			GetComponent<Collider>().enabled = true;
		}
		// Hover is re-armed only if one of its components is enabled, undoing the clear made in
		// OnDisable.
		transition_hover.CheckTransition ();
	}

	void OnDisable ()
	{
		if(isApplicationQuiting == true) { return; }
		GUI_Out ();
		if(affectCollider && GetComponent<Collider>() != null) {
			GetComponent<Collider>().enabled = false;
		}
		// Keeps GUI_HoverOut inert while the object is disabled.
		transition_hover.eventTrigger = false;
	}

	void OnApplicationQuit ()
	{
		isApplicationQuiting = true;
	}

	void setTouchDefaults()
	{
		localPositionToGo = lastLocalPosition = transform.localPosition;
		localRotationToGo = lastLocalRotation = transform.localRotation;
		localScaleToGo = lastLocalScale = transform.localScale;
	}
	
	public void BeginTouch()
	{
		// Cancels a pending simulated touch so it cannot clear isTouched in the middle of a real
		// touch.
		StopCoroutine("UpdateSimulatedTouch");
		// Must come before the coroutine starts so its first frame compares against the current
		// transform, not stale values.
		setTouchDefaults();
		isTouched = true;
		StartCoroutine("UpdateTouchTransform");
		
	}
	
	public void EndTouch()
	{
		isTouched = false;
	}
	
	IEnumerator UpdateTouchTransform()
	{
		while(isTouched)
		{
			// Lerp clamps this to 1, so at Speed 10 and a 0.2 s frame the object snaps straight to
			// its target.
			float fraction = Speed * Time.deltaTime;
			if (!WithinBounds(localPositionToGo))
			{
				localPositionToGo = BoundaryEdge (localPositionToGo);
			}

			// Adopts a position set by other code as the new target; it is clamped on the next
			// frame, not this one.
			if(gameObject.transform.localPosition != lastLocalPosition)
			{
				localPositionToGo = gameObject.transform.localPosition;
			}

			// Stores the written position too, so that next frame only outside moves show up as a
			// difference.
			gameObject.transform.localPosition = lastLocalPosition = Vector3.Lerp(gameObject.transform.localPosition, localPositionToGo, fraction);
			
			yield return null;
		}
	}

	public void SimulateTouch(Vector3 _position)
	{
		localPositionToGo 	= _position;
		isTouched 			= true;
		StartCoroutine("UpdateTouchTransform");
		StartCoroutine("UpdateSimulatedTouch");
	}

	IEnumerator UpdateSimulatedTouch()
	{
		// Unity's Vector3 comparison treats nearly equal vectors as equal, so the lerp's slow
		// approach still ends this loop.
		while(gameObject.transform.localPosition != localPositionToGo)
		{
			yield return null;
		}
		isTouched = false;
	}

	/// <summary>
	/// Must be called after isTouched is set, or the coroutine exits on its first check.
	/// </summary>
	public void ScrollTargetObjects()
	{
		StartCoroutine("CheckTargetObjectBounds");
	}

	IEnumerator CheckTargetObjectBounds()
	{
		while(isTouched)
		{
			foreach(GameObject _obj in target_objects)
			{
				_obj.GetComponent<GUI_Object>().EnableInBounds();
			}
			yield return null;
		}
	}

	public virtual void SetCanInteract( bool new_state ) { canInteract = new_state; }

	public virtual bool GetCanInteract() { return canInteract; }

	/// <summary>
	/// canInteract blocks in, out and hover transitions; active and idle run regardless.
	/// </summary>
	public virtual void GUI_In() {
		if( canInteract == false ) { return; }
		transition_in.Run ();
	}

	public virtual void GUI_Out() {
		if( canInteract == false ) { return; }
		transition_out.Run ();
		// The deactivation this starts waits for the out transition's tweens.
		SetTransitionActive ( false );
	}

	public virtual void GUI_Active() {
		transition_active.Run ();
	}

	public virtual void GUI_Idle() {
		transition_idle.Run ();
	}

	public virtual void GUI_HoverIn() {
		if( canInteract == false ) { return; }
		transition_hover.Run();
	}

	/// <summary>
	/// Hover-out replays the in state rather than a separate one.
	/// </summary>
	public virtual void GUI_HoverOut() {
		if( canInteract == false ) { return; }
		if(!transition_hover.eventTrigger) { return; }
		transition_in.Run ();
	}

	/// <summary>
	/// Names match the strings given to the state constructors; an unmatched name does nothing.
	/// </summary>
	public void UpdateTransition(string transitionName, string componentName)
	{
		if(transitionName == transition_in.name)
		{
			transition_in.UpdateComponent(componentName);
		} else if (transitionName == transition_out.name)
		{
			transition_out.UpdateComponent(componentName);
		} else if (transitionName == transition_active.name)
		{
			transition_active.UpdateComponent(componentName);
		} else if (transitionName == transition_idle.name)
		{
			transition_idle.UpdateComponent(componentName);
		} else if (transitionName == transition_hover.name)
		{
			transition_hover.UpdateComponent(componentName);
		}
	}

	public void EnableInBounds()
	{
		// if we are currently enabled
		if(enabled)
		{
			// but we find ourselves outside of the boundaries
			if(!WithinBounds())
			{
				//then disable this object until we are back within boundaries
				enabled = false;
			}
		} else
		{
			// if we are already disabled, but we are back within bounds
			if(!enabled && WithinBounds() )
			{
				// then enable this script once again
				enabled = true;
			}
		}
	}

	public bool WithinBounds()
	{
		// Uses world position, while the touch clamp works on localPosition.
		return WithinBounds (gameObject.transform.position);
	}

	public bool WithinBounds(Vector3 _position)
	{
		bool withinBounds = true;

		// Edges count as inside: x equal to maxBoundaries.x passes.
		if(_position.x < minBoundaries.x || _position.x > maxBoundaries.x ||
		   _position.y < minBoundaries.y || _position.y > maxBoundaries.y)
		{
			withinBounds = false;
		}
		return withinBounds;
	}

	/// <summary>
	/// Clamps x and y on their own axes; with bounds ±1, (2, -3, 5) becomes (1, -1, 5).
	/// </summary>
	public Vector3 BoundaryEdge(Vector3 _position)
	{
		Vector3 _edge = _position;
		
		if(_position.x < minBoundaries.x)
		{
			_edge = new Vector3(minBoundaries.x, _edge.y, _edge.z);
		} else if(_position.x > maxBoundaries.x)
		{
			_edge = new Vector3(maxBoundaries.x, _edge.y, _edge.z);
		}
		
		if(_position.y < minBoundaries.y)
		{
			_edge = new Vector3(_edge.x, minBoundaries.y, _edge.z);
		} else if(_position.y > maxBoundaries.y)
		{
			_edge = new Vector3(_edge.x, maxBoundaries.y, _edge.z);
		}
		
		return _edge;
	}

	public void SetTransitionActive ( bool _isEnabled )
	{
		if(_isEnabled)
		{
			gameObject.SetActive(true);
			StopCoroutine("DeactivateCoroutine");
			return;
		}
		// Only starts when the object is active, since Unity cannot run a coroutine on an inactive
		// object.
		if(gameObject.activeSelf) { StartCoroutine("DeactivateCoroutine"); }
	}

	IEnumerator DeactivateCoroutine()
	{
		// Checks each frame until no iTween runs on this object, so the out transition finishes
		// before hiding.
		while(iTween.Count(gameObject) > 0)
		{
			yield return null;
		}

		if(disableTargets)
		{
			foreach(GameObject target in target_objects)
			{
				target.SetActive(false);
			}
		}

		// With AutoDisable off the object stays active after the out transition.
		if(AutoDisable) { DeactivateGameObject(); }
	}

	void DeactivateGameObject()
	{
		gameObject.SetActive(false);
	}

	public virtual void iTween_FadeIn() {

		iTween.FadeTo( gameObject, 1f, 1f );
	}

	public virtual void iTween_FadeInHalf() {
		iTween.FadeTo( gameObject, 0.5f, 1f );
	}

	public virtual void iTween_FadeOut() {
		iTween.FadeTo( gameObject, 0.0f, 1f );
	}

	public virtual void iTween_FadeOut_Deactivate() {

		iTween_FadeOut_Deactivate(1.0f);
	}

	public virtual void iTween_FadeOut_Deactivate( float duration = 1.0f ) {
		// iTween invokes DeactivateGameObject by name on completion, so renaming that method stops
		// this call from deactivating the object.
		iTween.FadeTo( gameObject, iTween.Hash("alpha", 0.0f, "time", duration, "oncompletetarget", gameObject, "oncomplete", "DeactivateGameObject"));
	}

	public virtual void iTween_PulseOpacity() {
		Color			tempColor = this.gameObject.GetComponent<Renderer>().material.color;
		tempColor.a = 0;
		iTween.FadeTo(gameObject, iTween.Hash("time", 1f, "alpha", 0f, "looptype", "pingPong"));
	}

	public virtual void iTween_PulseScale() {
		
		float	percentScaleIncrease	= 1.1f;
		float	duration				= 1.0f;
		
		Vector3	tempTargetScale			= this.gameObject.transform.localScale * percentScaleIncrease;
		
		iTween.ScaleTo(gameObject, iTween.Hash("time", duration, "scale", tempTargetScale, "looptype", "pingPong", "easetype", "easeoutquad"));
	}

	public void ShaderMix_MapOne() {
		Utilities.SetShaderMix(gameObject, 0.0f, 1.0f);
	}

	public void ShaderMix_MapOne_Half() {
		Utilities.SetShaderMix(gameObject, 0.0f, 2.0f);
	}

	public void ShaderMix_MapOne_Fast() {
		Utilities.SetShaderMix(gameObject, 0.0f);
	}

	public void ShaderMix_MapTwo() {
		Utilities.SetShaderMix(gameObject, 1.0f, 1.0f);
	}

	public void ShaderMix_MapTwo_Half() {
		Utilities.SetShaderMix(gameObject, 1.0f, 2.0f);
	}

	public void ShaderMix_MapTwo_Fast() {
		Utilities.SetShaderMix(gameObject, 1.0f);
	}

	public void FlashOverlay() {
		// Sets the active colour on the instance material, then tweens toward the out colour if
		// that component is enabled.
		GetComponent<Renderer>().material.color = transition_active.color.color;
		transition_out.color.RunTranstion();
	}

	//
	// Shared useful functions
	//

	public void EnableImmediately()			{ gameObject.SetActive(true); }
	public void DisableImmediately()		{ gameObject.SetActive(false); }
	
	public void DisableAfterOneSecond()		{ StartCoroutine( DisableAfterTime( 1.0f ) ); }
	public void DisableAfterHalfSecond()	{ StartCoroutine( DisableAfterTime( 0.5f ) ); }
	
	/// <summary>
	/// WaitForSeconds counts scaled time; deactivating the object first stops this coroutine.
	/// </summary>
	IEnumerator DisableAfterTime( float time ) {
		
		yield return new WaitForSeconds( time );
		
		gameObject.SetActive( false );
	}
}
