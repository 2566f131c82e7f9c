/*
 * Subscribes to GameController's static onStart and onLoaded events in Awake and removes both in
 * OnDestroy, so the static events never call a destroyed instance. On start, the target objects
 * are disabled if m_autoDisableOnStart is set. On loaded, they are enabled and this instance
 * unsubscribes from onLoaded, so that handler runs at most once. Removing an already removed
 * handler in OnDestroy has no effect. Null entries in m_target_objects are skipped.
 */
using UnityEngine;
using System.Collections;

public class OnLoaded : MonoBehaviour {

	public bool DEBUG = false;
	public bool m_autoDisableOnStart = false;
	public GameObject[] m_target_objects;

	public UnityEngine.UI.Text m_displayProperties;

	//Used by HelpSystem
	[ContextMenu("Help")]
	void	Context_Help()
	{
		HelpSystem.OpenURL( this.GetType().Name );
	}

	void Awake()
	{
		GameController.onStart += OnStartEvent;
		GameController.onLoaded 	+= OnLoadedEvent;
	}

	void OnDestroy()
	{
		GameController.onStart -= OnStartEvent;
		GameController.onLoaded 	-= OnLoadedEvent;
	}

	public void OnStartEvent()
	{
		if( DEBUG )
		{
			Debug.Log( this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + "( " + m_autoDisableOnStart +
			          ", " + m_target_objects.Length + " )");
		}

		if( m_autoDisableOnStart )
			ToggleTargetObjects( false );
	}

	public void OnLoadedEvent()
	{
		if( DEBUG )
		{
			Debug.Log( this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + "( " + m_target_objects.Length + " )");
		}

		ToggleTargetObjects( true ); //automatically turn on the target objects when everything is loaded

		GameController.onLoaded 	-= OnLoadedEvent; //cleanup
	}

	IEnumerator DelayDisable( float wait_delay )
	{
		yield return new WaitForSeconds( wait_delay );
		ToggleTargetObjects( false );
	}
	
	void ToggleTargetObjects( bool new_state )
	{
		for( int i = 0; i < m_target_objects.Length; ++i )
		{
			if( m_target_objects[i] == null ) continue;
			m_target_objects[i].SetActive( new_state );
		}
	} //end ToggleTargetObjects()
}
