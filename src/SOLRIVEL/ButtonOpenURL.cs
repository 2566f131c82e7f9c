/*
 * Opens the URL at a given index of m_URLList and, when m_enableAnalytics is set, sends it as an
 * "openurl" custom analytics event.
 */
using System.Collections.Generic;
using UnityEngine;


namespace SOLRIVEL{
	public class ButtonOpenURL : MonoBehaviour {

		public bool DEBUG = true;
		public bool m_enableAnalytics;
		public string[] m_URLList;
		
		
		#region CONTEXT MENU
		
		[ContextMenu("Help")]
		void Context_Help(){
			HelpSystem.OpenURL(GetType().Name);
		}
		#endregion CONTEXT MENU

		/// <summary>
		/// url_index must lie within m_URLList, or the array access throws before anything opens.
		/// </summary>
		public void OpenURL(int url_index){

			Application.OpenURL(m_URLList[url_index]);

			if(m_enableAnalytics)
			{
				var jsonEvent = new Dictionary<string, object>() { { "url", m_URLList[url_index] } };
				Analytics.SendAnalyticsCustom("openurl", jsonEvent);
			}
		}
	}
}
