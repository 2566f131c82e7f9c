/*
 * Reorders this transform's children by name, ascending or descending. It detaches every child in
 * sorted order and then reattaches them all, so sibling order ends up matching the sort, and it
 * logs the resulting list.
 */
using System.Collections.Generic;
using UnityEngine;

public class SortHierarchy : MonoBehaviour {
    [ContextMenu("Help")]
    void Context_Help() { HelpSystem.OpenURL(GetType().Name); }

	public void SortChildren(bool sort_descending = false) {
		string debug_text_header = "Sort( sort_descending = " + sort_descending + " ): " + transform.childCount + " objects.\n";

		Dictionary<GameObject, string> pairs = new Dictionary<GameObject, string>();
		for ( int i = 0; i < transform.childCount; i++ ) {
			GameObject obj = transform.GetChild(i).gameObject;

			if ( obj == null ) { continue; }

			// Names are keyed by GameObject, so duplicate names are allowed.
			pairs.Add( obj, obj.name );
        }

		List<KeyValuePair<GameObject, string>> list = new List<KeyValuePair<GameObject, string>>( pairs );
		if ( sort_descending == true ) {
			// Descending swaps the compare arguments; string.CompareTo is culture-sensitive.
			list.Sort(
				delegate ( KeyValuePair<GameObject, string > firstPair, KeyValuePair<GameObject, string> nextPair ) {
				return nextPair.Value.CompareTo( firstPair.Value );
			} );
		} else {
			list.Sort(
				delegate ( KeyValuePair<GameObject, string> firstPair, KeyValuePair<GameObject, string> nextPair ) {
					return firstPair.Value.CompareTo( nextPair.Value );
				} );
		}

		for (int i = 0; i < list.Count; i++ ) {
			debug_text_header += "- " + list[i].Key.name + "\n";

			// All children are detached before any is reattached; each reattach appends at the
			// end, so B, A, C sorted ascending ends as A, B, C.
			list[i].Key.transform.parent = null;
		}
		
		for ( int i = 0; i < list.Count; i++ ) {
			list[i].Key.transform.parent = gameObject.transform;
        }

		Debug.Log( debug_text_header, gameObject );
	}
}
