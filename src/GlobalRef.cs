using UnityEngine;

/// <summary>
/// Scene references the menu states share: the top-bar tabs and the arrow that slides under the open one.
/// </summary>
public class GlobalRef : UnitySingleton<GlobalRef> {
	public GameObject paintMenuBtn;
	public GameObject wheelMenuBtn;
	public GameObject bodyUpgradesMenuBtn;
	public GameObject interiorStylesMenuBtn;
	public GameObject scenesMenuBtn;
	public GameObject buyMenuBtn;
	public GameObject infoMenuBtn;
	public GameObject menuSelectionArrow;
}
