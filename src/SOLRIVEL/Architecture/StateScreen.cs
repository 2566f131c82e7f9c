/*
 * Screen subclass that adds no members, so it behaves exactly like Screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SOLRIVEL.Architecture {
	public class StateScreen : Screen {
	}
}
