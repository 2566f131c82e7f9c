using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

/// <summary>
/// Finds named assets in the scene or the Resources folder, and downloads, caches and hands out AssetBundles from the server,
/// falling back to the copies saved on the device when offline.
/// </summary>
public class ResourceHandler5 : UnitySingleton<ResourceHandler5> 
{
	[SerializeField] 	public 	bool					m_offlineMode = false;						// Is Internet Unreachable (OffLineMode). Permits us to access our resource XML.
	[SerializeField]	public 	Material				m_loadingBoxMaterial;						// Material for the loader cube, if we have one.
	[SerializeField]	public 	GameObject				m_timerObject;								// Optional reference to a Timer Object to display the raw download time, best Mobil just for debug reasons.
	
	public static bool		use_directory_sharding		= false;									// Permits us to use an simliar system for writing files to disk, for writing assetbundles and other assets to disk.
	
	[SerializeField]	private Text					m_debugText;								// Displays Debug Information
	[SerializeField]	public string					m_authUser 					= string.Empty;	// Authentication Username
	[HideInInspector]	public string					m_authPassword 				= string.Empty;	// Authentication Password
	[SerializeField]	public bool						m_retryDownload 			= true;			// Enable/Disable Retry function.
	[SerializeField]	public int						m_retryCount 				= 3;			// Retry Count, how many times we should retry if we encounter an error etc.
	[SerializeField]	public float					m_retryDelay 				= 5.0f;			// Retry Time, how long to wait before we retry to connect and grab the resource. Best to make this long enough to handle a re-occuring error.
	[SerializeField]	public string					m_serverHost 				= string.Empty;	// Server Host, which server we should grab our resource XML and AssetBundles from. If empty, it is taken from the "server" game property once loaded.
	[SerializeField]	public string					m_URL 						= "assets/";	// Resource URL, the relative path to the resources on our webserver.
	[SerializeField]	private List<ResourceItem> 		m_assetBundles 				= new List<ResourceItem>(); // This list contains the AssetBundles loaded from the Resource External Source, we cache these references to prevent the AssetBundles from being overwritten when loading multiple instances of the same asset at runtime.
	[SerializeField]	private List<string> 			m_assetBundleNames 			= new List<string>();
	
	[SerializeField]	public 		bool 				m_automaticCacheClearing 	= true;			// If we remove unaccessed files automatically.
	[SerializeField]	public		float 				m_checkCacheDuration 		= 300.0f;		// How often the cache is checked, in seconds.
	[SerializeField] 	public 		bool 				m_useRelativePath			= false;		// Should we use a relative path to grab the AssetBundles from our webserver.
	
	public static bool		import_xml					= true;
	public static bool		export_xml					= true;
	
	// Getters
	public static List<string> GetAssetBundleNames() 							{ return Instance.m_assetBundleNames; 			}
	public static float GetCheckCacheDuration() 								{ return Instance.m_checkCacheDuration; 		}
	public static bool GetAutomaticCacheClearing() 								{ return Instance.m_automaticCacheClearing; 	}
	public static Material GetLoadingBoxMaterial() 								{ return Instance.m_loadingBoxMaterial; 		}
	public static float GetRetryDelay() 										{ return Instance.m_retryDelay; 				}
	public static int GetRetryCount() 											{ return Instance.m_retryCount; 				}
	public static bool GetUseRelativePath() 									{ return Instance.m_useRelativePath; 			}
	public static bool GetRetryDownload() 										{ return Instance.m_retryDownload; 				}
	public static string GetServerHost() 										{ return Instance.m_serverHost; 					}
	public static string GetUsername() 											{ return Instance.m_authUser; 					}
	public static string GetPassword() 											{ return Instance.m_authPassword; 				}
	public static GameObject GetTimerObject() 									{ return Instance.m_timerObject; 				}
	public static string GetURL() 												{ return Instance.m_URL; 						}

	// Setters
	public static void SetAssetBundleNames( List<string> assetBundleNames ) 	{ if(Instance == null) return; if(assetBundleNames == null) return; Instance.m_assetBundleNames = assetBundleNames; }
	public static void SetCheckCacheDuration( float checkCacheDuration ) 		{ Instance.m_checkCacheDuration = checkCacheDuration; 				}
	public static void SetAutomaticCacheClearing( bool automaticCacheClearing ) { Instance.m_automaticCacheClearing = automaticCacheClearing; 		}
	public static void SetLoadingBoxMaterial( Material loadingBoxMaterial ) 	{ Instance.m_loadingBoxMaterial = loadingBoxMaterial; 				}
	public static void SetRetryDelay( float retryDelay ) 						{ Instance.m_retryDelay = retryDelay; 								}
	/// <summary>
	/// The setters for retries only affect stages that start after the call, since each stage
	/// copies these values into the item.
	/// </summary>
	public static void SetRetryCount( int retryCount ) 							{ Instance.m_retryCount = retryCount; 								}
	public static void SetRetryDownload( bool retryDownload ) 					{ Instance.m_retryDownload = retryDownload; 						}
	public static void SetUseRelativePath( bool useRelativePath ) 				{ Instance.m_useRelativePath = useRelativePath; 					}
	public static void SetServerHost( string serverhost ) 						{ Instance.m_serverHost = serverhost; 								}
	public static void SetPassword( string password ) 							{ Instance.m_authPassword = password; 								}
	public static void SetUsername( string username ) 							{ Instance.m_authUser = username; 									}
	public static void SetTimerObject( GameObject timerObject ) 				{ Instance.m_timerObject = timerObject; 							}
	public static void SetURL( string url ) 									{ Instance.m_URL = url; 											}

	[ContextMenu("Help")]
	void Context_Help() { HelpSystem.OpenURL( this.GetType().Name ); }

	public override void Awake()
	{
		// OnLoadedEvent needs GameController.properties, so URL setup waits for the loaded event.
		GameController.onLoaded+=OnLoadedEvent;
		base.Awake();
	}
	
	void Start()
	{
		ResourceHandler5.DEBUG = m_debug;
		// The first check comes after one full m_checkCacheDuration, then repeats at that
		// interval. The flag and duration are read only here, so the setters called after Start
		// neither start nor stop the checks. The string must match a method name on this class.
		if(m_automaticCacheClearing) InvokeRepeating( "CheckCache", m_checkCacheDuration, m_checkCacheDuration );
	}
	
	/// <summary>
	/// Clears the files cached under persistentDataPath/assets that no asset requested in this session uses.
	/// </summary>
	void CheckCache()
	{
		string folder = Application.persistentDataPath + "/assets";
		if(!Directory.Exists(folder)) return;
		List<string> used = new List<string>();
		foreach(ResourceItem item in m_assetBundles)
		{
			used.Add(Path.GetFullPath(item.GetManifestPath()));
			used.Add(Path.GetFullPath(item.GetXmlPath()));
			used.Add(Path.GetFullPath(item.GetAssetBundlePath()));
			used.Add(Path.GetFullPath(item.GetImagePath()));
		}
		foreach(string file in Directory.GetFiles(folder))
		{
			if(used.Contains(Path.GetFullPath(file))) continue;
			if(ResourceHandler5.DEBUG) Debug.Log("[ResH] CheckCache(): removing unused " + file, gameObject);
			File.Delete(file);
		}
	}
	
	public void OnLoadedEvent( )
	{
		// Only an empty inspector value is filled from the "server" property; a host set in the
		// inspector is kept.
		if(m_serverHost == string.Empty)	m_serverHost           += GameController.properties["server"];
		if(m_useRelativePath)
		{
			if(!string.IsNullOrEmpty(GameController.properties["serverpath"]))
			{
				// Relative mode nests the configured path around m_URL and appends m_authUser, so
				// each user gets their own folder.
				m_URL = GameController.properties["serverpath"] + "/"+m_URL+"/"+ m_authUser;
			}
		}
		
		// This must run after the relative path step, because it prefixes the host onto whatever
		// m_URL has become.
		m_URL                   = (m_serverHost + "/" + m_URL).ToURL(true);
		
		string messages         = string.Format("[ {0} ] {1}():\nServer Host = {2}\nURL = {3}\n\n", gameObject.name, System.Reflection.MethodBase.GetCurrentMethod().Name, m_serverHost, m_URL);
		if(ResourceHandler5.DEBUG) Debug.LogWarning( messages, gameObject );		
		
		// The handler removes itself so it runs only once. A second run would prefix m_serverHost
		// onto m_URL again.
		GameController.onLoaded-=OnLoadedEvent;
	}
	
	/// <summary>
	/// Gets the requested UnityEngine.Object from the loaded objects or the Resource Folder.
	/// </summary>
	/// <param name="object_name">Name of the object as it appears in the Unity Editors AssetDatabase/Hierarchy.</param>
	/// <returns>The object, or null if it was not found.</returns>
	public static UnityEngine.Object GetObject( string object_name, Type objtype = null )
	{
		// The name is trimmed first, so a name of only whitespace counts as empty and returns
		// null.
		if( object_name != null) object_name = object_name.Trim();
		if( string.IsNullOrEmpty(object_name) )
		{
			if(ResourceHandler5.DEBUG) Debug.LogError("[ResH] GetObject( '" + object_name + "', " + (objtype != null ? objtype.Name : "null") + " ): No object name specified.");
			return null;
		}
		
		if(objtype == null)
			objtype = typeof(UnityEngine.Object);
		
		// Get all the objects of type t, and iterate through them until we find the one we want.
		UnityEngine.Object[] objects = UnityEngine.Resources.FindObjectsOfTypeAll( objtype );
		if( objects.Length > 0 )
		{
			for( int i = 0; i < objects.Length; i ++ )
				if( objects[i].name.ToLower() == object_name.ToLower() ) return objects[i];
			if(ResourceHandler5.DEBUG) Debug.LogWarning("[ResH] GetObject( '" + object_name +  "', " + objtype.Name + " ): Unable to find resource in AssetDatabase." );
		}
		else
		{
			if(ResourceHandler5.DEBUG) Debug.LogWarning("[ResH] GetObject( '" + object_name + "', " + objtype.Name + " ): No objects found.");
		}
		
		/* Unable to find the object among the loaded objects, so we should grab the object from the resources folder instead, if this doesnt exist either then return the error. */
		UnityEngine.Object obj = UnityEngine.Resources.Load( object_name, objtype );
		if( obj != null ) { return obj; }
		// This warning is logged even when DEBUG is off.
		Debug.LogWarning("[ResH] GetObject( '" + object_name + "', " + objtype.Name + " ): Unable to find resource!");
		return null;
	}
	
	public static  Material GetMaterial( string object_name )
	{
		Material material = (Material)GetObject( object_name, typeof(Material) );
		if(ResourceHandler5.DEBUG) Debug.Log("[ResH] GetMaterial(" + object_name + ") = '" + ((material != null) ? material.name : "<null>") + "'");
		return material;
	}
	public static  Texture2D GetTexture2D( string object_name )
	{
		return (Texture2D)GetObject( object_name, typeof(Texture2D) );
	}
	public static  Shader GetShader( string object_name )
	{
		return (Shader)GetObject( object_name, typeof(Shader) );
	}
	public static  GameObject GetGameObject( string object_name )
	{
		return (GameObject)GetObject( object_name, typeof(GameObject) );
	}
	public static  Mesh GetMeshes( string object_name )
	{
		return (Mesh)GetObject( object_name, typeof(Mesh) );
	}
	public static  Component GetComponents( string object_name )
	{
		return (Component)GetObject( object_name, typeof(Component) );
	}
	public static  AudioClip GetAudioClip( string object_name )
	{
		return (AudioClip)GetObject( object_name, typeof(AudioClip) );
	}
	
	public static string GetDirectoryShard( string filename, int segment_length )
	{
		// With sharding off, the filename itself is returned rather than a directory path.
		if(!use_directory_sharding) return filename;
		List<string> list = new List<string>();
		int count = 0;
		string debuginfo = string.Format("GetDirectoryShard({0}): \n", filename);
		// The 100-pass cap bounds the loop: a segment_length of zero never shortens the filename,
		// so without the cap this would never end.
		while( filename.Length > 0 && count < (100) )
		{
		    int length = filename.Length - segment_length;
		    if( length > 0 )
		    {
	            string shard = filename.Substring(length);
	            list.Add( shard );
	            filename = filename.Substring(0, filename.Length - segment_length);
	            debuginfo+=shard+" ";
		    }
		    else
		    {
		        list.Add( filename );
		        filename = string.Empty;
		    }
	        count++;
		}
		
		string directory = string.Empty;
		// Segments are joined from the front of the filename, and list[0], the trailing segment,
		// is left out. For example, "abcdefgh" with segment_length 3 gives the list [fgh, cde, ab]
		// and returns "/ab/cde".
		for (int i = list.Count-1; i > 0; i--) directory +="/"+list[i];
		debuginfo += " = " + directory + "\n";
		if(ResourceHandler5.DEBUG) Debug.Log(debuginfo );
		return directory;
	}

	/// <summary>
	/// Finds an Asset from ResourceHandler which will be auto-populated if found and available. Otherwise look for it on the Server.
	/// </summary>
	/// <param name="asset_name">The name of the Asset Definition listed in the AssetManifest as specified in the List<AssetDefinition>).</param>
	/// <param name="callback_obj">The object which you will create a reference too, such as UI.Image or 3DMesh.</param>
	/// <param name="overrideURL">Optional URL to grab the asset from instead of the default one.</param>
	public static void GetAsset( string asset_name, GameObject callback_obj, string overrideURL = "" )
	{
		Instance.GetAssetBundle( asset_name, callback_obj, overrideURL );
	}
	
	// Finds an AssetBundle with the specified name in the assetBundles list, if this is found we add the callback object to that item, otherwise we create a new one and add it in.
	public void GetAssetBundle( string asset_name, GameObject callback_obj, string overrideURL = "" )
	{
		ResourceItem item = null;
		// The loop does not break, so the last match would win. New items are added only when no
		// match exists, so names stay unique.
		for( int i = 0; i < m_assetBundles.Count; i++)
		{
			if( m_assetBundles[i].name == asset_name )
				item = m_assetBundles[i];
		}
		if( item != null )
		{
			// An already loaded item calls back at once; otherwise the object waits in the item's
			// queue.
			if(item.isLoaded)
			{
				if(ResourceHandler5.DEBUG) Debug.Log("[ResH] ResourceItem found for '" + asset_name + "', is loaded");
				item.DoCallbackSuccessful( callback_obj );
			}
			else
			{
				if(ResourceHandler5.DEBUG) Debug.Log("[ResH] ResourceItem found for '" + asset_name + "', adding to queue");
				item.Add(callback_obj);
			}
		}
		else
		{
			// The override URL takes effect only when the first request for a name creates the
			// item. Later requests with a different URL reuse the existing item.
			if(overrideURL != string.Empty)
			{
				Debug.Log("[ResH] ResourceItem not found for '" + asset_name + "', creating new. Grabbing from " + overrideURL );
				item = new ResourceItem( asset_name, overrideURL );
			}
			else
			{
				Debug.Log("[ResH] ResourceItem not found for '" + asset_name + "', creating new. Grabbing from " + m_URL );
				item = new ResourceItem( asset_name, m_URL );
			}
			// Item debug output is always on, whatever ResourceHandler5.DEBUG is set to.
			item.DEBUG					= true;
			item.retry                  = m_retryDownload;
			item.retry_count 			= m_retryCount;
			item.retry_delay 			= m_retryDelay;
			item.SetTimeStart();
			item.loadingbox_material 	= m_loadingBoxMaterial;
			item.loadingbox_timer 		= m_timerObject;
			item.Add(callback_obj);
			// The item is listed before its download starts, so later requests for the same name
			// join its queue instead of downloading again.
			this.m_assetBundles.Add( item );
			StartCoroutine( this.GetAssetBundle( item ) );
		}
	}
	
	/// <summary>
	/// Requests the manifest -> xml -> assetbundle in succession as required.
	/// When the internet is reachable the manifest is downloaded from the server, otherwise the copies saved on the device are used.
	/// </summary>
	/// <param name="item">The ResourceItem to get.</param>
	/// <returns></returns>
	IEnumerator GetAssetBundle( ResourceItem item )
	{
		// Reachability is checked again on every request and overwrites m_offlineMode, so an
		// inspector value does not persist.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			Debug.LogError("[ResH] LoadAssetXmlWWW( "+item.name+" ): Internet unreachable.");
			m_offlineMode = true;
		}
		else
		{
			m_offlineMode = false;
		}
		
		if (!m_offlineMode)
		{
			// Retry settings are copied into the item at the start of each stage, so the manifest,
			// xml and AssetBundle stages each get the full retry count.
			item.retry                  = this.m_retryDownload;
			item.retry_count 			= this.m_retryCount;
			item.retry_delay 			= this.m_retryDelay;
			StartCoroutine( GetManifestWWW( item ) );
		}
		else
		{
			GetManifestDevice(item);
		}
		yield break;
	}
	
	/// <summary>
	/// Downloads the manifest file from the server, stores into RAM and then continues with GetXmlWWW and GetImageWWW, or GetXmlDevice.
	/// </summary>
	/// <param name="item">The resource item.</param>
	/// <returns>null</returns>
	IEnumerator GetManifestWWW( ResourceItem item )
	{
		Dictionary<string, string> headers = new Dictionary<string, string>();
		if(this.m_authUser != string.Empty)
			headers.Add("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(m_authUser + ":" + m_authPassword)));
		using( WWW www = new WWW( item.manifest_url, null, headers) )
		{
			item.OnLoadingManifestEvent();
			yield return www;
			
			if(!string.IsNullOrEmpty(www.error))
			{
				// When retries are used up, the device copy of the xml is used, which must already
				// exist from an earlier successful download.
				if(item.retry && item.retry_count > 0)
				{
					StartCoroutine( this.RetryDelayManifest( item ) );
				}
				else
				{
					item.OnErrorManifestEvent( www.error );
					GetXmlDevice(item);
				}
			}
			else
			{
				item.OnLoadedManifestEvent( www.text );
				if(item.GetRequiresUpdate())
				{
					item.retry                  = this.m_retryDownload;
					item.retry_count 			= this.m_retryCount;
					item.retry_delay 			= this.m_retryDelay;
					// The xml and preview image download at the same time. The image has no retry
					// path.
					StartCoroutine( GetXmlWWW( item ) );
					StartCoroutine( GetImageWWW( item ) );
				}
				else
				{
					// The manifest reports no update, so the saved xml and AssetBundle are used
					// instead of downloading.
					GetXmlDevice(item);
				}
			}
		}
	}
	
	/// <summary>
	/// Loads the contents from the cached locaton, doesnt download from a URL source. Called when offline.
	/// </summary>
	void GetManifestDevice( ResourceItem item )
	{
		item.OnLoadingManifestEvent();
		// Without a manifest saved by an earlier online run nothing is cached, so the load fails.
		if(!File.Exists( item.GetManifestPath() )) { item.DoCallbacksFailure(); return; }
		item.assetBundleManifest = File.ReadAllText( item.GetManifestPath() );
		item.OnLoadedManifestEvent( item.assetBundleManifest );
		GetXmlDevice(item);
	}
	
	protected IEnumerator RetryDelayManifest( ResourceItem item )
	{
		if(ResourceHandler5.DEBUG)
		{
			// The "attempt" figure is the remaining retry count, not the attempt number.
			string debuginfo = string.Format("Retrying '{0}' in {1}s, attempt {2} of {3}", item.name, item.retry_delay, item.retry_count, this.m_retryCount );
			Debug.LogWarning(debuginfo, this.gameObject );
		}
		yield return new WaitForSeconds( item.retry_delay );
		// The count drops only after the wait. A retry_count of 3 allows up to 3 retries, 4
		// attempts in all.
		item.retry_count--;
		StartCoroutine( this.GetManifestWWW( item ) );
	}
	
	/// <summary>
	/// Downloads the xml version history from the server, stores into RAM and then downloads the AssetBundle if an update is required.
	/// </summary>
	/// <param name="item">The resource item.</param>
	/// <returns>null</returns>
	IEnumerator GetXmlWWW( ResourceItem item )
	{
		Dictionary<string, string> headers = new Dictionary<string, string>();
        if (this.m_authUser != string.Empty)
            headers.Add("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(m_authUser + ":" + m_authPassword)));
        using (WWW www = new WWW( item.xml_url, null, headers ))
        {
            item.OnLoadingXmlEvent();
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                if(item.retry && item.retry_count > 0)
                {
                    StartCoroutine( this.RetryDelayXml( item ) );
                }
                else
                {
                    item.OnErrorXmlEvent( www.error );
                    // The disk path is passed with isLocal true, so the parser reads the saved
                    // file instead of treating the string as xml text.
                    item.OnLoadedXmlEvent( item.GetXmlPath(), true ); // Pass the Location stored on disk as an argument, and request it parse as a local file.
                    StartCoroutine( GetAssetBundleDevice(item) );
                }
            }
            else
            {
                item.OnLoadedXmlEvent( www.text, false );
                if(item.GetRequiresUpdate())
                {
                    item.retry                  = this.m_retryDownload;
                    item.retry_count 			= this.m_retryCount;
                    item.retry_delay 			= this.m_retryDelay;
                    StartCoroutine( GetAssetBundleWWW( item ) );
                }
            }
        }
    }
	
	/// <summary>
	/// This function loads the XML data from disk (The device) generally because an error occured and we dont want to bother connecting again, so its better to grab the cached version from file.
	/// </summary>
	/// <param name="item">The resource item.</param>
	void GetXmlDevice( ResourceItem item )
	{
		item.OnLoadingXmlEvent();
		item.OnLoadedXmlEvent( item.GetXmlPath(), true ); // Pass the Location stored on disk as an argument, and request it parse as a local file (run the parser with `isLocal` as true.)
		StartCoroutine( GetAssetBundleDevice(item) );
	}
	
	protected IEnumerator RetryDelayXml( ResourceItem item )
	{
		if(ResourceHandler5.DEBUG)
		{
			string debuginfo = string.Format("Retrying '{0}' in {1}s, attempt {2} of {3}", item.name, item.retry_delay, item.retry_count, this.m_retryCount );
			Debug.LogWarning(debuginfo, this.gameObject );
		}
		yield return new WaitForSeconds( item.retry_delay );
		item.retry_count--;
		StartCoroutine( this.GetXmlWWW( item ) );
	}
	
	/// <summary>
	/// Downloads the AssetBundle from the server, loads its assets and passes it to the item.
	/// If an update is required, the manifest, xml, AssetBundle and image are saved to disk.
	/// </summary>
	/// <param name="item">The resource item.</param>
	/// <returns>null</returns>
	IEnumerator GetAssetBundleWWW( ResourceItem item )
	{
		string debuginfo = string.Format("[ {0} ] {1}( {2} ): ", this.GetType().Name, "GetAssetBundleWWW", item.name );
		Dictionary<string, string> headers = new Dictionary<string, string>();
		if(this.m_authUser != string.Empty)	headers.Add("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(m_authUser + ":" + m_authPassword)));
		using(WWW www = new WWW( item.url, null, headers))
		{
			item.OnLoadingAssetBundleEvent();
			yield return www;
			if(!string.IsNullOrEmpty(www.error))
			{
				if(item.retry && item.retry_count > 0)
				{
					StartCoroutine( this.RetryDelayAssetBundle( item ) );
				}
				else
				{
					item.OnErrorAssetBundleEvent( www.error );
				}
			}
			else
			{
				// All assets are loaded before the item is notified, so callbacks can use them
				// straight away.
				AssetBundleRequest request = www.assetBundle.LoadAllAssetsAsync();
				yield return request;
				item.SetTimeEnd();
				if(ResourceHandler5.DEBUG)
				{
					Debug.LogWarning(debuginfo+"Download Time = "+item.GetElapsedTime());
				}
				item.OnLoadedAssetBundleEvent( www.assetBundle, www.size );
				
				// Saving happens inside the using block because SaveAssetBundle takes the WWW
				// itself, which is disposed once the block exits.
				if(item.GetRequiresUpdate())
				{
					item.SaveManifest( item.GetManifestPath() );
					item.SaveXml( item.GetXmlPath() );
					item.SaveAssetBundle( item.GetAssetBundlePath(), www );
					item.SaveImage( item.GetImagePath() );
				}
			}
		}
    }

    /// <summary>
    /// Loads the AssetBundle from disk, loads its assets and passes it to the item.
    /// </summary>
    /// <param name="item">The resource item.</param>
    /// <returns>null</returns>
    IEnumerator GetAssetBundleDevice(ResourceItem item)
    {
        string debuginfo = string.Format("[ {0} ] {1}( {2} ): ", GetType().Name, "GetAssetBundleDevice", item.name);

        string localurl = "file://" + item.GetAssetBundlePath();
        using ( WWW www = new WWW( localurl ) )
        {
            item.OnLoadingAssetBundleEvent();
            yield return www;
            if (!string.IsNullOrEmpty(www.error)) { item.OnErrorAssetBundleEvent( www.error ); yield break; }

            AssetBundleRequest request = www.assetBundle.LoadAllAssetsAsync();
            yield return request;

            item.SetTimeEnd();
            if( ResourceHandler5.DEBUG )
            {
                Debug.LogWarning(debuginfo+"Download Time = "+item.GetElapsedTime());
            }
            item.OnLoadedAssetBundleEvent( www.assetBundle, www.size );
        }
    }
	
	protected IEnumerator RetryDelayAssetBundle( ResourceItem item )
	{
		if(ResourceHandler5.DEBUG)
		{
			string debuginfo = string.Format("Retrying '{0}' in {1}s, attempt {2} of {3}", item.name, item.retry_delay, item.retry_count, this.m_retryCount );
			Debug.LogWarning(debuginfo, this.gameObject );
		}
		yield return new WaitForSeconds( item.retry_delay );
		item.retry_count--;
		StartCoroutine( this.GetAssetBundleWWW( item ) );
	}
	
	/// <summary>
	/// Downloads the preview image of the item into a new texture.
	/// </summary>
	/// <param name="item">The resource item.</param>
	/// <returns>null</returns>
	IEnumerator GetImageWWW( ResourceItem item )
	{
		string debuginfo = string.Format("[ {0} ] {1}( {2} ): ", this.GetType().Name, "GetImageWWW", item.image_url );
		Dictionary<string, string> headers = new Dictionary<string, string>();
		if(this.m_authUser != string.Empty)	headers.Add("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(m_authUser + ":" + m_authPassword)));
		if(ResourceHandler5.DEBUG) Debug.Log(debuginfo,this.gameObject);
		using (WWW www = new WWW( item.image_url, null, headers))
		{
			item.OnLoadingImageEvent();
			yield return www;
			if(!string.IsNullOrEmpty(www.error))
			{
				item.OnErrorImageEvent( www.error );
			}
			else
			{
				// LoadImageIntoTexture resizes the texture to the downloaded image and fills it
				// (each read of www.texture would make another texture).
				item.image = new Texture2D(2, 2);
				www.LoadImageIntoTexture( item.image );
			}
		}
	}
}
