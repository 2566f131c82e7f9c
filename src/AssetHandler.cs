/*
 * Attaches a downloadable asset to a placeholder GameObject and shows a coloured box in its place
 * while the asset loads. Start asks ResourceHandler5 for the asset, either at once or after a
 * delay. AssetIsLoading, AssetLoaded and AssetLoadFailed take the requested ResourceItem and copy
 * its properties, build the box and timer, instantiate the prefab as a child, or mark the holder
 * as failed. The properties collection carries width, height and offset values between
 * UpdateDimensions/UpdateOffset and CreateLoadingBox, and can be saved to or loaded from XML.
 * m_meshr is set by CreateLoadingBox; SetColor and SetBoxColor need it to tint the box.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;

public class AssetHandler : MonoBehaviour
{
    /// <summary>
    /// Picks which fill and border colour pair SetColor applies; None hides the box renderer
    /// instead of tinting it.
    /// </summary>
    public enum BoxState
    {
        None,
        Loading,
        Selected,
        Caution,
        Warning,
        Error
    }

    public GameObject asset_obj;

    public bool DEBUG = false;

    /// <summary>
    /// The default of -1 makes Start do nothing, so a load only begins on its own once this is set
    /// to 0 or more.
    /// </summary>
    public float m_waitDelay = -1;

    public string m_assetName = string.Empty;

    public string m_assetPath = string.Empty;

    [XmlProperty("Property", "Value")]
    public XmlProperty properties = new XmlProperty();

    public GameObject[] m_ignoreDimensionObjects;

    public bool m_showLoadingBox = false;

    public Material m_material = null;

    /// <summary>
    /// Set true by AssetIsLoading and cleared by AssetLoaded on success or by AssetLoadFailed.
    /// </summary>
    public bool m_isLoading = false;

    public bool m_isDead = false;

    /// <summary>
    /// Set by CreateLoadingBox once a box mesh exists; AssetLoaded checks it so a box is always
    /// built, then hidden, after a successful load.
    /// </summary>
    public bool m_hasLoadingBox = false;

    /// <summary>
    /// When true, CheckHeight lifts the holder so the bottom of its bounds is not below its pivot
    /// height.
    /// </summary>
    public bool m_autoRaise = false;

    public Vector3 m_boxSize = Vector3.one;

    public Vector3 m_boxOffset = Vector3.zero;

    public float m_boxBorderThickness = 0.02f;

    /// <summary>
    /// Used for all four sides of the box's border UV inset.
    /// </summary>
    public int m_boxBorderUV = 1;

    /// <summary>
    /// Fraction of the box's smallest side used as the timer's uniform scale.
    /// </summary>
    public float m_timerScale = 0.75f;

    public Color m_colorLoading = new Color(1f, 1f, 1f, 0.2f);

    public Color m_colorLoadingBorder = new Color(1f, 1f, 1f, 0.5f);

    public Color m_colorSelected = new Color(0.1254902f, 0.7411765f, 0.6352941f, 0.07843138f);

    public Color m_colorSelectedBorder = new Color(0.1411765f, 0.8431373f, 0.7254902f, 0.3137255f);

    public Color m_colorCaution = new Color(1f, 1f, 0f, 0.2f);

    public Color m_colorCautionBorder = new Color(1f, 1f, 0f, 0.5f);

    public Color m_colorWarning = new Color(0.9779412f, 0.3875379f, 0f, 0.2f);

    public Color m_colorWarningBorder = new Color(0.9779412f, 0.3875379f, 0f, 0.5f);

    public Color m_colorError = new Color(1f, 0f, 0f, 0.2f);

    public Color m_colorErrorBorder = new Color(1f, 0f, 0f, 0.5f);

    public MeshRenderer m_meshr;

    public CreateBox5 m_box;

    public GameObject m_timer;

    [ContextMenu("Help")]  
    void Context_Help()
    {
        // Opens help for this component, looked up by its runtime class name.
        HelpSystem.OpenURL(GetType().Name);
    }

    // Use this for initialization
    void Start ()
    {
        // Any value other than exactly -1 goes on to load; a negative value such as -0.5 is not
        // greater than 0, so it loads at once.
        if(m_waitDelay == -1)
        {
            return;
        }

        if (m_assetName != string.Empty)
        {
            if(m_waitDelay > 0)
            {
                // Started by name, so StopCoroutine with the same name can cancel a pending
                // delayed load.
                StartCoroutine("DelayLoadAssetBundle", m_waitDelay);
            }
            else
            {
                ResourceHandler5.GetAsset(m_assetName, gameObject, m_assetPath);
            }
        }
        else
        {
            Debug.LogWarning("[ " + gameObject.name + " ] Start(): No assetName specified.", gameObject);
        }
    }

    // <summary>
    // This gets the bounds of the asset, ignoring objects specified in the m_ignoreDimensionObjects array.
    // </summary>
    public Vector3 UpdateDimensions()
    {
        // Full bounds are taken first; they are only replaced when there is a non-empty ignore
        // list.
        Vector3 size = gameObject.GetBounds(BoundsType.size);

        if (m_ignoreDimensionObjects != null)
        {
            if (m_ignoreDimensionObjects.Length > 0)
            {
                size = gameObject.GetBounds(BoundsType.size, true, false, false, false, m_ignoreDimensionObjects);
            }
        }

        // Stored as strings because CreateLoadingBox reads them back through ToFloat to size the
        // box.
        properties["width"] = size.x.ToString();
        properties["height"] = size.y.ToString();
        properties["depth"] = size.z.ToString();

        return size;
    }

    // <summary>
    // This gets the offset for the bounds of the asset, ignoring objects specified in the m_ignoreDimensionObjects array.
    // </summary>
    public Vector3 UpdateOffset()
    {
        Vector3 bounds_offset = gameObject.GetBounds(BoundsType.center) ;

        if (m_ignoreDimensionObjects != null)
        {
            if (m_ignoreDimensionObjects.Length > 0)
            {
                bounds_offset = gameObject.GetBounds(BoundsType.center, true, false, false, false, m_ignoreDimensionObjects);
            }
        }

        // The bounds centre is turned into an offset from the pivot, and CreateLoadingBox uses it
        // as the box offset. For example, a centre of (2, 1.5, 0) with the pivot at (2, 0, 0)
        // gives an offset of (0, 1.5, 0).
        Vector3 offset = bounds_offset - transform.position;

        properties["offset_x"] = offset.x.ToString();
        properties["offset_y"] = offset.y.ToString();
        properties["offset_z"] = offset.z.ToString();

        return offset;
    }

    public bool SaveXML(string target_file = "")
    {
        // An empty argument falls back to the file name held in the properties.
        if(target_file == string.Empty)
        {
            target_file = properties.xml_savefile;
        }

        if(XML.SaveObject(properties, target_file))
        {
            return true;
        }

        return false;
    }

    public bool LoadXML(string target_file = "")
    {
        if (target_file == string.Empty)
        {
            target_file = properties.xml_savefile;
        }

        // Passed by ref so a successful load can replace the whole properties object.
        if (XML.LoadObject(ref properties, target_file))
        {
            return true;
        }

        return false;
    }

    public string SaveXMLText()
    {
        string target_text = string.Empty;

        // The text is returned whether or not saving succeeded; only the log message differs.
        if(XML.SaveObjectText(properties, out target_text))
        {
            Debug.Log("Saved XML to text.", gameObject);
        }
        else
        {
            Debug.LogError("Error saving XML to text.", gameObject);
        }

        return target_text;
    }

    public void LoadXMLText(string source_text = "")
    {
        if (XML.LoadObjectText(ref properties, source_text))
        {
            Debug.Log("Successfully loaded XML text to properties.", gameObject);
        }
        else
        {
            Debug.LogError("Error loading XML text to properties.", gameObject);
        }
    }

    private IEnumerator DelayLoadAssetBundle(float wait_delay)
    {
        if(DEBUG)
        {
            Debug.Log("[ " + gameObject.name + " ] Waiting for " + wait_delay + " seconds...", gameObject);
        }

        // The wait uses scaled time, so a time scale of zero holds the load back.
        yield return new WaitForSeconds(wait_delay);

        if(DEBUG)
        {
            Debug.Log("[ " + gameObject.name + " ] Loading assetbundle '" + m_assetName + "'...", gameObject);
        }

        ResourceHandler5.GetAsset(m_assetName, gameObject, m_assetPath);
    }

    public void AssetIsLoading(ResourceItem item)
    {
        string summary = string.Format("[ {0} ] {1}( {2}, {3} ): ", gameObject.name, MethodBase.GetCurrentMethod().Name, item.name, item.size);

        m_isLoading = true;

        // Replaces any properties set beforehand with a fresh collection built from the item's
        // items, so the box is sized from the resource's values.
        properties = new XmlProperty(item.properties.items);

        if(m_showLoadingBox)
        {
            CreateLoadingBox(item);
        }

        // Runs after the box is created, so any lift also carries the box and timer with the
        // holder.
        CheckHeight();

        if (DEBUG)
        {
            Debug.Log(summary, gameObject);
        }        
    }

    private void CheckHeight()
    {
        if(!m_autoRaise)
        {
            return;
        }

        string summary = string.Format("[ {0} ] {1}( ):\n", gameObject.name, MethodBase.GetCurrentMethod().Name);
        // The summary is only logged when DEBUG is on, but it is always built.
        summary += "Pivot: " + transform.position + "\n";

        // Bounds are read in world space. For example, with the pivot at y = 0 and min.y = -0.5,
        // the lift is (0, 0.5, 0), which puts the bottom at y = 0. The -0.02 tolerance ignores
        // tiny overlaps.
        Vector3 min = gameObject.GetBounds(BoundsType.minimum);
        {
            summary += "Min: " + min + "\n";
            if (min.y < -0.02f)
            {
                Vector3 reposition = transform.position - min;
                // Only the vertical part is kept, so the object is raised without any sideways
                // shift.
                reposition.x = 0;
                reposition.z = 0;

                summary += "** Repositioning, offset = " + reposition + "\n";

                // Draws the lift vector as a debug aid before the move is applied.
                transform.position.DrawNormal(reposition, Vector3.forward, Color.magenta, 0f, 0.2f);

                transform.position += reposition;
            }
        }

        if (DEBUG)
        {
            Debug.Log(summary, gameObject);
        }
    }

    public void AssetLoaded(ResourceItem item)
    {
        string summary = string.Format("[ {0} ] {1}( {2}, {3} ): ", gameObject.name, MethodBase.GetCurrentMethod().Name, item.name, item.size);
        // Stays true on every failure path, so any unsuccessful branch logs the summary as a
        // warning.
        bool warn = true;

        // Save original position	
        Vector3 original_position = transform.position;
        Quaternion original_rotation = transform.rotation;
        Vector3 original_scale = transform.localScale;

        // Resetting the holder to the origin with no rotation and unit scale means the prefab is
        // instantiated and parented with an identity local pose. Restoring the saved transform
        // afterwards then carries the child into place.
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
        transform.localScale = Vector3.one;

        if (item.assetBundle != null)
        {
            if (item.isLoaded)
            {
                GameObject prefab_obj = item.assetBundle.LoadAsset(item.name, typeof(GameObject)) as GameObject;

                if (prefab_obj != null)
                {
                    // Instantiated at the holder's current position and rotation, which are the
                    // origin and identity at this point.
                    asset_obj = Instantiate(prefab_obj, gameObject.transform.position, gameObject.transform.rotation) as GameObject;

                    if (asset_obj != null)
                    {
                        summary += "Instantiating to scene";

                        asset_obj.transform.parent = transform;

                        // Copy resource properties to this object
                        if (properties.Count == 0)
                        {
                            properties = new XmlProperty(item.properties.items);
                        }

                        if(!m_hasLoadingBox)
                        {
                            if (DEBUG)
                            {
                                Debug.LogWarning("[ " + gameObject.name + " ] AssetLoaded(): Box required but not made, making...", gameObject);
                            }
                            // Building the box here ensures m_meshr and m_box exist for later
                            // SetColor and SetSelection calls, even though the box is hidden
                            // straight away.
                            CreateLoadingBox(item);
                        }

                        DisableLoadingBox();
                        DisableTimer();

                        m_isLoading = false;

                        warn = false;
                    }
                    else
                    {
                        summary += "Unable to instantiate AssetBundle into scene.";
                    }
                }
                else
                {
                    summary += "Unable to load asset named " + item.name;
                }
            }
            else
            {
                summary += "item not loaded.";
            }
        }
        else
        {
            summary += "AssetBundle = <null>";
        }

        summary += "\n";

        // Reset original position
        transform.position = original_position;
        transform.rotation = original_rotation;
        transform.localScale = original_scale;

        CheckHeight();
        // Hides the box renderer if it exists with the expected shader; on failure paths the box
        // is hidden too.
        SetColor(BoxState.None);

        if(warn)
        {
            Debug.LogWarning(summary, gameObject);            
        }

        if (DEBUG)
        {
            Debug.Log(summary, gameObject);
        }
    }

    public void AssetLoadFailed(ResourceItem item)
    {
        string summary = string.Format("[ {0} ] {1}( {2}, {3} ): ", gameObject.name, MethodBase.GetCurrentMethod().Name, item.name, item.size);

        m_isLoading = false;
        // Marks the holder as permanently failed and tints its box with the error colours, if a
        // box renderer exists.
        m_isDead = true;

        SetColor(BoxState.Error);

        if (DEBUG)
        {
            Debug.LogWarning(summary, gameObject);
        }
    }

    public void CreateLoadingBox(ResourceItem item)
    {
        if(DEBUG)
        {
            Debug.Log("[ " + gameObject.name + " ] CreateLoadingBox( " + item.name + " )", gameObject);
        }

        // Reuses an existing MeshRenderer if one is present, and gives it the item's loading box
        // material with shadows off.
        m_meshr = gameObject.GetOrAddComponent<MeshRenderer>();
        if(m_meshr != null)
        {
            m_meshr.material = item.loadingbox_material;
            m_meshr.receiveShadows = false;
            m_meshr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            m_meshr.enabled = true;
        }
        else
        {
            Debug.LogWarning("No MeshRenderer", gameObject);
            // Returning here also skips the timer, since there is no box to size it from.
            return;
        }

        m_box = gameObject.GetOrAddComponent<CreateBox5>();
        if(m_box)
        {
            // Box size and offset come from the properties written by UpdateDimensions and
            // UpdateOffset, or copied from the resource.
            m_boxSize = new Vector3(properties["width"].ToFloat(), properties["height"].ToFloat(), properties["depth"].ToFloat());
            m_boxOffset = new Vector3(properties["offset_x"].ToFloat(), properties["offset_y"].ToFloat(), properties["offset_z"].ToFloat());

            // Each axis is clamped to at least 0.2 and then padded by 0.02. For example, a width
            // of 0.1 becomes 0.22, and a width of 1.5 becomes 1.52.
            float min_size = 0.2f;
            if (m_boxSize.x < min_size)
            {
                m_boxSize.x = min_size;
            }

            if (m_boxSize.y < min_size)
            {
                m_boxSize.y = min_size;
            }

            if (m_boxSize.z < min_size)
            {
                m_boxSize.z = min_size;
            }

            m_boxSize += new Vector3(0.02f, 0.02f, 0.02f);

            m_box.size = m_boxSize;
            m_box.anchor = TextAnchor.MiddleCenter;
            m_box.offset = m_boxOffset;
            m_box.border = new RectOffsetFloat(m_boxBorderThickness, m_boxBorderThickness, m_boxBorderThickness, m_boxBorderThickness);
            m_box.border_uv = new RectOffset(m_boxBorderUV, m_boxBorderUV, m_boxBorderUV, m_boxBorderUV);
            m_box.bottom_faces_up = true;
            m_box.Create();
            m_hasLoadingBox = true;
        }
        else
        {
            Debug.LogWarning(gameObject.name + ".CreateBox5() not found.", gameObject);
            return;
        }

        // The timer is sized from m_box, so it must be created after the box.
        CreateTimer(item);
    }

    public void DisableLoadingBox()
    {
        if(m_meshr != null)
        {
            m_meshr.enabled = false;
        }
    }

    public void SetColor(BoxState state)
    {
        string summary = string.Format("[ {0} ] {1}( {2} ): ", gameObject.name, MethodBase.GetCurrentMethod().Name, state);

        // Failures are only logged when DEBUG is on; otherwise the call silently does nothing.
        if (m_meshr == null)
        {
            summary += "Unable to find MeshRenderer.";

            if (DEBUG)
            {
                Debug.LogError(summary, gameObject);
            }

            return;
        }

        // The colour properties set in SetBoxColor belong to this border shader, so any other
        // shader leaves the box untouched.
        if (m_meshr.material.shader.name != "SOLRIVEL/BoxBorder")
        {
            summary += "Incorrect shader on the material, requires the 'SOLRIVEL/BoxBorder' shader.";

            if (DEBUG)
            {
                Debug.LogError(summary, gameObject);
            }

            return;
        }

        switch(state)
        {
            case BoxState.None:
                m_meshr.enabled = false;
                break;
            case BoxState.Loading:
                m_meshr.enabled = true;
                SetBoxColor(m_colorLoading, m_colorLoadingBorder);
                break;
            case BoxState.Selected:
                m_meshr.enabled = true;
                SetBoxColor(m_colorSelected, m_colorSelectedBorder);
                break;
            case BoxState.Caution:
                m_meshr.enabled = true;
                SetBoxColor(m_colorCaution, m_colorCautionBorder);
                break;
            case BoxState.Warning:
                m_meshr.enabled = true;
                SetBoxColor(m_colorWarning, m_colorWarningBorder);
                break;
            case BoxState.Error:
                m_meshr.enabled = true;
                SetBoxColor(m_colorError, m_colorErrorBorder);
                break;
        }

        if (DEBUG)
        {
            summary += "Color set for " + state;
            Debug.Log(summary, gameObject);
        }
    }

    public void SetBoxColor(Color color, Color border_color)
    {
        // Needs m_meshr to be set; every material on the renderer receives both the fill and the
        // border colour.
        string summary = string.Format("[ {0} ] {1}( {2}, {3} ): {4} materials ", gameObject.name, MethodBase.GetCurrentMethod().Name, color, border_color, m_meshr.materials.Length);

        for(int i = 0; i < m_meshr.materials.Length; i++)
        {
            m_meshr.materials[i].SetColor("_Color", color);
            m_meshr.materials[i].SetColor("_BorderColor", border_color);
        }

        if (DEBUG)
        {
            Debug.Log(summary, gameObject);
        }
    }

    public void CreateTimer(ResourceItem item)
    {
        // The item's own timer prefab is used first, then the ResourceHandler5 singleton's; if
        // neither exists, no timer is made and m_timer keeps its old value.
        if(item.loadingbox_timer != null)
        {
            m_timer = Instantiate(item.loadingbox_timer, transform.position, transform.rotation) as GameObject;
        }
        else if(UnitySingleton<ResourceHandler5>.Instance != null)
        {
            if(UnitySingleton<ResourceHandler5>.Instance.m_timerObject != null)
            {
                m_timer = Instantiate(UnitySingleton<ResourceHandler5>.Instance.m_timerObject, transform.position, transform.rotation) as GameObject;
            }
            else
            {
                return;
            }
        }
        else
        {
            return;
        }

        // Keeps the world position and rotation when parenting, so the timer stays centred on the
        // holder.
        m_timer.transform.SetParent(transform, true);

        // Uses the smallest box side. For example, a box of (1.02, 0.52, 2.02) with m_timerScale
        // 0.75 gives a scale of 0.52 × 0.75 = 0.39.
        float scale = m_box.size.x;

        if (m_box.size.y < scale)
        {
            scale = m_box.size.y;
        }

        if (m_box.size.z < scale)
        {
            scale = m_box.size.z;
        }

        scale *= m_timerScale;
        m_timer.transform.localScale = new Vector3(scale, scale, scale);

        FaceCamera face_camera = m_timer.GetComponent<FaceCamera>();
        if(face_camera != null)
        {
            // Points the timer's camera-facing component at this holder.
            face_camera.m_targetObject = gameObject;
        }
    }

    public void DisableTimer()
    {
        if(m_timer == null)
        {
            return;
        }

        // The timer is deactivated rather than destroyed.
        m_timer.SetActive(false);
    }

    public void SetSelection(bool is_selected)
    {
        string summary = string.Format("[ {0} ] {1}( {2} ): ", gameObject.name, MethodBase.GetCurrentMethod().Name, is_selected);

        // Unlike SetColor, this does not check m_meshr or its shader; it applies the selected
        // colours directly.
        if (is_selected)
        {
            m_meshr.enabled = true;
            SetBoxColor(m_colorSelected, m_colorSelectedBorder);
            summary += EnableRotateGizmo();

            if (DEBUG)
            {
                Debug.Log(summary, gameObject);
            }
        }
        else
        {
            m_meshr.enabled = false;
            summary += DisableRotateGizmo();

            if (DEBUG)
            {
                Debug.Log(summary, gameObject);
            }
        }
    }

    public string EnableRotateGizmo()
    {
        string summary = string.Format("{0}( ", MethodBase.GetCurrentMethod().Name);

        summary += "): Designer not implemented, skipping";
        return summary;
    }

    public string DisableRotateGizmo()
    {
        string summary = string.Format("{0}( ", MethodBase.GetCurrentMethod().Name);

        summary += "): Designer not implemented, skipping";
        return summary;
    }
}
