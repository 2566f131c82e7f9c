using System;
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Console singleton class
/// </summary>
public class Console : UnitySingleton<Console>
{
    /// <summary>
    /// Flag that stores if the instance has been initialized
    /// </summary>
    [Tooltip("Flag that stores if the instance has been initialized")]
    public bool m_isInitialized;

    /// <summary>
    /// Stop updating the output scroller with new logs
    /// </summary>
    [Tooltip("Stop updating the output scroller with new logs")]
    public bool m_freezeLog;

    /// <summary>
    /// Scroller to display the lof history
    /// </summary>
    [Tooltip("Scroller to display the lof history")]
    public ScrollRect m_scrollRect;

    /// <summary>
    /// Text display to show the log history
    /// </summary>
    [Tooltip("Text display to show the log history")]
    public Text m_textOutput;

    /// <summary>
    /// Input field where commands may be input
    /// </summary>
    [Tooltip("Input field where commands may be input")]
    public InputField m_inputField;

    /// <summary>
    /// Number of characters that are currently in the log history
    /// </summary>
    [Tooltip("Number of characters that are currently in the log history")]
    public int m_characterCount;

    /// <summary>
    /// Collection of logs that stores the log history
    /// </summary>
    [Tooltip("Collection of logs that stores the log history")]
    public List<string> m_logHistory = new List<string>();

    /// <summary>
    /// Number of lines that may be stored in the log history
    /// </summary>
    [Tooltip("Number of lines that may be stored in the log history")]
    public int m_logSize = 250;

    /// <summary>
    /// Open help page for this system
    /// </summary>
    [ContextMenu("Help")]
    void Context_Help()
    {
        HelpSystem.OpenURL(this.GetType().Name);
    }

    /// <summary>
    /// Called on Awake
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        DEBUG = m_debug;
    }

    /// <summary>
    /// Called on enable
    /// </summary>
    void OnEnable()
    {
        string message = string.Format("[ {0} ] {1}():", this.GetType().Name, MethodBase.GetCurrentMethod().Name);

        // Process Instructions
        Initialize();

        Debug.Log(message, this.gameObject);
    }

    /// <summary>
    /// Called on disable
    /// </summary>
    void OnDisable()
    {
        string message = string.Format("[ {0} ] {1}():", this.GetType().Name, MethodBase.GetCurrentMethod().Name);

        // Process Instructions
        Deinitialize();

        Debug.Log(message, this.gameObject);
    }

    #region Callbacks
    /// <summary>
    /// This function is called to initialize the singleton instance
    /// </summary>
    void Initialize()
    {
        if ( m_isInitialized ) { return; }

        string message = string.Format("[ {0} ] {1}():", this.GetType().Name, MethodBase.GetCurrentMethod().Name);

        // Process Instructions
        // The main-thread event: the history and the UI text are only touched from the main thread.
        Application.logMessageReceived -= OnLogEvent;
        // Removing before adding keeps exactly one subscription, even if a handler was already
        // attached.
        Application.logMessageReceived += OnLogEvent;

        // A typed command is run when its edit ends (Enter, or the field loses the focus), not at
        // each character.
        if ( m_inputField != null ) { m_inputField.onEndEdit.AddListener(OnInputField_OnValueChanged); }

        m_isInitialized = true;

        m_scrollRect.verticalScrollbar.value = 0;

        Debug.Log(message, this.gameObject);
    }

    /// <summary>
    /// This function is called to deinitialize the singleton instance
    /// </summary>
    void Deinitialize()
    {
        string message = string.Format("[ {0} ] {1}():", this.GetType().Name, MethodBase.GetCurrentMethod().Name);

        Debug.Log(message, this.gameObject);

        // Without this, a disabled console would keep receiving logs. OnEnable subscribes again.
        Application.logMessageReceived -= OnLogEvent;

        if ( m_inputField != null ) { m_inputField.onEndEdit.RemoveListener(OnInputField_OnValueChanged); }

        // Process Instructions
        m_isInitialized = false;
    }
    #endregion

    #region Event listeners
    /// <summary>
    /// Event receiver for incoming log calls
    /// </summary>
    /// <param name="condition">string</param>
    /// <param name="stackTrace">string</param>
    /// <param name="type">LogType</param>
    public void OnLogEvent(string condition, string stackTrace, LogType type)
    {
        // Each line of a multi-line message becomes its own entry with its own colour tags, so
        // trimming the oldest entry never leaves an unclosed tag behind.
        var condition_split_strings = condition.Split('\n');

        for ( int i = 0; i < condition_split_strings.Length; ++i )
        {
            string segment = condition_split_strings[i];

            switch ( type )
            {
                case LogType.Error:
                    segment = "<color=red>" + segment + "</color>";
                    break;

                case LogType.Assert:
                    segment = "<color=red>" + segment + "</color>";
                    break;

                case LogType.Exception:
                    segment = "<color=red>" + segment + "</color>";
                    break;

                case LogType.Log:
                    break;

                case LogType.Warning:
                    segment = "<color=yellow>" + segment + "</color>";
                    break;
            }

            // Process Instructions
            m_logHistory.Add(segment);
        }

        if ( type == LogType.Error || type == LogType.Assert || type == LogType.Exception )
        {
            // Only error kinds add their stack trace, one indented red entry per line.
            var stack_trace_split_strings = stackTrace.Split('\n');

            for ( int i = 0; i < stack_trace_split_strings.Length; ++i )
            {
                string segment = "\t<color=red>" + stack_trace_split_strings[i] + "</color>";

                // Process Instructions
                m_logHistory.Add(segment);
            }
        }

        UpdateLog();
    }

    void UpdateLog(bool jump_to_end = false)
    {
        // Process Instructions
        while ( m_logHistory.Count > m_logSize ) { m_logHistory.RemoveAt(0); }

        string value = ConvertLog();

        m_characterCount = value.Length;

        // After the line cap, the oldest entries are dropped until the joined text is at most
        // 16000 characters. Each pass rebuilds the whole string. An empty history joins to an
        // empty string, so the loop always ends.
        while ( value.Length > 16000 )
        {
            m_logHistory.RemoveAt(0);

            value = ConvertLog();

            m_characterCount = value.Length;
        }

        var rt = m_textOutput.rectTransform;

        // Each entry is given fontSize plus 3 units of height. For example, fontSize 14 and 100
        // entries gives 1700.
        float height = (m_textOutput.fontSize + 2 + 1) * m_logHistory.Count;

        rt.sizeDelta = new Vector2(rt.sizeDelta.x, height);

        if ( m_scrollRect.verticalScrollbar.value == 0 ) { jump_to_end = true; }

        // While frozen, the history still grows and is trimmed, but the shown text and the scroll
        // position stay as they were.
        if ( m_freezeLog == false )
        {
            m_textOutput.text = value;

            // With the default bottom-to-top scrollbar direction, 0 is the bottom, where the
            // newest lines are.
            m_scrollRect.verticalScrollbar.value = 0;

            m_characterCount = value.Length;
        }
    }

    string ConvertLog()
    {
        string result = string.Empty;

        // Every entry, including the last, ends with a newline.
        for ( int i = 0; i < m_logHistory.Count; ++i ) { result += m_logHistory[i] + "\n"; }

        return result;
    }

    public void OnInputField_OnValueChanged(string value)
    {
        // Clearing the field at the end of this method raises this callback again with an empty
        // value. This return ends that second call, and each character typed while the field has
        // the focus.
        if ( value == string.Empty || m_inputField.isFocused ) { return; }

        // Process Instructions
        Debug.Log(value);

        UpdateLog(jump_to_end: true);

        // Process Instructions
        m_inputField.text = string.Empty;
    }

    public void OnClearLog()
    {
        // Process Instructions
        m_logHistory.Clear();

        // An empty history sets the text area height to zero.
        UpdateLog(jump_to_end: true);
    }

    public void OnToggleFreeze(bool value)
    {
        // Process Instructions
        m_freezeLog = value;
    }
    #endregion
}
