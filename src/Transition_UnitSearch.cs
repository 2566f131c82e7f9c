/*
 * Switches between sideMenu_selectABlock and the side menu in a fixed half-second sequence. The in
 * path shows sideMenu_selectABlock and makes this object fully transparent. After 0.5 s it plays
 * SideMenu_In, hides sideMenu_selectABlock and makes this object opaque again. The out path
 * mirrors this with SideMenu_Out.
 */
using UnityEngine;
using System.Collections;

 	public class Transition_UnitSearch : MonoBehaviour {

	public GameObject sideMenu;
	public GameObject sideMenu_selectABlock;

	public void DelayedInAnimation()
	{
		StartCoroutine (_DelayedInAnimation ());
	}
		
	public void DelayedOutAnimation()
	{
		StartCoroutine (_DelayedOutAnimation ());
	}
	
	IEnumerator _DelayedInAnimation() {
		
		sideMenu_selectABlock.SetActive (true);
		SetTransparency (this.gameObject, 0f);
		
		yield return new WaitForSeconds (0.5f);
		
		// Any clip running on sideMenu is stopped before the new one plays.
		sideMenu.GetComponent<Animation>().Stop();
		sideMenu.GetComponent<Animation>().Play ("SideMenu_In");
		sideMenu_selectABlock.SetActive (false);
		SetTransparency (this.gameObject, 1f);
		
	}
	
	IEnumerator _DelayedOutAnimation() {
		
		sideMenu_selectABlock.SetActive (false);
		SetTransparency (this.gameObject, 1f);
		
		yield return new WaitForSeconds (0.5f);
		
		sideMenu.GetComponent<Animation>().Stop();
		sideMenu.GetComponent<Animation> ().Play ("SideMenu_Out");
		sideMenu_selectABlock.SetActive (true);
		SetTransparency (this.gameObject, 0f);
	}
	
	void SetTransparency(GameObject obj, float alpha) {
		
		Color tempColor = obj.GetComponent<Renderer> ().material.color;
		tempColor.a = alpha;
		obj.GetComponent<Renderer> ().material.color = tempColor;
		
	}
}
