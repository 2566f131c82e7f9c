/*
 * Mirrors a Unity Toggle onto a UIObject by setting its state to "on" or "off". OnToggleChanged is
 * meant to receive the toggle's value changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SOLRIVEL;


public class ToggleSlider : MonoBehaviour
{ 
	public Toggle m_toggleComponent;
	public UIObject m_toggleObject;


	private void Start()
	{
		if( m_toggleComponent == null )
		{
			m_toggleComponent = GetComponent<Toggle>();
		}

		if( m_toggleComponent != null )
		{
			// Applies the toggle's starting value once, so the UIObject matches it before the user
			// clicks.
			OnToggleChanged( m_toggleComponent.isOn );
		}
		else
		{
			Debug.LogWarningFormat( "[ {0} ] {1}(): Unable to connect to Toggle component." , GetType().Name , System.Reflection.MethodBase.GetCurrentMethod().Name );
		}

		if( m_toggleObject == null )
		{
			Debug.LogWarningFormat( "[ {0} ] {1}(): Unable to connect to UIObject component." , GetType().Name , System.Reflection.MethodBase.GetCurrentMethod().Name );
		}
	}

	public void OnToggleChanged( bool value )
	{
		// Does nothing without a UIObject.
		if( m_toggleObject == null )
		{
			return;
		}
		
		if( value )
		{
			m_toggleObject.SetState( "on" );
		}
		else
		{
			m_toggleObject.SetState( "off" );
		}
	}
}
