using UnityEngine;

namespace SOLRIVEL.MVC{
	/// <summary>
	/// A component of a Viewer that is either active or inactive. Subclasses such as
	/// ViewerButton follow the state in their overrides.
	/// </summary>
	public class ViewerStateComponent : MonoBehaviour{
		public bool active = false;

		public virtual void SetActive(){
			active = true;
		}

		public virtual void SetInactive(){
			active = false;
		}
	}
}
