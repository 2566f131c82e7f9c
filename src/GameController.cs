using UnityEngine;

/// <summary>
/// Holds the app settings and raises the start events. The settings are read in Awake from
/// m_settingsFile under Application.dataPath (XmlProperty's format, see settings.xml), so every
/// Start can read them; Start raises onStart, then onLoaded. onResolutionChange follows any change
/// of the screen size.
/// </summary>
public class GameController : MonoBehaviour
{
	public delegate void GameEvent();

	public static event GameEvent onStart;
	public static event GameEvent onLoaded;
	public static event GameEvent onResolutionChange;

	// Keys used: "server", "serverpath", "_version", "agent0" to "agent9". A missing key reads as null.
	public static XmlProperty properties = new XmlProperty();

	public bool DEBUG = false;
	public string m_settingsFile = "settings.xml";

	int m_screenWidth;
	int m_screenHeight;

	[ContextMenu("Help")]
	void Context_Help()
	{
		HelpSystem.OpenURL( this.GetType().Name );
	}

	void Awake()
	{
		string path = Application.dataPath + "/" + m_settingsFile;

		// A missing or broken file leaves the properties as they were; onLoaded is still raised.
		if( !properties.Load( path ) )
		{
			Debug.LogWarning( "[ " + gameObject.name + " ] Unable to load the settings from " + path, gameObject );
		}
		else if( DEBUG )
		{
			Debug.Log( "[ " + gameObject.name + " ] " + properties.Count + " settings loaded from " + path, gameObject );
		}
	}

	void Start()
	{
		m_screenWidth = Screen.width;
		m_screenHeight = Screen.height;

		if( onStart != null ) onStart();
		if( onLoaded != null ) onLoaded();
	}

	void Update()
	{
		if( Screen.width == m_screenWidth && Screen.height == m_screenHeight ) return;

		m_screenWidth = Screen.width;
		m_screenHeight = Screen.height;

		if( onResolutionChange != null ) onResolutionChange();
	}
}
