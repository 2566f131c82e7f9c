/*
 * Shows the build version, taken from GameController.properties["_version"] between a prefix and
 * suffix, in Text components. Awake subscribes OnLoaded to GameController.onLoaded and OnDestroy
 * removes it, so each load event refreshes the text through UpdateBuildInfo. Start writes the
 * plain version to this object's own Text. UpdateBuildInfo writes it, with optional extra info, to
 * this object and to every Text in build_info_obj_list, but only when enable_build_info is on.
 * LateUpdate shows those objects while the key and both modifier keys are held, and hides them
 * once released.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildVersion : UnitySingleton<BuildVersion>
{
    public bool enable_build_info = false;
    public bool showing_build_info = false;

    public GameObject[] build_info_obj_list;

    public KeyCode show_build_info_key_mod = KeyCode.LeftAlt;
    public KeyCode show_build_info_key_mod2 = KeyCode.LeftShift;

    public KeyCode show_build_info_key = KeyCode.V;

    public string version_prefix = "v";
    public string version_suffix = string.Empty;

    [ContextMenu("Help")]
    void Context_Help()
    {
        HelpSystem.OpenURL(GetType().Name);
    }

    public override void Awake()
    {
        GameController.onLoaded += this.OnLoaded;

        base.Awake();
    }

    public override void OnDestroy()
    {
        // Unsubscribing here stops the static event from keeping a reference to a destroyed
        // component.
        GameController.onLoaded -= this.OnLoaded;
        base.OnDestroy();
    }

    // Use this for initialization
    void Start()
    {
        Text text = GetComponent<Text>();

        if(text != null)
        {
            text.text = version_prefix + GameController.properties["_version"] + version_suffix;
        }
    }

    void OnLoaded()
    {
        if(DEBUG == true)
        {
            Debug.Log(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        UpdateBuildInfo();
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if(Instance == null) { return; }
#pragma warning disable 112

        if(Instance.build_info_obj_list == null) { return; }
        if(Instance.build_info_obj_list.Length <= 0) { return; }

        // All three keys must be held in the same frame. Releasing any one falls to the branch
        // below, which hides the objects once and clears the flag so later frames skip that loop.
        if(this.enable_build_info == true && Input.GetKey(show_build_info_key) == true && Input.GetKey(show_build_info_key_mod) == true && Input.GetKey(show_build_info_key_mod2) == true)
        {
            showing_build_info = true;
            foreach(GameObject build_info_obj in build_info_obj_list)
            {
                build_info_obj.SetActive(true);
            }
        }
        else if(showing_build_info == true)
        {
            showing_build_info = false;
            foreach(GameObject build_info_obj in build_info_obj_list)
            {
                build_info_obj.SetActive(false);
            }
        }
#pragma warning restore 112
    }

    public static void UpdateBuildInfo(string extra_info = "")
    {
        if(Instance == null) { return; }

        if(DEBUG == true)
        {
            Debug.Log("UpdateBuildInfo( " + Instance.enable_build_info + " )", Instance.gameObject);
        }
        if(Instance.enable_build_info == false) { return; }

        string build_info = Instance.version_prefix + GameController.properties["_version"] + Instance.version_suffix;

        // Example: prefix "v", version 1.2 and extra "debug" yield "v1.2 | debug".
        if(extra_info != string.Empty)
        {
            build_info += " | " + extra_info;
        }

        if(Instance.build_info_obj_list.Length > 0)
        {
            foreach(GameObject build_info_obj in Instance.build_info_obj_list)
            {
                // Unassigned slots are skipped, and objects without a Text only log a warning.
                if(build_info_obj == null) { continue; }

                Text text = build_info_obj.GetComponent<Text>();

                if(text != null)
                {
                    text.text = build_info;
                }
                else
                {
                    Debug.LogWarning(build_info_obj.name + " has no Text component.", build_info_obj);
                }
            }
        }

        Text main_text = Instance.gameObject.GetComponent<Text>();

        if(main_text != null)
        {
            main_text.text = build_info;
        }
    }
}
