using UnityEngine;

namespace SOLRIVEL.MVC{
	/// <summary>
	/// A view on the MVC side, in the role Architecture.Screen plays there. TitleViewer and
	/// PersistentViewer are its kinds.
	/// </summary>
	public class Viewer : MonoBehaviour{
	}
}
