using System.Collections.Generic;
using UnityEngine;

namespace SOLRIVEL.MVC{
	/// <summary>
	/// Started by Main. Ticks every Data of the scene each frame, so a dirty Data raises
	/// DataUpdated to its listeners.
	/// </summary>
	public class ViewerController : Controller<ViewerController>{
		public List<Data> m_data = new List<Data>();

		public override void Setup(){
			// The Data are gathered once, when Main starts; Data made later are not ticked.
			m_data = new List<Data>(FindObjectsOfType<Data>());
			for (int i = 0; i < m_data.Count; i++) {
				m_data[i].Setup();
			}
		}

		void Update(){
			Tick(Time.deltaTime);
		}

		public override void Tick( float timeTick ){
			for (int i = 0; i < m_data.Count; i++) {
				// A destroyed Data is skipped.
				if (m_data[i] != null) m_data[i].Tick(timeTick);
			}
		}
	}
}
