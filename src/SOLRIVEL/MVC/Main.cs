/*
 * On Start, runs Setup on the ViewerController's shared instance.
 */
using UnityEngine;

namespace SOLRIVEL.MVC{
	public class Main : MonoBehaviour{		
		public virtual void Start(){
            Controller<ViewerController>.Instance.Setup();
        }
	}
}
