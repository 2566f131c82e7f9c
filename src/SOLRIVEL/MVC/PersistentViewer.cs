/*
 * Adds no members to Viewer; it only introduces a distinct type.
 */
using UnityEngine;

namespace SOLRIVEL.MVC{
	public class PersistentViewer : Viewer {

	}
}
