/*
 * Represents one downloadable asset bundle and everything known about it: its remote URLs, its
 * local cache paths, the CRC and version read from bundle manifests, its XML properties and, once
 * loaded, the bundle itself. The constructor derives the bundle URL and, from it, the sibling
 * manifest, XML and PNG URLs. The manifest events must run in order: OnLoadingManifestEvent
 * records the CRC of the cached manifest in localcrc, then OnLoadedManifestEvent parses the
 * downloaded manifest and flags require_update on a mismatch. The XML and bundle events store
 * their results and then notify the AssetHandler component of every GameObject registered through
 * Add.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// XmlSerializer writes every public field not marked XmlIgnore, including load state such as
/// isLoaded and crc, while runtime Unity objects like the bundle, textures and targets are skipped.
/// </summary>
[XmlRoot("resourceitem")]
[System.Serializable()]
public class ResourceItem {

    [XmlElement]
    public string name = string.Empty;
    [XmlElement]
    public string url = string.Empty;
    [XmlElement]
    public string xml_url = string.Empty;
    [XmlElement]
    public string manifest_url = string.Empty;
    [XmlElement]
    public string image_url = string.Empty;

    [XmlElement]
    public bool retry = false;
    [XmlElement]
    public int retry_count = 3;
    [XmlElement]
    public float retry_delay = 5f;

    /// <summary>
    /// Both times come from Time.time, so they are seconds since the game started, and
    /// GetElapsedTime is only meaningful after SetTimeStart and then SetTimeEnd have been called.
    /// </summary>
    [XmlElement]
    public float start_time = 0;
    [XmlElement]
    public float end_time = 0;

    [XmlElement]
    public bool isLoaded = false;
    [XmlElement]
    public bool isXMLLoaded = false;
    [XmlElement]
    public int size = 0;

    [XmlElement]
    public bool require_update = false;
    [XmlElement]
    public int version = 0;
    [XmlElement]
    public XmlProperty properties = new XmlProperty();

    [XmlElement]
    public string crc = string.Empty;
    /// <summary>
    /// Holds the CRC of the manifest cached on disk, while crc holds whichever manifest
    /// LoadManifest parsed last; keeping them separate is what allows the comparison in
    /// OnLoadedManifestEvent.
    /// </summary>
    [XmlElement]
    public string localcrc = string.Empty;

    [XmlIgnore]
    public AssetBundle assetBundle = null;

    /// <summary>
    /// Raw text of the downloaded manifest, set by OnLoadedManifestEvent and written verbatim by
    /// SaveManifest.
    /// </summary>
    [XmlElement]
    public string assetBundleManifest = null;

    [XmlIgnore]
    public Material loadingbox_material = null;
    [XmlIgnore]
    public GameObject loadingbox_timer = null;

    [XmlIgnore]
    public Texture2D image;

    [XmlIgnore]
    public bool DEBUG = false;

    /// <summary>
    /// GameObjects to notify of loading, success and failure; Add keeps entries unique by
    /// reference.
    /// </summary>
    [XmlIgnore]
    public List<GameObject> m_targetObjs = new List<GameObject>();

    public ResourceItem() { }
    public ResourceItem(string asset_name, string asset_url) {
        name = asset_name;
        url = UpdateURL(asset_url);
        manifest_url = GetManifestURL(url);
        xml_url = GetXmlURL(url);
        image_url = GetImageURL(url);
    }
    public string UpdateURL(string asset_url) {
        url = asset_url;
        // The shard text from ResourceHandler5 is inserted between the base URL and the
        // "/name.unity3d" suffix.
        if(ResourceHandler5.use_directory_sharding) { // Put in a respected directory
            url += ResourceHandler5.GetDirectoryShard(name, 3);
        }
        url += "/" + name + ".unity3d";
        return url.ToURL();
    }

    /// <summary>
    /// Everything from the last '.' onward is replaced, so a URL with no '.' makes LastIndexOf
    /// return -1 and Substring throw ArgumentOutOfRangeException.
    /// </summary>
    public string GetManifestURL(string source_url) {
        return source_url.Substring(0, source_url.LastIndexOf(".")) + ".unity3d.manifest";
    }
    public string GetXmlURL(string source_url) {
        return source_url.Substring(0, source_url.LastIndexOf(".")) + ".xml";
    }
    public string GetImageURL(string source_url) {
        return source_url.Substring(0, source_url.LastIndexOf(".")) + ".png";
    }

    /// <summary>
    /// Local copies live flat under persistentDataPath/assets/ by name, with no directory sharding,
    /// unlike the remote URL.
    /// </summary>
    public string GetManifestPath() {
        string manifest_path = Application.persistentDataPath + "/assets/" + name + ".unity3d.manifest";
        return manifest_path;
    }
    public string GetXmlPath() {
        string xml_path = Application.persistentDataPath + "/assets/" + name + ".xml";
        return xml_path;
    }
    public string GetAssetBundlePath() {
        string asset_path = Application.persistentDataPath + "/assets/" + name + ".unity3d";
        return asset_path;
    }
    public string GetImagePath() {
        string texture_path = Application.persistentDataPath + "/assets/" + name + ".png";
        return texture_path;
    }

    public bool GetRequiresUpdate() {
        return require_update;
    }
    public void SetRequiresUpdate(bool value) {
        require_update = value;
    }
    public void SetTimeStart() {
        start_time = Time.time;
    }
    public void SetTimeEnd() {
        end_time = Time.time;
    }
    public float GetElapsedTime() {
        return end_time - start_time;
    }

    /// <summary>
    /// Each line is split at its first space into at most two tokens, and only the version and CRC
    /// keys are kept; indented lines start with a space, so their first token is empty and matches
    /// no case.
    /// </summary>
    public void LoadManifest(string source) {
        string[] lines = source.Split(new char[] { '\n' });
        string setLog = string.Format("[ {0} ] {1}( {2} ): {3}\n", this.GetType().Name, MethodInfo.GetCurrentMethod().Name, name, lines.Length);
        for(int i = 0; i < lines.Length; i++) {
            // A key line with nothing after it yields a single token, and reading tokens[1] would
            // then throw IndexOutOfRangeException.
            string[] tokens = lines[i].Split(new char[] { ' ' }, 2);
            switch(tokens[0]) {
                case "ManifestFileVersion:": // 0
                    version = tokens[1].ToInt();
                    break;
                case "CRC:": // 3472146948
                    // The CRC is kept as text, e.g. "CRC: 3472146948" gives crc "3472146948", so
                    // comparisons are plain string equality.
                    crc = tokens[1];
                    break;
                case "Hashes:":

                    break;
                case "HashAppended:":

                    break;
                case "ClassTypes:":

                    break;
                case "Assets:":

                    break;
                case "Dependencies:":

                    break;
            }
        }
        setLog += "- Version: " + version + "\n";
        setLog += "- CRC: " + crc + "\n";
    }

    /// <summary>
    /// Writes assetBundleManifest, so it should follow OnLoadedManifestEvent, which sets that
    /// field.
    /// </summary>
    public void SaveManifest(string target_path) {
        string folder_path = Path.GetDirectoryName(target_path);
        if(!Directory.Exists(folder_path)) {
            Directory.CreateDirectory(folder_path);
        }
        File.WriteAllText(target_path, assetBundleManifest);
    }
    public void SaveXml(string target_path) {
        // Only the properties object is serialized here, not this whole item.
        if(XML.SaveObject<XmlProperty>(properties, target_path)) {
            if(DEBUG) Debug.Log("[ResH] Saved to " + target_path);
        } else {
            if(DEBUG) Debug.LogError("[ResH] Error trying to save to " + target_path);
        }
    }
    public void SaveAssetBundle(string target_path, WWW data) {
        // Make sure directories exist.
        string folder_path = Path.GetDirectoryName(target_path);
        if(!Directory.Exists(folder_path)) {
            Directory.CreateDirectory(folder_path);
        }
        // Save file
        FileStream fs = File.Open(target_path, FileMode.Create);
        fs.Write(data.bytes, 0, data.bytes.Length);
        fs.Close();
    }

    public void SaveImage(string target_path) {
        // Without a texture nothing is written and no directory is created.
        if(image == null) return;
        // Make sure directories exist.
        string folder_path = Path.GetDirectoryName(target_path);
        if(!Directory.Exists(folder_path)) {
            Directory.CreateDirectory(folder_path);
        }

        byte[] data = image.EncodeToPNG();

        File.WriteAllBytes(target_path, data);
    }

    public void Add(GameObject callback_obj) {
        if(m_targetObjs.Contains(callback_obj) == false) {
            m_targetObjs.Add(callback_obj);
        }
    }

    // Loading Manifest
    public void OnLoadingManifestEvent() {
        // Same location as GetManifestPath.
        string path = Application.persistentDataPath + "/assets/" + name + ".unity3d.manifest";
        string setLog = string.Format("[ {0} ] {1}( {2} ):\n", this.GetType().Name, MethodInfo.GetCurrentMethod().Name, path);
        // Get Last Manifest
        if(File.Exists(path)) {
            string manifest_file = File.ReadAllText(path);
            // Parsing overwrites crc, so it is copied to localcrc straight away, before the
            // downloaded manifest can replace it.
            LoadManifest(manifest_file);
            localcrc = crc;
        } else {
            // With no cached manifest, localcrc keeps its previous value, empty on a fresh item,
            // and an update is forced.
            require_update = true;
        }
        setLog += "CRC = " + localcrc + "\nrequire_update = " + require_update + "\n";
        if(DEBUG) Debug.Log(setLog);
    }
    public void OnLoadedManifestEvent(string source_text) {
        string setLog = string.Format("[ {0} ] {1}(): ", this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
        // Compare CRC
        assetBundleManifest = source_text;
        LoadManifest(assetBundleManifest);
        setLog += string.Format("CRC: {0} == {1} ? {2}\n", localcrc, crc, crc == localcrc);
        // The flag is only ever raised here, never cleared; e.g. local "100" and remote "200" mark
        // the item for update, and a missing local manifest leaves localcrc empty, which also
        // differs.
        if(crc != localcrc) {
            require_update = true;
        }
        setLog += "Require Update? " + require_update;
        if(DEBUG) Debug.LogError(setLog);
    }
    public void OnErrorManifestEvent(string error_message) {
        string setLog = string.Format("[ {0} ] {1}( {2} ):\n{3}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name, manifest_url, error_message);
        if(DEBUG) Debug.LogError(setLog);
    }

    // Loading XML
    public void OnLoadingXmlEvent() {
        string setLog = string.Format("[ {0} ] {1}()", this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
        if(DEBUG) Debug.Log(setLog);
    }
    public void OnLoadedXmlEvent(string source, bool is_local = false) {
        string setLog = string.Format("[ {0} ] {1}( {2} ):\n", this.GetType().Name, MethodInfo.GetCurrentMethod().Name, is_local);
        // Load XML Properties
        if(is_local && XML.LoadObject<XmlProperty>(ref properties, source)) {
            DoCallbacksLoading();
        } else if(!is_local && XML.LoadObjectText<XmlProperty>(ref properties, source)) {
            DoCallbacksLoading();
        } else {
            setLog += "Error loading XML.";
        }
        if(DEBUG) Debug.Log(setLog);
    }
    public void OnErrorXmlEvent(string error_message) {
        string setLog = string.Format("[ {0} ] {1}( {2} ):\n{3}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name, xml_url, error_message);
        if(DEBUG) Debug.LogError(setLog);
    }

    // Loading AssetBundle
    public void OnLoadingAssetBundleEvent() {
        string setLog = string.Format("[ {0} ] {1}()", this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
        if(DEBUG) Debug.Log(setLog);
    }
    public void OnLoadedAssetBundleEvent(AssetBundle source_bundle, int size) {
        string setLog = string.Format("[ {0} ] {1}( {2} )", this.GetType().Name, MethodInfo.GetCurrentMethod().Name, size);
        assetBundle = source_bundle;
        // isLoaded is set before the success callbacks so handlers already see the bundle as
        // loaded.
        this.size = size;
        isLoaded = true;
        DoCallbacksSuccessful();
        if(DEBUG) Debug.Log(setLog);
    }
    public void OnErrorAssetBundleEvent(string error_message) {
        string setLog = string.Format("[ {0} ] {1}( {2} ):\n{3}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name, url, error_message);
        // Failure leaves assetBundle and isLoaded unchanged; only the targets are informed.
        DoCallbacksFailure();
        if(DEBUG) Debug.LogError(setLog);
    }

    // Loading Images
    public void OnLoadingImageEvent() {
        string setLog = string.Format("[ {0} ] {1}()", this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
        if(DEBUG) Debug.Log(setLog);
    }
    public void OnLoadedImageEvent(AssetBundle source_bundle, int size) {
        string setLog = string.Format("[ {0} ] {1}( {2} )", this.GetType().Name, MethodInfo.GetCurrentMethod().Name, size);
        if(DEBUG) Debug.Log(setLog);
    }
    public void OnErrorImageEvent(string error_message) {
        string setLog = string.Format("[ {0} ] {1}( {2} ):\n{3}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name, url, error_message);
        if(DEBUG) Debug.LogError(setLog);
    }

    // Wrapper for DoCallbackLoading() for each callback object.
    public void DoCallbacksLoading() {
        // Iterates the current list by index, so each registered target receives one call per
        // event.
        for(int i = 0; i < m_targetObjs.Count; i++) {
            DoCallbackLoading(m_targetObjs[i]);
        }
    }
    // Tells the Asset Handler that this asset is being loaded
    public void DoCallbackLoading(GameObject target_obj) {
        // Unity reports destroyed GameObjects as equal to null, so removed targets are skipped
        // instead of throwing.
        if(target_obj == null) return;
        AssetHandler asset_handler = target_obj.GetComponent<AssetHandler>();
        // Targets without an AssetHandler component are ignored silently.
        if(asset_handler != null) {
            asset_handler.AssetIsLoading(this);
        }
    }
    // Wrapper for DoCallbackSuccessful() for each callback object.
    public void DoCallbacksSuccessful() {
        for(int i = 0; i < m_targetObjs.Count; i++) {
            DoCallbackSuccessful(m_targetObjs[i]);
        }
    }
    // Tells the Asset Handler that the asset has been successfully loaded
    public void DoCallbackSuccessful(GameObject target_obj) {
        if(target_obj == null) return;
        AssetHandler asset_handler = target_obj.GetComponent<AssetHandler>();
        if(asset_handler != null) {
            asset_handler.AssetLoaded(this);
        }
    }

    // Wrapper for DoCallbackFailure() for each callback object.
    public void DoCallbacksFailure() {
        for(int i = 0; i < m_targetObjs.Count; i++) {
            DoCallbackFailure(m_targetObjs[i]);
        }
    }
    // Tells the Asset Handler that the asset download failed
    public void DoCallbackFailure(GameObject target_obj) {
        if(target_obj == null) return;
        AssetHandler asset_handler = target_obj.GetComponent<AssetHandler>();
        if(asset_handler != null) {
            asset_handler.AssetLoadFailed(this);
        }
    }
}
