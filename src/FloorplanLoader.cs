/*
 * Loads a floorplan model like ExteriorLoader and also shows it one floor at a time. Children
 * whose names contain L0/F0, L1/F1 or L2/F2 belong to the basement, level one and level two.
 * Changing level moves the whole model vertically by levelPositions. The up and down arrow objects
 * are hidden at the lowest and highest levels found among the children. Up and Down cycle models,
 * and Left and Right activate then unload.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class FloorplanLoader : BaseLoader {
	public GameObject upArrow;
	public GameObject downArrow;
	public GameObject arrowParent;

	enum Level{
		Basement = 0,
		One = 1,
		Two = 2
	}
	Level level;
	/// <summary>
	/// Indexed by Level's int value: level Two puts the model 3.5 units below startPosition and the
	/// basement 3.5 above.
	/// </summary>
	public float[] levelPositions = new float[]{3.5f, 0f, -3.5f};
	/// <summary>
	/// A large start value lets the first level found lower it.
	/// </summary>
	int minLevel = 999999999;
	int maxLevel;


	public override void Start () {
		if (!objectPrefabs.Any() || !startActive) {
			arrowParent.SetActive (false);
		}
		base.Start();
	}

	void UpdateMinLevel(int _level){
		if(_level < minLevel){
			minLevel = _level;
		}
	}
	void UpdateMaxLevel(int _level){
		if(_level > maxLevel){
			maxLevel = _level;
		}
	}
	

	/// <summary>
	/// Basement shows only L0/F0 children and hides the rest. Level one shows L1/F1 children,
	/// basement children and children with none of the markers, and hides level-two and F3
	/// children. Level two shows L2/F2 children and leaves every other child as the previous level
	/// set it.
	/// </summary>
	void UpdateLevels(){
		foreach(Transform child in lastLoadedObject.transform){
			switch(level){
				
			case Level.Basement:
				if(child.name.Contains("L0") || child.name.Contains("F0") ){
					child.gameObject.SetActive(true);
					lastLoadedObject.transform.position = startPosition + new Vector3(0, levelPositions[(int)Level.Basement], 0);
					UpdateMinLevel((int)level);
					UpdateMaxLevel((int)level);
				}else{
					child.gameObject.SetActive(false);
				}
				break;
			case Level.One:
				if(child.name.Contains("L1") || child.name.Contains("F1") ){
					child.gameObject.SetActive(true);
					lastLoadedObject.transform.position = startPosition + new Vector3(0, levelPositions[(int)Level.One], 0);
					UpdateMinLevel((int)level);
					UpdateMaxLevel((int)level);
				}else if(!child.name.Contains("L0") && !child.name.Contains("F0")){
					if( !child.name.Contains("L0") && !child.name.Contains("F1") &&
					   !child.name.Contains("L1") && !child.name.Contains("F2") &&
					   !child.name.Contains("L2") && !child.name.Contains("F3") ){
						child.gameObject.SetActive(true);
					}else{
						child.gameObject.SetActive(false);
					}
				}else{
					child.gameObject.SetActive(true);
				}
				break;
			case Level.Two:
				if(child.name.Contains("L2") || child.name.Contains("F2") ){
					child.gameObject.SetActive(true);
					lastLoadedObject.transform.position = startPosition + new Vector3(0, levelPositions[(int)Level.Two], 0);
					UpdateMinLevel((int)level);
					UpdateMaxLevel((int)level);
				}else{
				}
				break;
			}
		}
	}

	/// <summary>
	/// Scans the children for the lowest and highest level present and starts at level one. Without
	/// basement children, minLevel is 1 and the down arrow hides. With no marked children at all,
	/// min stays 999999999 and max 0, so both arrows hide.
	/// </summary>
	void ResetLevels(){
		minLevel = 999999999;
		maxLevel = 0;
		upArrow.gameObject.SetActive(true);
		downArrow.gameObject.SetActive(true);
		level = Level.One;
		foreach(Transform child in lastLoadedObject.transform){
			if(child.name.Contains("L0") || child.name.Contains("F0") ){
				UpdateMinLevel((int)Level.Basement);
				UpdateMaxLevel((int)Level.Basement);
			}
			if(child.name.Contains("L1") || child.name.Contains("F1") ){
				UpdateMinLevel((int)Level.One);
				UpdateMaxLevel((int)Level.One);
			}
			if(child.name.Contains("L2") || child.name.Contains("F2") ){
				UpdateMinLevel((int)Level.Two);
				UpdateMaxLevel((int)Level.Two);
			}
		}
		if((int)level <= minLevel){
			downArrow.SetActive(false);
		}
		if((int)level >= maxLevel){
			upArrow.SetActive(false);
		}

	}

	/// <summary>
	/// With maxLevel 2 and level 1, level becomes 2, which equals maxLevel, so the up arrow hides.
	/// </summary>
	public void MoveLevelUp(){
		if((int)level <= maxLevel){
			level += 1;
			Debug.Log (level + ":" + maxLevel);
			downArrow.SetActive(true);
		}
		if((int)level == maxLevel){
			upArrow.SetActive(false);
		}
		UpdateLevels();
	}
	public void MoveLevelDown(){
		if((int)level >= minLevel){
			level -= 1;
			Debug.Log (level);
			upArrow.SetActive(true);
		}
		if((int)level == minLevel){
			downArrow.SetActive(false);
		}
		UpdateLevels();
	}

	public override void Load (){
		if (objectPrefabs.Any()) {
			lastLoadedObject = pooledObjects[index].objects[0].obj;
			lastLoadedObject.transform.position = startPosition;
			lastLoadedObject.SetActive (true);
			arrowParent.SetActive(true);
			// ResetLevels must run first, because it sets level to One, which UpdateLevels then
			// applies.
			ResetLevels();
			UpdateLevels();
		}
		base.Load();
	}
	
	public override void Unload () {
		// The level arrows go away with the model.
		arrowParent.SetActive (false);
		base.Unload();
	}

	void Update () {
		//Floorplan keymaps
		//Up
		if (Input.GetKeyDown (KeyCode.UpArrow)) {
			MoveIndex (-1);
			ActivateLoader();
		}
		//Down
		if (Input.GetKeyDown (KeyCode.DownArrow)) {
			MoveIndex (1);
			ActivateLoader();
		}
		//Left
		if (Input.GetKeyDown (KeyCode.LeftArrow) && recentlyLoaded) {
			ActivateLoader();
			Unload();
		}
		//Right
		if (Input.GetKeyDown (KeyCode.RightArrow) && recentlyLoaded) {
			ActivateLoader();
			Unload();
		}
	}
		

}
