/*
 * Each button loads the prefab at its own sibling index through the loader GenerateButtons
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLoader : MonoBehaviour {
	public BaseLoader loader;

	public void OnClick (){
		loader.Load(transform.GetSiblingIndex());
	}
}
