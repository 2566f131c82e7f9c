/*
 * Holds inspector settings and offers only a Help context-menu entry that passes the class name to
 * HelpSystem.OpenURL.
 */
using UnityEngine;

public class Pivot : MonoBehaviour {
	public bool DEBUG = false;
	public bool in_adjust_pivot_mode = false;

	public int m_groundLayer;
	public bool m_useLocalDown = false;
	public GameObject[] Children;

	//Used by HelpSystem
	[ContextMenu("Help")]
	public void	Context_Help()
	{
		HelpSystem.OpenURL( this.GetType().Name );
	}
}
