/*
 * Extends the viewer state component so its button becomes interactable when active and not when
 * inactive; exceptions from setting it are swallowed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SOLRIVEL.MVC{
	public class ViewerButton : ViewerStateComponent{
		public Button selectionButton;
		public Text id;
		public int dimension;

	    public virtual void Fit() { }
		
		public override void SetActive(){
			base.SetActive();
			
			try{	
				selectionButton.interactable = true;
			}catch{}
		}
		
		public override void SetInactive(){
			base.SetInactive();
			
			try{	
				selectionButton.interactable = false;
			}catch{}
		}
	}
}
