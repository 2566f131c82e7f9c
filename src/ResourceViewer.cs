/*
 * Lists the files and subdirectories of a server directory in two Unity dropdowns and spawns a
 * GameObject carrying an AssetHandler for the chosen file. When GameController raises onLoaded,
 * OnInitialize builds the request URL and starts LoadFromWWW. That coroutine posts the directory,
 * splits the reply into m_directoryList and m_fileList, and refills both dropdowns. Choosing a
 * directory changes m_targetDirectory and reloads through the same coroutine. Choosing a file, or
 * stepping with NextItem and PrevItem, reaches LoadAssetBundle through the file dropdown's
 * listener. m_URL and m_targetDirectory are shared state that every later request reads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class ResourceViewer : MonoBehaviour 
{
	public bool DEBUG = false;
	public bool m_recursiveSearch = false;

	public Dropdown m_dropDownFileList = null;
	public Dropdown m_dropDownDirList  = null;
	public GameObject m_targetObject = null;
	public float m_assetLoadDelay = 0.1f;
	public string m_URL = string.Empty;
	public bool m_useRelativePath = true;
	public string m_authUser = string.Empty;
	public string m_authPassword = string.Empty;
	public List<string> m_directoryList = new List<string>();
	public List<string> m_fileList = new List<string>();
    public string m_targetDirectory = string.Empty;
	public string m_filter = string.Empty;


	[ContextMenu("Help")]
	void Context_Help()
	{
		HelpSystem.OpenURL(GetType().Name);		
	}	

	void Awake()
	{
		// Subscribing here and unsubscribing in OnDestroy keeps the static event from calling into
		// a destroyed viewer.
		GameController.onLoaded += OnInitialize;
	}

	void OnDestroy()
	{
		GameController.onLoaded -= OnInitialize;
	}

	void Start()
	{
	}

	public virtual void OnInitialize()
	{			
		// The base is the "server" property. "serverpath" is appended only when relative paths are
		// on and it is non-empty. The inspector value of m_URL then goes after a "/", and the
		// result overwrites m_URL.
		string path = GameController.properties["server"];
		if ( this.m_useRelativePath == true && 
			!string.IsNullOrEmpty(GameController.properties["serverpath"]) )
		{
			path += GameController.properties["serverpath"];
		}
		this.m_URL    =  ( path + "/" + this.m_URL ).ToURL( false );		
		StartCoroutine( LoadFromWWW( this.m_URL, this.m_targetDirectory ) );
	}

	public virtual IEnumerator LoadFromWWW( string url, 
                                            string dir )
	{
		var debuginfo = "[ " + GetType().Name + " ] " +
		         		System.Reflection.MethodInfo.GetCurrentMethod().Name + "( " + url + ", " + m_targetDirectory + " ):";

		// The directory goes in a "dir" form field. "recursive" is sent only when recursive search
		// is on.
		WWWForm form = new WWWForm();
		form.AddField("dir", dir );
		if (m_recursiveSearch)
		{
			form.AddField("recursive", "true");
		}

		Dictionary<string, string> headers = form.headers;
		// Basic auth is added only for a non-empty user, as base64 of the ASCII bytes of
		// "user:password".
		if (m_authUser != string.Empty)
			headers.Add("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(m_authUser + ":" + m_authPassword)));
		WWW www = new WWW( url, form.data, headers );
		yield return www;
		// On a transport error, or an empty reply, the lists and dropdowns keep their previous
		// contents.
		if (!string.IsNullOrEmpty(www.error))
		{
			debuginfo +="\n";
			debuginfo += www.error + "\n";
			Debug.LogError(debuginfo, this.gameObject);		
		}
	    else if (!string.IsNullOrEmpty(www.text))
		{
		    //If returning from a failed opening of a directory.
		    if ( www.text.StartsWith( "Error: unable to open directory for reading." ) )
		    {
		        debuginfo +="\n";
                debuginfo += www.text + "\n";
                Debug.LogError(debuginfo, this.gameObject);
		        // Leaves before the lists are cleared, so the previous listing stays in the
		        // dropdowns.
		        yield break;
		    }

	        debuginfo += "\n";

            //Clear to hold new names
            this.m_fileList.Clear();
            this.m_directoryList.Clear();

            // Each non-empty line of the reply is one entry.
            string[] lines = www.text.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < lines.Length; debuginfo += "\n", i++)
			{
				string filepath = lines[i];
                debuginfo += "- " + filepath + ": ";
				// In recursive mode every entry becomes a file, reduced to its name without
				// folders or extension. For example, "props/chair.v2.bundle" becomes
				// "props/chair.v2", then "chair.v2".
				if (m_recursiveSearch == true)				
				{
					string filepath_final = filepath.Contains(".") ? filepath.Substring(0, filepath.LastIndexOf(".")) : filepath;
                          filepath_final = filepath_final.Substring(filepath_final.LastIndexOf("/") + 1);
                    debuginfo += filepath_final;
					this.m_fileList.Add(filepath_final);
				}
				else if (filepath == string.Empty)
				{
					continue;			
				}			
				else if (filepath.StartsWith("/") == true)
				{						
                    // Outside recursive mode, a leading "/" marks a directory. For example,
                    // "/models" is listed as "models".
                    string filepath_final = filepath.Substring(1); 					
                    this.m_directoryList.Add(filepath_final);				
				}
				else
				{
					//remove extension
					string filepath_final = filepath.Contains(".") ? filepath.Substring(0, filepath.LastIndexOf(".")) : filepath;
					// Files drop only the text after the last ".". For example, "chair.unity3d"
					// becomes "chair".
					this.m_fileList.Add(filepath_final);
				}
			}
			PopulateDirectoryList(this.m_directoryList);
			PopulateFileList(this.m_fileList, this.m_filter);
			if ( DEBUG == true ) Debug.Log(debuginfo, this.gameObject);
			yield break;
		}
	}

	public void PopulateDirectoryList(List<string> contents)
	{
		List<Dropdown.OptionData> display = new List<Dropdown.OptionData>();
		// Index 0 is always an empty entry, which OnDirectorySelected ignores. "<parent>" sits at
		// index 1 only below the root.
		display.Add(new Dropdown.OptionData(string.Empty));
		if(m_targetDirectory != string.Empty)
		{
			display.Add(new Dropdown.OptionData("<parent>"));
		}

		for(int i = 0;  i < contents.Count; i++)
		{
			display.Add(new Dropdown.OptionData(contents[i]));
		}

		if (this.m_dropDownDirList != null)
		{
			// The listener is detached while the value is reset and the options are replaced, so
			// the reset cannot fire OnDirectorySelected and start another load.
			this.m_dropDownDirList.onValueChanged.RemoveListener( OnDirectorySelected );
			this.m_dropDownDirList.value = 0;		
			this.m_dropDownDirList.options = display;
			this.m_dropDownDirList.onValueChanged.AddListener( OnDirectorySelected );		
		}
	}

	public virtual void PopulateFileList( List<string> contents, string filter = "")
	{
		List<Dropdown.OptionData> display = new List<Dropdown.OptionData>();
		display.Add( new Dropdown.OptionData(string.Empty));
		for(int i = 0;  i < contents.Count; i++)
		{
			// The filter is a case-sensitive substring match. An empty filter keeps every name.
			if (filter == string.Empty)
			{
				display.Add( new Dropdown.OptionData(contents[i]) );
			}
			else if (filter != string.Empty && contents[i].Contains(filter) )
			{
				display.Add( new Dropdown.OptionData(contents[i]) );
			}
		}

		//Protect from null references
		if (this.m_dropDownFileList != null)
		{
			this.m_dropDownFileList.onValueChanged.RemoveListener( OnFileSelected );					
			this.m_dropDownFileList.value = 0;		
			this.m_dropDownFileList.options = display;	
			this.m_dropDownFileList.onValueChanged.AddListener( OnFileSelected );					
		}
	}

	public void OnDirectorySelected(int index)
	{	
		string debuginfo = string.Format("[ {0} ] {1}( {2} ): ", GetType().Name, 
		                                 System.Reflection.MethodInfo.GetCurrentMethod().Name,
		                                 index );
		//Don't process empty entries
		if (this.m_dropDownDirList.options[index].text == string.Empty)
		{
		}	
	    else if (this.m_dropDownDirList.options[index].text == "<parent>")
	    {
			debuginfo += "<parent>";
			// Drops the last "/" segment, e.g. "a/b" becomes "a" and "a" the root. The "<parent>"
			// entry is only offered when m_targetDirectory is non-empty.
			m_targetDirectory = m_targetDirectory.Substring(0, Mathf.Max(0, m_targetDirectory.LastIndexOf("/")));
			StartCoroutine (LoadFromWWW (m_URL, m_targetDirectory));
	    }
		else
		{
			debuginfo += this.m_dropDownDirList.options[index].text + "\n";
			// The chosen name is appended to the current directory and passed through ToPath. The
			// reload uses the same m_URL.
			m_targetDirectory = (m_targetDirectory + "/" + 
						         this.m_dropDownDirList.options[index].text).ToPath(false);
			
            StartCoroutine(LoadFromWWW(m_URL, m_targetDirectory) );
		}
		if (DEBUG == true) Debug.Log(debuginfo, this.gameObject);	

	}


	public void OnFileSelected(int index)
	{
		string debuginfo = string.Format("[ {0} ] {1}( {2} ): ", GetType().Name, 
		                                 System.Reflection.MethodInfo.GetCurrentMethod().Name,
		                                 index );		
		if (this.m_dropDownFileList.options[index].text == string.Empty)
		{
		}
		else
		{
			// The shown text, already stripped of its extension, is the asset name.
			string _asset_to_load = this.m_dropDownFileList.options[index].text;
			debuginfo += "Loading " + _asset_to_load;
			LoadAssetBundle( _asset_to_load );

		}		

		if (DEBUG == true) Debug.Log(debuginfo, this.gameObject);	
	}

	public void NextItem()
	{
		// Wraps past the end to index 0, the empty entry, which loads nothing. Setting value fires
		// OnFileSelected through the listener added in PopulateFileList.
		int val = this.m_dropDownFileList.value + 1;
		if (val >= this.m_dropDownFileList.options.Count)
		{
			val = 0;
		}
		this.m_dropDownFileList.value = val;
	}

	public void PrevItem()
	{
		// Stepping back from index 0 wraps to the last name.
		int val = this.m_dropDownFileList.value - 1;
		if (val < 0)
		{
			val = this.m_dropDownFileList.options.Count - 1;
		}
		this.m_dropDownFileList.value = val;
	}

	public void LoadAssetBundle( string asset_to_load )
	{
		string debuginfo = string.Format( "[ {0} ] {1}( {2} ):\n",GetType().Name, 
		                                System.Reflection.MethodInfo.GetCurrentMethod().Name,
		                                 asset_to_load );							
		
		// The previous target is destroyed first, so only one spawned object is kept. This
		// includes an object assigned in the inspector.
		if ( this.m_targetObject != null )
		{
			debuginfo += "- Removing existing target.\n";
			Destroy(this.m_targetObject);						
		}
		
		debuginfo += "- Spawning new asset\n";
		this.m_targetObject = new GameObject(asset_to_load);
		this.m_targetObject.transform.position = Vector3.zero;
		this.m_targetObject.transform.rotation = Quaternion.identity;
		this.m_targetObject.transform.localScale = Vector3.one;		
		
		AssetHandler asset_handler = this.m_targetObject.GetOrAddComponent<AssetHandler>();
		if (asset_handler != null)
		{
			debuginfo += "- Setting AssetHandler properties.\n";	
			asset_handler.m_assetName = asset_to_load;
			// The asset is requested from the directory currently listed, under ResourceHandler5's
			// URL.
			asset_handler.m_assetPath = ResourceHandler5.GetURL() + m_targetDirectory;
			asset_handler.m_waitDelay = this.m_assetLoadDelay;
			asset_handler.m_showLoadingBox = true;
			asset_handler.m_autoRaise = true;
			
		}
		
		if ( DEBUG == true ) Debug.Log(debuginfo, this.gameObject );
	}


}
