/*
 * Extends the object pool into a model viewer: CustomStart pools copies of each prefab, Load shows
 * the model at index and puts its name in modelText, and the first load fills buttonParent with
 * one button per prefab. MoveIndex and button clicks unload the current model before loading the
 * next, so this loader shows one model at a time. Two loaders pair through loaderReference, and
 * ActivateLoader hides the other loader's model, rebuilds this loader's buttons and toggles
 * button1 and button2. Subclasses set lastLoadedObject before calling the base Load, which reads
 * its name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class BaseLoader : ObjectPool {
	public bool recentlyLoaded;
	public Vector3 startPosition = Vector3.zero;
	public int index;
	public  bool startActive = true;
	[HideInInspector]
	public bool firstLoad = true;
	public Transform buttonParent;
	public BaseLoader loaderReference;
	public Button button1;
	public  Button button2;
	public Button baseButton;
	public Text modelText;
	[HideInInspector]
	public GameObject lastLoadedObject;

	/// <summary>
	/// Sorting by name before Start builds the pool keeps pooledObjects, the generated button order
	/// and index in the same order.
	/// </summary>
	void Awake (){
		//Sorting Preparation time
		objectPrefabs = objectPrefabs.OrderBy(g => g.name).ToArray();
	}

	public virtual void Start () {
		if (!objectPrefabs.Any()) {
			button1.transform.parent.gameObject.SetActive(false);
		}
		// The pool must exist before Load, since subclass Load reads pooledObjects[index].
		CustomStart();
		if(startActive){
			Load();
		}else{
			firstLoad = false;
		}

		UpdateSlider();
	}
	
	public void GenerateButtons(){
		GameObject buttonParentObj = buttonParent.gameObject;
		buttonParentObj.transform.SetParent(buttonParent);
		buttonParentObj.transform.localScale = new Vector3(1f, 1f, 1f);

		for (int i = 0; i < objectPrefabs.Length; i++) {
			GameObject button = baseButton.gameObject;
			button = (GameObject)Instantiate(button);
			button.GetComponentInChildren<Text>().text = objectPrefabs[i].name;
			button.transform.SetParent(buttonParentObj.transform);
			button.GetComponent<ButtonLoader>().loader = this;
			button.transform.localScale = new Vector3(1f, 1f, 1f);
		}		
	}

	/// <summary>
	/// Maps a button index to a scroll position, where 1 is the top of the ScrollRect two levels
	/// above buttonParent: with 4 prefabs and index 1, (4 - 1) / 4 = 0.75.
	/// </summary>
	void UpdateSlider(float _buttonIndex){
		float _verticalScale = ((float)objectPrefabs.Length - _buttonIndex)/(float)objectPrefabs.Length;
		Canvas.ForceUpdateCanvases();
		buttonParent.parent.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = _verticalScale;
	}

	void UpdateSlider(){
		Canvas.ForceUpdateCanvases();
		buttonParent.parent.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
	}


	public virtual void Load () {
		modelText.text = lastLoadedObject.name;
		recentlyLoaded = true;
		if(firstLoad){
			GenerateButtons();
			firstLoad = false;
			if(!startActive){
				Unload();
			}
		}
	}

	/// <summary>
	/// Called by ButtonLoader with the clicked button's sibling position, which matches the prefab
	/// index because buttons are generated in prefab order.
	/// </summary>
	public void Load(int buttonIndex){
		UpdateSlider(buttonIndex);
		Unload();
		index = buttonIndex;
		Load();
	}
	
	public virtual void Unload () {
		if (lastLoadedObject != null) {
			lastLoadedObject.SetActive(false);
		} else {
		}
		recentlyLoaded = false;
	}

	/// <summary>
	/// This loader's buttons are destroyed, the paired loader is unloaded, and then the buttons are
	/// regenerated before this loader loads its model and scrolls to the top.
	/// </summary>
	public void ActivateLoader(){
		button1.interactable = false;
		button2.interactable = true;
		SwitchButtons(buttonParent, false);
		loaderReference.Unload();
		SwitchButtons(buttonParent, true);
		Load();
		UpdateSlider();
	}


	/// <summary>
	/// Steps index with wraparound over 0..GetPoolSize(): with 4 prefabs, -1 from 0 gives 3 and +1
	/// from 3 gives 0. Any other direction leaves index alone but still reloads.
	/// </summary>
	public void MoveIndex(int direction){
		Unload();
		switch (direction){
		case -1:
			if((index + direction) >= 0){
				index += direction;
			}else{
				index = GetPoolSize();
			}
			break;
		case 1:
			if((index + direction) <= GetPoolSize()){
				index += direction;
			}else{
				index = 0;
			}
			break;
		}
		Load();
	}

	/// <summary>
	/// _parent is not read; both branches act on buttonParent.
	/// </summary>
	public void SwitchButtons (Transform _parent, bool _state){
		if(_state == false){
			for(int i = 0; i < buttonParent.childCount; i++){
				GameObject go = buttonParent.GetChild(i).gameObject;
				Destroy(go);
			}
		}else if (_state == true){
			GenerateButtons();
		}
	}
}
