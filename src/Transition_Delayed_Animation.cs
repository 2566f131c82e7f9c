/*
 * Plays the assigned in or out clip on this object's Animation once delayAmount seconds have
 * passed. A coroutine does the waiting, so the public methods return at once. Any clip that is
 * playing is stopped first. SetTransparency changes only the alpha of the renderer's material
 * colour.
 */
using UnityEngine;
using System.Collections;

 	public class Transition_Delayed_Animation : MonoBehaviour {

	public AnimationClip inAnimation;
	public AnimationClip outAnimation;
	public float delayAmount = 0.5f;

	public void DelayedInAnimation()
	{
		StartCoroutine (_DelayedInAnimation ());
	}
		
	public void DelayedOutAnimation()
	{
		StartCoroutine (_DelayedOutAnimation ());
	}
	
	IEnumerator _DelayedInAnimation() {

		yield return new WaitForSeconds (delayAmount);

		this.gameObject.GetComponent<Animation>().Stop();
		this.gameObject.GetComponent<Animation> ().Play (inAnimation.name);

	}

	IEnumerator _DelayedOutAnimation() {

		yield return new WaitForSeconds (delayAmount);

		this.gameObject.GetComponent<Animation>().Stop();
		this.gameObject.GetComponent<Animation> ().Play (outAnimation.name);
	}

	void SetTransparency(GameObject obj, float alpha) {

		Color tempColor = obj.GetComponent<Renderer> ().material.color;
		tempColor.a = alpha;
		obj.GetComponent<Renderer> ().material.color = tempColor;

	}
}
