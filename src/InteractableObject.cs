/*
 * Opens and closes an animated object when one of its children is double-clicked, and shows a
 * delayed hint after a single click. Start caches the Animation and collects the children, and
 * both static click events are filtered against that list. The open flag is shared: double clicks
 * flip it to choose a clip, and the tooltip reads it to word its message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SOLRIVEL;
using UnityEngine.UI;

[RequireComponent(typeof(Animation))]
public class InteractableObject : MonoBehaviour {

	public AnimationClip openAnim;
	public AnimationClip closeAnim;

	/// <summary>
	/// When set, closing plays openAnim backwards and closeAnim is not used.
	/// </summary>
	public bool closeAnimIsOpenReversed;
	private bool open = false;
	Animation anim;

	public Text m_infoMessage;

	public TogglePanel m_panel;

	public List<GameObject> children = new List<GameObject>();

	public string m_objectName = "Interactible Object";

	void Start () {

		anim = GetComponent<Animation>();
		// The list is built once here, so children added later will not match clicks.
		children = GameObject_Extensions.GetAllChildrenAsList (gameObject);

		InputHandler4.doubleClickEvent -= DoubleClickEvent; 
		InputHandler4.doubleClickEvent += DoubleClickEvent; 
		InputHandler4.singleClickEvent -= SingleClickEvent; 
		InputHandler4.singleClickEvent += SingleClickEvent; 
	}

	void OnDestroy()
	{
		InputHandler4.doubleClickEvent -= DoubleClickEvent;
		InputHandler4.singleClickEvent -= SingleClickEvent;
	}
	
	void DoubleClickEvent(GameObject clickedObj, RaycastHit hit)
	{
		// Any double click, even on an unrelated object, cancels a pending tooltip.
		StopAllCoroutines ();

		if (children.Contains(clickedObj)) {
			open = !open;

			if(open)
			{
				PlayForwards(openAnim);
				InputHandler4.TimedDisableClicks(openAnim.length);
				Debug.Log("Disabling clicks for: " + openAnim.length + " seconds."); 
			}else{
				if(closeAnimIsOpenReversed){
					PlayBackwards(openAnim);
				}else{
					PlayForwards(closeAnim);
				}
				// Clicks are blocked for the length of the clip that plays.
				InputHandler4.TimedDisableClicks(closeAnimIsOpenReversed ? openAnim.length : closeAnim.length);
			}
		}
	}

	void PlayForwards (AnimationClip clip)
	{
		anim [clip.name].speed = 1;
		anim.Play (clip.name);
	}
	void PlayBackwards (AnimationClip clip)
	{
		anim [clip.name].speed = -1;
		// Starting at the clip's end with speed -1 runs it in reverse back to its first frame.
		anim [clip.name].time = anim [clip.name].length;
		anim.Play (clip.name);
	}

	void SingleClickEvent(GameObject clickedObj, RaycastHit hit)
	{
		// Each new click cancels the previous delay, so only the latest click can show a hint.
		StopAllCoroutines ();

		if (children.Contains(clickedObj)) {
			Debug.Log ("SingleClickEvent( " + clickedObj.name + " )"); 

			// The hint appears two seconds later unless another click cancels it first.
			StartCoroutine ( DelayTooltip (2f) );
		}
	}

	IEnumerator DelayTooltip(float wait_delay = 1f)
	{

		yield return new WaitForSeconds (wait_delay);

		// The flag is read when the delay ends, so the message reflects any toggle made meanwhile.
		string tooltip_message = string.Format("Double tap to {0} the {1}.", open ? "Close" : "Open", m_objectName);

		Debug.Log (tooltip_message, gameObject);

		if (m_infoMessage != null) {
			m_infoMessage.text = tooltip_message;

		}

		if (m_panel != null) {
			m_panel.SetPanelClose ();
			m_panel.SetToggle ();
		}

	}

}
