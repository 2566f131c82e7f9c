using UnityEngine;

/// <summary>
/// Opens the wiki help page of a class, as the Help context menu entries do.
/// </summary>
public static class HelpSystem {
	public static void OpenURL(string name) {
		Application.OpenURL("http://solrivel.wiki/index.php/" + name);
	}
}
