using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


namespace SOLRIVEL
{
	/// <summary>
	/// \brief Container to manage panel states as a group.
	/// 
	/// This container is used to manage panel state as a group.
	/// It can allow switching off the open panels by selecting the same panel again,
	/// and moves the active panel to the top of the hierarchy.
	/// </summary>
	public class TogglePanelGroup : MonoBehaviour
	{
		public bool DEBUG = false;
		public bool m_allowSwitchOff = true; //!< Allow user to choose to switch off current panel by selecting the same panel again
		public List< TogglePanel > m_panels = new List< TogglePanel >(); //!< List of panels to manage
		public TogglePanel m_currentPanel; //!< Panel that is currently being interacted with
		public bool state;
		public Canvas m_tempCanvas;

		private void Start()
		{
			if( m_tempCanvas == null )
			{	
				// Holding canvas used by ReorderHierarchy while panels are detached from this
				// object.
				GameObject tempCanvasObj = new GameObject( "TempCanvas" , typeof( Canvas ) );
				tempCanvasObj.SetLayer( LayerMask.NameToLayer( "IgnoreUI" ) );
				m_tempCanvas = tempCanvasObj.GetComponent<Canvas>();
			}
		}

		public void Register( TogglePanel panel )
		{
			// Duplicate registrations are ignored, so each panel is opened or closed once per
			// group call.
			if( m_panels.Contains( panel ) == false )
			{
				m_panels.Add( panel );
			}
		}

		/// <summary>
		/// `state` records whether the group is open. Clicking the current panel closes the group
		/// (when allowed) or reopens it. Clicking another panel opens the group if it is closed and
		/// makes that panel active.
		/// </summary>
		public void SetToggle( TogglePanel panel )
		{
			string msg = string.Format( "[ {0} ] {1}( {2}, {3} ): " , GetType().Name , System.Reflection.MethodBase.GetCurrentMethod().Name , panel.gameObject.name , state );

			if( m_currentPanel == null )
			{
				msg += "No active panel. ";
				m_currentPanel = panel;
				state = true;
				OpenAllPanels();
				ReorderHierarchy( m_currentPanel );
			}
			else if( m_currentPanel == panel )
			{
				msg += "Same panel. ";
				if( m_allowSwitchOff )
				{
					if( state )
					{
						m_currentPanel = null;
						state = false;
						CloseAllPanels();
					}
					else
					{
						state = true;
						OpenAllPanels();
					}
					// After a switch-off m_currentPanel is null, so this call returns without
					// changing the hierarchy.
					ReorderHierarchy( m_currentPanel );
				}
				else
				{
				}
			}
			else if( m_currentPanel != panel )
			{
				msg += "Different panel. ";
				m_currentPanel = panel;
				if( state )
				{
				}
				else
				{
					state = true;
					OpenAllPanels();
				}
				ReorderHierarchy( m_currentPanel );
			}

			if( DEBUG )
			{ 
				Debug.Log( msg , gameObject );
			}
		}

		public void CloseAllPanels()
		{ 
			for( int i = 0 ; i < m_panels.Count ; i ++ )
			{
				m_panels[ i ].SetPanelClose();
			}
		}

		public void OpenAllPanels()
		{
			for( int i = 0 ; i < m_panels.Count ; i ++ )
			{
				m_panels[ i ].SetPanelOpen();
			}
		}

		public void ReorderHierarchy( TogglePanel active_panel )
		{
			string msg = string.Format( "[ {0} ] {1}( {2} ): " , GetType().Name , System.Reflection.MethodBase.GetCurrentMethod().Name , active_panel != null ? active_panel.gameObject.name : "<null>" );

			msg += m_panels.Count + " panels.";

			// With no active panel, parenting, bodies and tabs are left as they are.
			if( active_panel == null )
			{
				msg += "No active panel, skipping. ";
				if( DEBUG )
				{ 
					Debug.Log( msg , gameObject );
				}
				return;
			}

			// Every panel is detached first so that re-adding them below rebuilds the sibling
			// order from scratch.
			for( int i = 0 ; i < m_panels.Count ; i ++ )
			{
				m_panels[ i ].transform.SetParent( m_tempCanvas.gameObject.transform );
			}

			for( int i = 0 ; i < m_panels.Count ; i ++ )
			{
				if( m_panels[ i ] == active_panel )
				{
					continue;
				}
				m_panels[ i ].transform.SetParent( transform );

				if( m_panels[ i ].m_panelBody != null )
				{
					m_panels[ i ].m_panelBody.SetActive( false );
				}

				if( m_panels[ i ].m_panelComponent != null )
				{
					m_panels[ i ].m_panelComponent.enabled = false;
				}

				m_panels[ i ].SetTabClose();
			}

			// SetParent appends, so the active panel, added last, becomes the last sibling and
			// draws above the other panels.
			active_panel.transform.SetParent( transform );

			if( active_panel.m_panelBody != null )
			{
				active_panel.m_panelBody.SetActive( true );
			}

			if( active_panel.m_panelComponent != null )
			{
				active_panel.m_panelComponent.enabled = true;
			}
			
			active_panel.SetTabOpen();

			if( DEBUG )
			{ 
				Debug.Log( msg , gameObject );
			}
		}
	}
}
