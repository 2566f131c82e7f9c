/*
 * Keeps an id and a dirty flag; each Tick raises DataUpdated once if dirty, swallowing any
 * exception, then clears the flag.
 */
using UnityEngine;

namespace SOLRIVEL.MVC{
	public class Data : MonoBehaviour{
		public int id;
		
		public bool dirty = false;

		public delegate void DataUpdate ();
		public event DataUpdate DataUpdated;

		public virtual void Tick( float timeTick ){
			if (dirty) {
				try{
					DataUpdated();
				}catch{
				}
			}
			
			dirty = false;
		}

		public virtual void Setup(){
		}
		
		public virtual void Reset(){
		}
	}
}
