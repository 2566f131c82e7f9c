using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System;

/// <summary>
/// Holds the buttons of one menu screen and drives them as a group: button_list feeds the Buttons_*
/// transitions and ToggleButtons, while ProcessButton picks an action from the pressed object's
/// name.
/// </summary>
public class Menu_State : MonoBehaviour
{
    public float onEnableTimedDisableClicks;
    public float onDisableTimedDisableClicks;
    public GameObject[] populate_active_list;
    public GameObject[] populate_inactive_list;

    /// <summary>
    /// Default transition speed, passed to Buttons_Off by OnAwake.
    /// </summary>
    public float speed = 1;
    public List<GameObject> button_list = new List<GameObject>();
    public List<GameObject> inactive_button_list = new List<GameObject>();

    [ContextMenu("Help")]
    public virtual void Context_Help()
    {
        // The page is named after the base class, not this one, so every direct subclass of
        // Menu_State opens the Menu_State page.
        Application.OpenURL("http://solrivel.wiki/index.php/" +
                                        GetType().BaseType.Name);
    }

    /// <summary>
    /// Disables this component first, then plays the off transition on every button at the field
    /// speed; this is a public virtual method, not Unity's Awake, so it runs only when something
    /// calls it.
    /// </summary>
    public virtual void OnAwake()
    {
        string prefix = String.Format(
                "{0}.{1}():\n", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);

        this.enabled = false;
        Buttons_Off(speed);
        if (MenuSystem.DEBUG)
        {
            Debug.Log(prefix);
        }
    }

    public virtual void OnEnable()
    {
        string prefix = String.Format(
                "{0}.{1}():\n", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
    }

    public virtual void OnDisable()
    {
        // Leaves early when the menu container is missing or inactive in the hierarchy.
        if (MenuSystem.GetContainer() == null ||
                !MenuSystem.GetContainer().activeInHierarchy) { return; }

        string prefix = String.Format(
                "{0}.{1}():\n", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
    }


    /// <summary>
    /// Coroutine, so it must be started with StartCoroutine: after wait_delay seconds of scaled
    /// time it hides the given buttons and blocks their presses through ToggleButtons(buttons,
    /// false, false).
    /// </summary>
    IEnumerator HideButtons(float wait_delay, GameObject[] buttons)
    {        
        yield return new WaitForSeconds(wait_delay);
        if (MenuSystem.DEBUG) { Debug.Log("Hiding buttons!");  }
        ToggleButtons(buttons, false, false);
    }

    public virtual void Update()
    {

    }
        
    /// <summary>
    /// Applies both states to each entry in order; null entries are skipped, not removed.
    /// </summary>
    public void    SetGUIStates( List<GameObject> _list, bool _canInteract, bool _isEnabled)
    {
        foreach (GameObject _obj in _list)
        {
            if (_obj == null) { continue; }

            SetActiveState(_obj, _canInteract);
            SetEnabledState(_obj, _isEnabled);
        }
    }

    /// <summary>
    /// For each non-null parent, appends every child that has a GUI_Object; the list is never
    /// cleared, so calling twice with the same parents adds each child twice.
    /// </summary>
    public void  PopulateList(GameObject[] _PopulateList, List<GameObject> _list)
    {
        foreach (GameObject _parentObj in _PopulateList)
        {
            if (_parentObj != null)
            {
                GameObject[] _children = _parentObj.GetAllChildren();
                if (_children.Length > 0)
                {
                    foreach (GameObject _child in _children )
                    {
                        if (_child.gameObject.GetComponent<GUI_Object>() != null)
                        {                            
                            _list.Add(_child.gameObject);
                        }
                    }
                }
            }
        }
    }

    public void    SetActiveState(GameObject _obj, bool _canInteract)
    {
        if (_obj != null &&
            _obj.gameObject.GetComponent<GUI_Object>() != null)
        {
        }
    }

    /// <summary>
    /// Only one path runs, by priority: a GUI_Object wins, then a SOLRIVEL.UIObject, and only an
    /// object with neither has its active flag set.
    /// </summary>
    public void    SetEnabledState(GameObject _obj, bool _isEnabled)
    {
        if (_obj == null) { return; }

        GUI_Object     _guiObj  = _obj.gameObject.GetComponent<GUI_Object    >();
        SOLRIVEL.UIObject _uiObj   = _obj.gameObject.GetComponent<SOLRIVEL.UIObject>();

        if (_guiObj != null)
        {
            _guiObj.enabled = _isEnabled;
            _guiObj.SetTransitionActive(_isEnabled);
        }
        else if (_uiObj != null)
        {
            // bool.ToString() passes the state as "True" or "False".
            _uiObj.SetState(_isEnabled.ToString());
        }
        else
        {
            _obj.gameObject.SetActive(_isEnabled);
        }
    }

    /// <summary>
    /// Flips the GUI_Object's enabled flag and returns the new value, so false means either no
    /// GUI_Object was found or it was just switched off.
    /// </summary>
    public bool ToggleGUIObject(GameObject _obj)
    {
        bool toggleReturn = false;
        if (_obj != null &&
                _obj.gameObject.GetComponent<GUI_Object>() != null)
        {
            _obj.gameObject.GetComponent<GUI_Object>().enabled = !(_obj.gameObject.GetComponent<GUI_Object>().enabled);
            toggleReturn = _obj.gameObject.GetComponent<GUI_Object>().enabled;
        }

        return toggleReturn;
    }

    public virtual void ToggleButtons(bool show_button, bool active)
    {
        // Copies button_list into an array so the array overload can walk it.
        ToggleButtons(button_list.ToArray(), show_button, active);
    }

    public virtual void ToggleButtons(GameObject[] buttons, bool show_button, bool active)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i] == null) { continue; }

            // Visibility and pressability are set separately: with show_button true and active
            // false, a button is visible but refuses presses.
            buttons[i].SetActive(show_button);

            Menu_Button button = buttons[i].GetComponent<Menu_Button>();

            if (button != null)
            {
                button.SetCanBePressed(active);
            }
        }
    }

    /// <summary>
    /// Buttons_Off, Buttons_In, Buttons_On and Buttons_Out share one pattern: skip nulls and call
    /// the matching Menu_Button transition with speed and an empty string. Off and In ignore
    /// objects without a Menu_Button.
    /// </summary>
    public virtual void Buttons_Off(float speed = 1f)
    {
        foreach (GameObject _obj in button_list)
        {
            if (_obj == null) { continue; }

            Menu_Button _button = _obj.GetComponent< Menu_Button >();

            if (_button == null) { continue; }

            _button.Button_Off(speed, string.Empty);
        }
    }

    public virtual void Buttons_In(float speed = 1f)
    {
        foreach (GameObject _obj in button_list)
        {
            if (_obj == null) { continue; }

            Menu_Button _button = _obj.GetComponent<Menu_Button>();

            if (_button == null) { continue; }

            _button.Button_In(speed, string.Empty);
        }
    }

    public virtual void Buttons_On(float speed = 1f)
    {
        foreach (GameObject _obj in button_list)
        {
            if (_obj == null) { continue; }

            Menu_Button _button = _obj.GetComponent<Menu_Button>();

            // Unlike Buttons_Off and Buttons_In, an object without a Menu_Button is still shown
            // directly.
            if (_button == null)
            {
                _obj.SetActive(true);
                continue;
            }

            _button.Button_On(speed, string.Empty);
        }
    }

    public virtual void Buttons_Out(float speed = 1f)
    {
        foreach (GameObject _obj in button_list)
        {
            if (_obj == null) { continue; }

            Menu_Button _button = _obj.GetComponent<Menu_Button>();

            if (_button == null)
            {
                // Objects without a Menu_Button are hidden at once, with no transition.
                _obj.SetActive(false);
                continue;
            }

            _button.Button_Out(speed, string.Empty);
        }
    }

    public virtual void ProcessButton(GameObject pressed_button_obj, RaycastHit hit)
    {
        // Reads pressed_button_obj.name here, so a null argument throws before any case is
        // checked.
        string prefix = String.Format("{0}.{1}({2}):\n", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, pressed_button_obj.name);

        if (MenuSystem.DEBUG) { Debug.Log(prefix); }

        // The name is lower-cased first, so "UI_Exit" or "ui_exit" both match; any other name does
        // nothing here.
        switch (pressed_button_obj.name.ToLower())
        {            
            #region Basic Applcation Exit
            case "ui_exit":
                {
                    // Application.Quit has no effect while running in the Unity editor.
                    Application.Quit();
                    break;
                }
            #endregion
        }
    }
}
