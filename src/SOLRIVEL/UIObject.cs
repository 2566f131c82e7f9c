/*
 * Animates a GameObject through named states, each a list of keyframes, either on a UI
 * RectTransform (anchored position, anchors, pivot, rotation, scale and the color of Image,
 * RawImage or Text) or on a plain Transform whose MeshRenderer materials take the color. SetState
 * picks a state, may snap to one of its keys, and calls InitializeKey, which snapshots the
 * object's current pose into m_currentKey and sets the start and end times of the active key.
 * Update then interpolates each frame from that snapshot toward the active key with the key's ease
 * type, and Update_FinishedAnimation advances the key index, loops, ping-pongs or finishes and
 * sends a callback message. An animation runs exactly while m_currentState differs from
 * m_targetState, and Start has to run first so the rect, transform and colored components are
 * found. OnDrawGizmos draws arrows between the key positions of each visible state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Object = UnityEngine.Object;

namespace SOLRIVEL
{
    /// <summary>
    /// The path is chosen by m_UIRect in every method: when a RectTransform is present the 2D
    /// branches run, otherwise m_transform drives the 3D branches, and one call never mixes the
    /// two.
    /// </summary>
    public class UIObject : MonoBehaviour
    {
        /// <summary>
        /// Gates the log calls only; the debug strings in the methods below are built whether or
        /// not this is set.
        /// </summary>
        public bool DEBUG = false;

        /// <summary>
        /// Components whose color is read and written, filled by GetUIObjects in Start, so
        /// SetUIColor and GetUIColor find an empty array before Start has run.
        /// </summary>
        public Object[] m_UIObjects = new Object[0];
        public RectTransform m_UIRect;
        public Canvas m_canvasParent;
        public bool m_showAdvanceInfo = false;
        /// <summary>
        /// Path handed to the XML save and load calls; an empty string makes Save and Load return
        /// an error message without touching m_states.
        /// </summary>
        public string m_saveFilename = string.Empty;
        /// <summary>
        /// Index of the state that has finished playing, or -1 for none; Update animates while this
        /// differs from m_targetState.
        /// </summary>
        public int m_currentState = -1;
        /// <summary>
        /// Index of the state being played toward; a value other than -1 when Start runs makes
        /// Start play that state.
        /// </summary>
        public int m_targetState = -1;
        public float m_keyframeDuration = 1.0f;

        /// <summary>
        /// States in order; m_currentState and m_targetState hold positions in this list, so
        /// removing or reordering states shifts what those indices point to.
        /// </summary>
        public List<UIObjectState> m_states = new List<UIObjectState>();

        /// <summary>
        /// Looked up in Start when unset; it is used by the 3D branches only when m_UIRect is null.
        /// </summary>
        public Transform m_transform;
        /// <summary>
        /// Looked up in Start only on the 3D path; SetUIColor recolors materials only when this is
        /// non-null.
        /// </summary>
        public MeshRenderer m_meshR;

        /// <summary>
        /// True while the keys of a PingPong state are being walked backwards.
        /// </summary>
        public bool m_pingPong = false;
        /// <summary>
        /// When true, SetState restarts a state that is already current, and Start leaves
        /// m_currentState at -1 after playing the initial state.
        /// </summary>
        public bool m_allowReplay = false;

        /// <summary>
        /// Time.time at which the active key began; together with m_endTime it gives the
        /// interpolation factor in Update.
        /// </summary>
        public float m_startTime;
        /// <summary>
        /// Start time plus key duration divided by state speed; a value equal to m_startTime marks
        /// a zero-length key, which Update handles in its own branch.
        /// </summary>
        public float m_endTime;
        /// <summary>
        /// Index into the target state's keys of the key being interpolated toward.
        /// </summary>
        public int m_keyindex;
        /// <summary>
        /// Pose captured when a key starts and used as the from side of every interpolation, so
        /// each key animates from wherever the object actually was rather than from the previous
        /// key's stored values.
        /// </summary>
        public UIObjectKeyFrame m_currentKey;

        public float m_normalScale = 1.0f;



        /// <summary>
        /// Adds a Help entry to the component's context menu in the inspector, which passes this
        /// type's name to HelpSystem.OpenURL.
        /// </summary>
        [ContextMenu("Help")]
        private void Context_Help()
        {
            HelpSystem.OpenURL(this.GetType().Name);
        }

        // Automatically find UI objects for manipulation and set their non-initialized position as a starting keyframe.
        public void Start()
        {
            // Only references left unassigned in the inspector are filled here.
            if (m_UIRect == null) m_UIRect = GetComponent<RectTransform>();
            // Every GameObject has a Transform, so m_transform is normally non-null and the 3D
            // branches run whenever no RectTransform was found.
            if (m_transform == null) m_transform = GetComponent<Transform>();

            // Locate UI object
            if (m_UIRect != null) m_canvasParent = GetComponentInParent<Canvas>();
            else if (m_transform != null) m_meshR = GetComponent<MeshRenderer>();

            // Initialize UI elements
            m_UIObjects = GetUIObjects();
            // A fresh key so InitializeKey has an object to capture the starting pose into.
            m_currentKey = new UIObjectKeyFrame();

            // If an initial state was given
            if (m_targetState != -1)
            {
                // Without replay, the line after this marks the initial state current at once, so
                // Update does not step through its keys and a non-relative state stays at its
                // first key; with replay, m_currentState is reset to -1 and Update animates the
                // state.
                SetState(m_targetState);
            }
            else if (DEBUG) Debug.LogWarning("No initial state set.", gameObject);

            // Reset initial state overide
            if (m_allowReplay) m_currentState = -1;
            else m_currentState = m_targetState;
        }

        // Reset this UIObject to a default state
        public void Reset()
        {
            // Unity calls Reset when the component is added or reset from the inspector; a single
            // state named None with a random gizmo color is seeded only when the list is empty, so
            // existing states survive.
            if (DEBUG) Debug.Log("UIObject.Reset()");

            if (m_states.Count == 0)
            {
                UIObjectState state = new UIObjectState();
                state.name = "None";
                state.gizmo_color = new Color(UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f));
                m_states.Add(state);
            }
        }

        // Save to xml
        public string Save()
        {
            // Save reports its outcome as a status string instead of throwing, and the whole state
            // list is written as one object.
            if (m_saveFilename != string.Empty)
            {
                if (XML.SaveObject<List<UIObjectState>>(m_states, m_saveFilename)) return "Saved to: " + m_saveFilename;
                else return "Error saving to: " + m_saveFilename;
            }
            else return "Error saving, no filename specified.";
        }

        // Load from xml
        public string Load()
        {
            if (m_saveFilename != string.Empty)
            {
                // Passed by ref so a successful load can replace m_states; m_currentState and
                // m_targetState keep their numbers even if the loaded list is shorter or ordered
                // differently.
                if (XML.LoadObject<List<UIObjectState>>(ref m_states, m_saveFilename)) return "Loaded from: " + m_saveFilename;
                else return "Error loading from: " + m_saveFilename;
            }
            else return "Error loading, no filename specified.";
        }

        // Retrieve a state from the name
        public UIObjectState GetState(string state_name)
        {
            // Names are compared case-insensitively by lowering both sides, and the first match
            // wins, so with states named Open and OPEN both lookups return the earlier one.
            for (int i = 0; i < m_states.Count; i++)
            {
                if (m_states[i].name.ToLower() == state_name.ToLower())
                {
                    return m_states[i];
                }
            }

            // Null when no name matches, so callers must check before use.
            return null;
        }

        // Retrieve a state from the index
        public UIObjectState GetState(int state_index)
        {
            // Range-checked, so -1 or an index equal to Count return null instead of throwing.
            if (state_index >= 0 &&
                state_index < m_states.Count)
            {
                return m_states[state_index];
            }

            return null;
        }

        // Retrieves the state index based on the state name
        public int GetStateIndex(string state_name)
        {
            if (DEBUG) Debug.LogFormat("[ {0} ] GetStateIndex( {1} ): {2} states found.", gameObject.name, state_name, m_states.Count);
            // Same case-insensitive first-match rule as GetState, returning the position in
            // m_states instead of the state.
            for (int i = 0; i < m_states.Count; i++)
            {
                if (m_states[i].name.ToLower() == state_name.ToLower()) return i;
            }
            if (DEBUG) Debug.LogFormat("[ {0} ] GetStateIndex( {1} ): State not found.", gameObject.name, state_name);

            // -1 matches the no-state value used by m_currentState and m_targetState.
            return -1;
        }

        /// <summary>
        /// True exactly when GetStateIndex would return a non-negative index for the same name.
        /// </summary>
        public bool HasState(string state_name)
        {
            for (int i = 0; i < m_states.Count; i++)
            {
                if (m_states[i].name.ToLower() == state_name.ToLower()) return true;
            }

            return false;
        }

        // Animate UIObject to the state given by state name or index
        public void SetState(string state_name)
        {
            string debug_string = string.Format("[ {0} ] {1}.{2}( {3} ): "
                                                , gameObject.name, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, state_name);

            // Resolves the name to the first case-insensitive match and hands over to the index
            // overload; an unmatched name changes nothing and only warns when DEBUG is on.
            for (int i = 0; i < m_states.Count; i++)
            {
                if (m_states[i].name.ToLower() == state_name.ToLower())
                {
                    debug_string += "State found.";
                    if (DEBUG) Debug.Log(debug_string, gameObject);
                    // Returning here keeps later states with the same name from being played too.
                    SetState(i);
                    return;
                }
            }

            if (DEBUG)
            {
                debug_string += "State not found.";
                Debug.LogWarning(debug_string, gameObject);
            }
        }

        // Animate UIObject to the state given by state name or index
        public void SetState(int state_index)
        {
            string debug_string = string.Format("[ {0} ] {1}.{2}( {3} ): "
                                                , gameObject.name, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, state_index);

            // If no UIObjectStates were initialized
            if (m_states.Count == 0)
            {
                // With no states there is nothing to play, and m_targetState keeps whatever value
                // it had.
                debug_string += "No states on this object.";
                if (DEBUG) Debug.Log(debug_string, gameObject);
                return;
            }

            // If invalid index
            if (state_index < 0 ||
                state_index >= m_states.Count)
            {
                // Out-of-range indices return before m_targetState is written, so this method
                // never stores an index that Update could not look up.
                debug_string += "Index out of range.";
                if (DEBUG) Debug.LogWarning(debug_string, gameObject);
                return;
            }

            // If don't replay that state and that state is already playing
            if (!m_allowReplay && state_index == m_currentState)
            {
                // Only a finished state is ignored here: while a state plays, m_currentState is
                // -1, so asking for the playing state again restarts it even with replay off.
                debug_string += "Already in this play state (" + m_states[state_index].name + "), stopping.";
                if (DEBUG) Debug.LogWarning(debug_string, gameObject);
                return;
            }

            // Trigger a replay of it has already passed the last key
            m_currentState = -1;

            // A target different from the -1 just stored in m_currentState is what makes Update
            // start interpolating on the next frame.
            m_targetState = state_index;

            UIObjectState uistate = m_states[m_targetState];
            // Every play starts forward from key 0, clearing any reverse direction left by a
            // previous ping-pong run.
            m_pingPong = false;
            m_keyindex = 0;

            debug_string += uistate.name;

            // If keyframes exist for this state
            if (uistate.keys.Count > 0)
            {
                // If in the editor and not playing, go right to the state
                if (Application.isEditor && !Application.isPlaying)
                {
                    // In the editor outside play mode the last key is applied at once and the
                    // state is marked current, so Update will not animate it; InitializeKey below
                    // still captures that final pose.
                    SetKey(uistate.keys[uistate.keys.Count - 1]);
                    // The index is looked up again by name, so with duplicate names it is the
                    // first match, which can differ from state_index.
                    m_currentState = GetStateIndex(uistate.name);
                }
                // If not relative, autocap to first keyframe (in edit mode the last key stays)
                else if (!uistate.relative) SetKey(uistate.keys[m_keyindex]);

                // Set that keyframe as playing
                InitializeKey(uistate, m_keyindex);
            }

            // Recursively animate children
            if (uistate.recursive)
            {
                // Each child UIObject is sent the state by name, so a child only reacts when its
                // own list has a state with that name, and its own replay rule and recursive flag
                // apply.
                GameObject[] kids = gameObject.GetAllChildren();
                for (int i = 0; i < kids.Length; i++)
                {
                    if (kids[i] == gameObject) continue; // skip self

                    UIObject uiobj = kids[i].GetComponent<UIObject>();
                    if (uiobj != null)
                    {
                        if (DEBUG) Debug.Log(kids[i].name + ".SetState( " + uistate.name + " )");
                        // The child resolves the name against its own states and runs its own
                        // SetState checks.
                        uiobj.SetState(uistate.name);
                    }
                }
            }

            if (DEBUG) Debug.Log(debug_string, gameObject);
        }

        /// <summary>
        /// Removes the first state whose name matches; later states shift down one index, while
        /// m_currentState and m_targetState keep their numbers.
        /// </summary>
        public void RemoveState(string state_name)
        {
            UIObjectState uistate = GetState(state_name);
            if (uistate != null)
            {
                m_states.Remove(uistate);
            }
        }

        /// <summary>
        /// Copies the first matching state through its copy constructor and appends it with Copy
        /// added, so a state named Open produces Open Copy at the end of the list.
        /// </summary>
        public void DuplicateState(string state_name)
        {
            UIObjectState uistate = GetState(state_name);
            UIObjectState copy = new UIObjectState(uistate);
            copy.name = copy.name + " Copy";
            m_states.Add(copy);
        }

        // Returns a list of state names available
        public List<string> GetStateNames()
        {
            List<string> names = new List<string>();
            for (int i = 0; i < m_states.Count; i++)
            {
                // Null entries are skipped, so a name's position in the returned list can differ
                // from its state index when the list holds nulls.
                if (m_states[i] != null) names.Add(m_states[i].name);
            }

            return names;
        }

        // Sets the key as m_currentKey
        public void InitializeKey(UIObjectState uistate, int key)
        {
            // Starts key number key of uistate: the index is stored, the timing window is set, and
            // the object's present pose and color are snapshotted into m_currentKey as the start
            // of the interpolation.
            string debug_string = string.Format("[ {0} ] {1}.{2}( {3}, {4} ), {5}s: "
                                                , gameObject.name, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, uistate.name, key, uistate.keys[m_keyindex].duration);

            // Covers calls that arrive before Start has created the key.
            if (m_currentKey == null) m_currentKey = new UIObjectKeyFrame();

            m_keyindex = key;
            m_startTime = Time.time;
            // The key's duration is divided by the state's speed: a 2 second key at speed 4 ends
            // 0.5 seconds after it starts, and a zero duration gives equal times, which Update
            // treats as an instant key.
            m_endTime = m_startTime + (uistate.keys[m_keyindex].duration / uistate.speed);

            debug_string += "Time: " + m_startTime + " > " + m_endTime + " | ";


            // Dynamic type selection
            if (m_UIRect != null)
            {
                debug_string += "2D\n";

                // The anchored position is captured rather than the world position, so the value
                // compares directly with the key positions being interpolated to.
                m_currentKey.position = m_UIRect.anchoredPosition3D;
                m_currentKey.rotation = m_UIRect.localRotation;
                // Euler angles are kept alongside the quaternion because most ease helpers blend
                // angles, while the Berp helpers blend the quaternion.
                m_currentKey.eulerrotation = m_UIRect.localRotation.eulerAngles;
                m_currentKey.scale = m_UIRect.localScale;
                // Anchors and pivot are captured only on the 2D path; on the 3D path those fields
                // keep whatever an earlier capture left.
                m_currentKey.anchormax = m_UIRect.anchorMax;
                m_currentKey.anchormin = m_UIRect.anchorMin;
                m_currentKey.pivot = m_UIRect.pivot;
            }
            else if (m_transform != null)
            {
                debug_string += "3D\n";
                // Local values are captured to match the local values the 3D ease helpers write.
                m_currentKey.position = m_transform.localPosition;
                m_currentKey.rotation = m_transform.localRotation;
                m_currentKey.eulerrotation = m_transform.localRotation.eulerAngles;
                m_currentKey.scale = m_transform.localScale;
            }


            debug_string += "Position = " + m_currentKey.position + "\n";
            debug_string += "Rotation = " + m_currentKey.rotation + "\n";
            debug_string += "Scale = " + m_currentKey.scale + "\n";

            // The starting color is that of the first colored component, or white when none is
            // found.
            m_currentKey.color = GetUIColor();


            if (DEBUG) Debug.Log(debug_string, gameObject);
        }

        /// <summary>
        /// Applies a key instantly. Position, rotation and scale follow their enable flags, but on
        /// the 2D path anchors and pivot are written on every call, and rotation is rebuilt from
        /// eulerrotation rather than the stored quaternion.
        /// </summary>
        public void SetKey(UIObjectKeyFrame uikey)
        {
            if (m_UIRect != null)
            {
                if (uikey.enable_position) m_UIRect.anchoredPosition3D = uikey.position;
                if (uikey.enable_rotation) m_UIRect.localRotation = Quaternion.Euler(uikey.eulerrotation);
                if (uikey.enable_scale) m_UIRect.localScale = uikey.scale;
                {
                    m_UIRect.anchorMax = uikey.anchormax;
                    m_UIRect.anchorMin = uikey.anchormin;
                    m_UIRect.pivot = uikey.pivot;
                }
            }
            else if (m_transform != null)
            {
                if (uikey.enable_position) m_transform.localPosition = uikey.position;
                if (uikey.enable_rotation) m_transform.localRotation = Quaternion.Euler(uikey.eulerrotation);
                if (uikey.enable_scale) m_transform.localScale = uikey.scale;
            }

            // Color is applied on both paths through SetUIColor, which reaches every colored
            // component at once.
            if (uikey.enable_color) SetUIColor(uikey.color);
        }

        // Find all the visible UI objects of interest
        public Object[] GetUIObjects()
        {
            // Only components on this GameObject are gathered, not those on children.
            List<Object> objs = new List<Object>();

            // Get all Components
            Component[] comps = gameObject.GetComponents<Component>();
            for (int i = 0; i < comps.Length; i++)
            {
                // Unity reports a component whose script cannot be loaded as a null entry, which
                // is skipped here.
                if (comps[i] == null)
                {
                    if (DEBUG) Debug.LogWarning("Missing Component on " + gameObject.name);
                    continue;
                }

                // The 2D path keeps the UI types accepted by IsUIObject; the 3D path keeps exact
                // MeshRenderer instances.
                if (m_UIRect != null)
                {
                    // If is of type UI
                    if (IsUIObject(comps[i]))
                    {
                        objs.Add(comps[i]);
                    }
                }
                else if (m_transform != null)
                {
                    // If is of type MeshRenderer
                    if (comps[i].GetType() == typeof(MeshRenderer))
                    {
                        objs.Add(comps[i]);
                    }
                }
            }

            return objs.ToArray();
        }

        // Returns true if the object is supported UI
        public bool IsUIObject(Object target)
        {
            // Types are compared exactly, so a subclass of Image or Text is not accepted.
            if (target.GetType() == typeof(Image)) return true;
            if (target.GetType() == typeof(Text)) return true;
            if (target.GetType() == typeof(RawImage)) return true;
            if (target.GetType() == typeof(Button)) return true;
            if (target.GetType() == typeof(Slider)) return true;
            if (target.GetType() == typeof(Scrollbar)) return true;
            if (target.GetType() == typeof(Toggle)) return true;
            if (target.GetType() == typeof(InputField)) return true;

            return false;
        }

        public bool DoesUIUseColor(Object target)
        {
            // Only these three types have their color written by SetUIColor or read by GetUIColor;
            // a collected Button or Slider is never recolored.
            if (target == null) return false;

            if (target.GetType() == typeof(Image)) return true;
            if (target.GetType() == typeof(Text)) return true;
            if (target.GetType() == typeof(RawImage)) return true;

            return false;
        }

        public bool DoesUIUseNormalColor(Object target)
        {
            // Returns true for exactly the types IsUIObject accepts beyond the three that
            // DoesUIUseColor accepts.
            if (target.GetType() == typeof(Button)) return true;
            if (target.GetType() == typeof(Slider)) return true;
            if (target.GetType() == typeof(Scrollbar)) return true;
            if (target.GetType() == typeof(Toggle)) return true;
            if (target.GetType() == typeof(InputField)) return true;

            return false;
        }

        /// <summary>
        /// Writes one color to every collected component that carries one, on the 2D or 3D path.
        /// </summary>
        public void SetUIColor(Color target_color)
        {
            // Fade out GUI elements
            if (m_UIRect != null)
            {
                for (int i = 0; i < m_UIObjects.Length; i++)
                {
                    if (DoesUIUseColor(m_UIObjects[i]))
                    {
                        if (m_UIObjects[i].GetType() == typeof(Image))
                        {
                            Image img = (Image)m_UIObjects[i];
                            img.color = target_color;
                        }
                        else if (m_UIObjects[i].GetType() == typeof(RawImage))
                        {
                            RawImage img = (RawImage)m_UIObjects[i];
                            img.color = target_color;
                        }
                        else if (m_UIObjects[i].GetType() == typeof(Text))
                        {
                            Text text = (Text)m_UIObjects[i];
                            text.color = target_color;
                        }
                    }
                }
            }
            // Fade out 3D Renderers
            else if (m_transform != null && m_meshR != null)
            {
                // The 3D path recolors only when Start found a MeshRenderer on this object.
                for (int i = 0; i < m_UIObjects.Length; i++)
                {
                    MeshRenderer mesh_renderer = (MeshRenderer)m_UIObjects[i];
                    if (mesh_renderer != null)
                    {
                        // In play mode the renderer's own materials array is used, which Unity
                        // instantiates per renderer; outside play mode the shared materials are
                        // edited directly. Every material slot gets the same color.
                        if (Application.isPlaying) for (int j = 0; j < mesh_renderer.materials.Length; j++) mesh_renderer.materials[j].color = target_color;
                        else for (int j = 0; j < mesh_renderer.sharedMaterials.Length; j++) mesh_renderer.sharedMaterials[j].color = target_color;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the color of the first colored component in m_UIObjects order, so with an Image
        /// listed before a Text the Image's color is returned.
        /// </summary>
        public Color GetUIColor()
        {
            // Fade out GUI elements
            if (m_UIRect != null)
            {
                for (int i = 0; i < m_UIObjects.Length; i++)
                {
                    if (DoesUIUseColor(m_UIObjects[i]))
                    {
                        if (m_UIObjects[i].GetType() == typeof(Image))
                        {
                            Image img = (Image)m_UIObjects[i];
                            return img.color;
                        }
                        else if (m_UIObjects[i].GetType() == typeof(RawImage))
                        {
                            RawImage img = (RawImage)m_UIObjects[i];
                            return img.color;
                        }
                        else if (m_UIObjects[i].GetType() == typeof(Text))
                        {
                            Text text = (Text)m_UIObjects[i];
                            return text.color;
                        }
                    }
                }
            }
            // Fade out 3D Renderers
            else if (m_transform != null)
            {
                for (int i = 0; i < m_UIObjects.Length; i++)
                {
                    MeshRenderer mesh_renderer = (MeshRenderer)m_UIObjects[i];

                    // In play mode the first instanced material's color is read, otherwise the
                    // first shared material's; a renderer with no materials passes on to the next
                    // entry.
                    if (Application.isPlaying && mesh_renderer.materials.Length > 0) return mesh_renderer.materials[0].color;
                    if (mesh_renderer.sharedMaterials.Length > 0) return mesh_renderer.sharedMaterials[0].color;
                }
            }

            // White is the fallback when nothing colored was found.
            return Color.white;
        }


        // Iterative computation for transitioning between key frames
        public void Update()
        {
            // If in a transition state
            if (m_currentState != m_targetState)
            {
                // m_targetState indexes m_states directly; SetState only stores indices it has
                // checked against the list.
                UIObjectState uistate = m_states[m_targetState];

                // Valid Start and End times
                if (m_endTime > m_startTime)
                {
                    // t is where Time.time falls within the active key's window; reaching 1 ends
                    // the key below.
                    float t = Time.time.GetLerpIndex(m_startTime, m_endTime);

                    // The 2D branch wins whenever a RectTransform exists, matching the capture in
                    // InitializeKey.
                    if (m_UIRect != null)
                    {
                        Update_RectTransform(uistate, t);
                    }
                    else if (m_transform != null)
                    {
                        Update_Transform(uistate, t);
                    }

                    // Instances where we want to move continuously (duration < 0), or duration is 0,
                    // or current exceeds end time
                    if (uistate.duration <= 0.0f || t >= 1.0f)
                    {
                        // With a state duration at or below zero this runs on every frame, so each
                        // key gets a single interpolation step before the next one starts.
                        Update_FinishedAnimation(uistate);
                    }
                }
                // post-process last frame animation events, this is hacky, because ideally
                // start and end times wouldn't be equal to each other...
                else if (m_endTime == m_startTime)
                {
                    // Equal start and end times come from a key whose duration over speed is zero.
                    // No interpolation runs for such a key: on the next frame its pose is set and it
                    // is advanced. A state with no keys only finishes.
                    if (uistate.keys.Count > 0) SetKey(uistate.keys[m_keyindex]);
                    Update_FinishedAnimation(uistate);
                }
            }
        }

        /// <summary>
        /// Moves m_keyindex one step in the current direction and starts that key, or at either end
        /// applies the repeat rule. None marks the state current and sends the callback, Loop
        /// replays through SetState, and PingPong reverses. With three keys and PingPong the order
        /// is 0, 1, 2, 1, 0, 1, 2, so the end keys are not played twice in a row.
        /// </summary>
        private void Update_FinishedAnimation(UIObjectState uistate)
        {
            // If playing in reverse
            if (m_pingPong)
            {
                // Reverse direction: step back one key.
                m_keyindex--;

                // Finished playing
                if (m_keyindex < 0)
                {
                    // Change to forward
                    if (uistate.repeat == UIObjectState.RepeatType.PingPong)
                    {
                        m_pingPong = false;
                        // Forward play resumes at key 1 because key 0 was just played in reverse.
                        m_keyindex = 1;
                        InitializeKey(uistate, m_keyindex);
                    }
                    else
                    {
                        // Reached when reverse play runs past key 0 on a state whose repeat type
                        // is not PingPong.
                        if (DEBUG) Debug.LogWarning("uistate.repeat == UNKNOWN");
                        // Debug.Break pauses the editor so the state can be inspected.
                        if (DEBUG) Debug.Break();
                    }
                }
                // Play the next keyframe
                else InitializeKey(uistate, m_keyindex);
            }
            else
            {
                // Forward direction: step to the next key.
                m_keyindex++;

                // If exceeds keyframes, don't play anymore
                if (m_keyindex >= uistate.keys.Count)
                {
                    // if  Trigger play once
                    if (uistate.repeat == UIObjectState.RepeatType.None)
                    {
                        // Making current equal to target stops Update from animating this state
                        // any further.
                        m_currentState = m_targetState;

                        // Trigger callback if exits
                        if (uistate.enable_callback && uistate.callback_target_obj != null)
                        {
                            // SendMessage calls the named method on the target GameObject's
                            // components, passing the stored argument.
                            uistate.callback_target_obj.SendMessage(uistate.callback_function, uistate.callback_args);
                        }
                    }
                    // Repeat
                    else if (uistate.repeat == UIObjectState.RepeatType.Loop)
                    {
                        // Replaying through SetState resets the key index to 0 and, for recursive
                        // states, sends the state to the children again; with replay off it is not
                        // blocked, because m_currentState is -1 while playing.
                        SetState(m_targetState);
                    }
                    // Play backwards
                    else if (uistate.repeat == UIObjectState.RepeatType.PingPong)
                    {
                        if (!m_pingPong)
                        {
                            m_pingPong = true;
                            // Reverse play starts at the second-to-last key, index 3 for five
                            // keys, because the last key was just reached.
                            m_keyindex = uistate.keys.Count - 2;
                            InitializeKey(uistate, m_keyindex);
                        }
                    }
                }
                // Next frame
                else InitializeKey(uistate, m_keyindex);
            }
        }

        private void Update_RectTransform(UIObjectState uistate, float t)
        {
            string debug_string = string.Format("[ {0} ] {1}( {2}, {3} ): {4}"
                                                , gameObject.name, System.Reflection.MethodBase.GetCurrentMethod().Name, uistate.name, m_keyindex, t);

            bool break_on_error = false;
            // The active key is the target of this frame's interpolation; m_currentKey supplies
            // the start.
            UIObjectKeyFrame keydata = uistate.keys[m_keyindex];


            // The target key's ease type picks the curve, and each helper touches only the
            // channels that key enables.
            if (keydata.ease == UIObjectKeyFrame.EaseType.Lerp)
            {
                Update_Lerp(m_UIRect, m_currentKey, keydata, t, uistate.use_parent_rotation);
            }
            else if (keydata.ease == UIObjectKeyFrame.EaseType.Hermite)
            {
                Update_Hermite(m_UIRect, m_currentKey, keydata, t, uistate.use_parent_rotation);
            }
            else if (keydata.ease == UIObjectKeyFrame.EaseType.Sinerp)
            {
                Update_Sinerp(m_UIRect, m_currentKey, keydata, t, uistate.use_parent_rotation);
            }
            else if (keydata.ease == UIObjectKeyFrame.EaseType.Coserp)
            {
                Update_Coserp(m_UIRect, m_currentKey, keydata, t, uistate.use_parent_rotation);
            }
            else if (keydata.ease == UIObjectKeyFrame.EaseType.Berp)
            {
                Update_Berp(m_UIRect, m_currentKey, keydata, t, uistate.use_parent_rotation);
            }
            else if (keydata.ease == UIObjectKeyFrame.EaseType.Bounce)
            {
                Update_Bounce(m_UIRect, m_currentKey, keydata, t, uistate.use_parent_rotation);
            }
            else
            {
                // An unknown ease leaves the object unchanged this frame; only DEBUG reports it.
                break_on_error = true;
                debug_string += "Unknown Ease Type!";
            }

            if (DEBUG && break_on_error) Debug.LogWarning(debug_string, gameObject);
        }

        private void Update_Transform(UIObjectState uistate, float t)
        {
            string debug_string = string.Format("[ {0} ] {1}( {2}, {3} ): {4} "
                                                , gameObject.name, System.Reflection.MethodBase.GetCurrentMethod().Name, uistate.name, m_keyindex, t);

            bool break_on_error = false;
            // Same dispatch as the 2D version, writing local transform values instead of rect
            // values.
            UIObjectKeyFrame keydata = uistate.keys[m_keyindex];


            if (keydata.ease == UIObjectKeyFrame.EaseType.Lerp)
            {
                debug_string += "Lerp";
                Update_Lerp(m_transform, m_currentKey, keydata, t);
            }
            else if (keydata.ease == UIObjectKeyFrame.EaseType.Hermite)
            {
                debug_string += "Hermite";
                Update_Hermite(m_transform, m_currentKey, keydata, t);
            }
            else if (keydata.ease == UIObjectKeyFrame.EaseType.Sinerp)
            {
                debug_string += "Sinerp";
                Update_Sinerp(m_transform, m_currentKey, keydata, t);
            }
            else if (keydata.ease == UIObjectKeyFrame.EaseType.Coserp)
            {
                debug_string += "Coserp";
                Update_Coserp(m_transform, m_currentKey, keydata, t);
            }
            else if (keydata.ease == UIObjectKeyFrame.EaseType.Berp)
            {
                debug_string += "Berp";
                Update_Berp(m_transform, m_currentKey, keydata, t);
            }
            else if (keydata.ease == UIObjectKeyFrame.EaseType.Bounce)
            {
                debug_string += "Bounce";
                Update_Bounce(m_transform, m_currentKey, keydata, t);
            }
            else
            {
                break_on_error = true;
                debug_string += "Unknown Ease Type!";
            }

            if (DEBUG)
            {
                // Unlike the 2D version, each frame is logged when DEBUG is on, not only errors.
                if (break_on_error) Debug.LogWarning(debug_string, gameObject);
                else Debug.Log(debug_string, gameObject);
            }
        }




        /// <summary>
        /// Anchors and pivot are blended together with the anchored position, all under the
        /// position flag.
        /// </summary>
        private void Update_Lerp(RectTransform rect, UIObjectKeyFrame from, UIObjectKeyFrame to, float t, bool use_parent_rotation = false)
        {
            if (to.enable_position)
            {
                rect.anchoredPosition3D = Vector3.Lerp(from.position, to.position, t);

                rect.anchorMax = Vector2.Lerp(from.anchormax, to.anchormax, t);
                rect.anchorMin = Vector2.Lerp(from.anchormin, to.anchormin, t);
                rect.pivot = Vector2.Lerp(from.pivot, to.pivot, t);
            }
            if (to.enable_rotation)
            {
                // With use_parent_rotation the canvas's local rotation is copied instead of
                // blending the key angles.
                if (use_parent_rotation) rect.localRotation = m_canvasParent.transform.localRotation;
                else rect.localRotation = Quaternion.Euler(from.eulerrotation.LerpAngle(to.eulerrotation, t));
            }
            if (to.enable_scale) rect.localScale = Vector3.Lerp(from.scale, to.scale, t);
            // Color blending goes through SetUIColor, so every colored component receives the same
            // value.
            if (to.enable_color) SetUIColor(Color.Lerp(from.color, to.color, t));
        }

        private void Update_Lerp(Transform trans, UIObjectKeyFrame from, UIObjectKeyFrame to, float t, bool use_local_transforms = false)
        {
            if (to.enable_position) trans.localPosition = Vector3.Lerp(from.position, to.position, t);
            // Angles are blended per Euler component through LerpAngle and then turned back into a
            // quaternion.
            if (to.enable_rotation) trans.localRotation = Quaternion.Euler(from.eulerrotation.LerpAngle(to.eulerrotation, t));
            if (to.enable_scale) trans.localScale = Vector3.Lerp(from.scale, to.scale, t);
            if (to.enable_color) SetUIColor(Color.Lerp(from.color, to.color, t));
        }


        private void Update_Hermite(RectTransform rect, UIObjectKeyFrame from, UIObjectKeyFrame to, float t, bool use_parent_rotation = false)
        {
            if (to.enable_position)
            {
                rect.anchoredPosition3D = from.position.Hermite(to.position, t);

                rect.anchorMax = from.anchormax.Hermite(to.anchormax, t);
                rect.anchorMin = from.anchormin.Hermite(to.anchormin, t);
                rect.pivot = from.pivot.Hermite(to.pivot, t);
            }
            if (to.enable_rotation)
            {
                // When use_parent_rotation is set, the Hermite path leaves rotation untouched
                // rather than copying the canvas rotation.
                if (!use_parent_rotation) rect.localRotation = Quaternion.Euler(from.eulerrotation.HermiteAngle(to.eulerrotation, t));
            }
            if (to.enable_scale) rect.localScale = from.scale.Hermite(to.scale, t);
            if (to.enable_color) SetUIColor(from.color.Hermite(to.color, t));
        }

        private void Update_Hermite(Transform trans, UIObjectKeyFrame from, UIObjectKeyFrame to, float t)
        {
            if (to.enable_position) trans.localPosition = from.position.Hermite(to.position, t);
            if (to.enable_rotation) trans.localRotation = Quaternion.Euler(from.eulerrotation.HermiteAngle(to.eulerrotation, t));
            if (to.enable_scale) trans.localScale = from.scale.Hermite(to.scale, t);
            if (to.enable_color) SetUIColor(from.color.Hermite(to.color, t));
        }

        private void Update_Sinerp(RectTransform rect, UIObjectKeyFrame from, UIObjectKeyFrame to, float t, bool use_parent_rotation = false)
        {
            if (to.enable_position)
            {
                rect.anchoredPosition3D = from.position.Sinerp(to.position, t);

                rect.anchorMax = from.anchormax.Sinerp(to.anchormax, t);
                rect.anchorMin = from.anchormin.Sinerp(to.anchormin, t);
                rect.pivot = from.pivot.Sinerp(to.pivot, t);
            }
            if (to.enable_rotation)
            {
                // As with Hermite, use_parent_rotation leaves rotation untouched on this path.
                if (!use_parent_rotation) rect.localRotation = Quaternion.Euler(from.eulerrotation.SinerpAngle(to.eulerrotation, t));
            }
            if (to.enable_scale) rect.localScale = from.scale.Sinerp(to.scale, t);
            if (to.enable_color) SetUIColor(from.color.Sinerp(to.color, t));
        }

        private void Update_Sinerp(Transform trans, UIObjectKeyFrame from, UIObjectKeyFrame to, float t)
        {
            if (to.enable_position) trans.localPosition = from.position.Sinerp(to.position, t);
            if (to.enable_rotation) trans.localRotation = Quaternion.Euler(from.eulerrotation.SinerpAngle(to.eulerrotation, t));
            if (to.enable_scale) trans.localScale = from.scale.Sinerp(to.scale, t);
            if (to.enable_color) SetUIColor(from.color.Sinerp(to.color, t));
        }

        private void Update_Coserp(RectTransform rect, UIObjectKeyFrame from, UIObjectKeyFrame to, float t, bool use_parent_rotation = false)
        {
            if (to.enable_position)
            {
                rect.anchoredPosition3D = from.position.Coserp(to.position, t);

                rect.anchorMax = from.anchormax.Coserp(to.anchormax, t);
                rect.anchorMin = from.anchormin.Coserp(to.anchormin, t);
                rect.pivot = from.pivot.Coserp(to.pivot, t);
            }
            if (to.enable_rotation)
            {
                // Like Lerp, this copies the canvas's local rotation when use_parent_rotation is
                // set.
                if (use_parent_rotation) rect.localRotation = m_canvasParent.transform.localRotation;
                else rect.localRotation = Quaternion.Euler(from.eulerrotation.CoserpAngle(to.eulerrotation, t));
            }
            if (to.enable_scale) rect.localScale = from.scale.Coserp(to.scale, t);
            if (to.enable_color) SetUIColor(from.color.Coserp(to.color, t));
        }

        private void Update_Coserp(Transform trans, UIObjectKeyFrame from, UIObjectKeyFrame to, float t)
        {
            if (to.enable_position) trans.localPosition = from.position.Coserp(to.position, t);
            if (to.enable_rotation) trans.localRotation = Quaternion.Euler(from.eulerrotation.CoserpAngle(to.eulerrotation, t));
            if (to.enable_scale) trans.localScale = from.scale.Coserp(to.scale, t);
            if (to.enable_color) SetUIColor(from.color.Coserp(to.color, t));
        }


        private void Update_Berp(RectTransform rect, UIObjectKeyFrame from, UIObjectKeyFrame to, float t, bool use_parent_rotation = false)
        {
            if (to.enable_position)
            {
                rect.anchoredPosition3D = from.position.Berp(to.position, t);

                rect.anchorMax = from.anchormax.Berp(to.anchormax, t);
                rect.anchorMin = from.anchormin.Berp(to.anchormin, t);
                rect.pivot = from.pivot.Berp(to.pivot, t);
            }
            if (to.enable_rotation)
            {
                // This path copies the canvas's world rotation, not its local one, and otherwise
                // blends the stored quaternions rather than Euler angles.
                if (use_parent_rotation) rect.localRotation = m_canvasParent.transform.rotation;
                else rect.localRotation = from.rotation.Berp(to.rotation, t);
            }
            if (to.enable_scale) rect.localScale = from.scale.Berp(to.scale, t);
            if (to.enable_color) SetUIColor(from.color.Berp(to.color, t));
        }

        private void Update_Berp(Transform trans, UIObjectKeyFrame from, UIObjectKeyFrame to, float t)
        {
            if (to.enable_position) trans.localPosition = from.position.Berp(to.position, t);
            // Berp blends the quaternion captured by InitializeKey toward the key's quaternion, so
            // for this ease the key's rotation field, not eulerrotation, sets the target.
            if (to.enable_rotation) trans.localRotation = from.rotation.Berp(to.rotation, t);
            if (to.enable_scale) trans.localScale = from.scale.Berp(to.scale, t);
            if (to.enable_color) SetUIColor(from.color.Berp(to.color, t));
        }


        private void Update_Bounce(RectTransform rect, UIObjectKeyFrame from, UIObjectKeyFrame to, float t, bool use_parent_rotation = false)
        {
            if (to.enable_position)
            {
                rect.anchoredPosition3D = from.position.Bounce(to.position, t);

                rect.anchorMax = from.anchormax.Bounce(to.anchormax, t);
                rect.anchorMin = from.anchormin.Bounce(to.anchormin, t);
                rect.pivot = from.pivot.Bounce(to.pivot, t);
            }
            if (to.enable_rotation)
            {
                // Like Berp, this copies the canvas's world rotation when use_parent_rotation is
                // set.
                if (use_parent_rotation) rect.localRotation = m_canvasParent.transform.rotation;
                else rect.localRotation = Quaternion.Euler(from.eulerrotation.BounceAngle(to.eulerrotation, t));
            }
            if (to.enable_scale) rect.localScale = from.scale.Bounce(to.scale, t);
            if (to.enable_color) SetUIColor(from.color.Bounce(to.color, t));
        }

        private void Update_Bounce(Transform trans, UIObjectKeyFrame from, UIObjectKeyFrame to, float t)
        {
            if (to.enable_position) trans.localPosition = from.position.Bounce(to.position, t);
            if (to.enable_rotation) trans.localRotation = Quaternion.Euler(from.eulerrotation.BounceAngle(to.eulerrotation, t));
            if (to.enable_scale) trans.localScale = from.scale.Bounce(to.scale, t);
            if (to.enable_color) SetUIColor(from.color.Bounce(to.color, t));
        }


        /// <summary>
        /// Unity calls this in the editor when drawing gizmos; each state with show_gizmo draws its
        /// key path in its own color, and the previous gizmo color is restored at the end.
        /// </summary>
        void OnDrawGizmos()
        {
            Color prev_color = Gizmos.color;

            // Loop through states
            for (int i = 0; i < m_states.Count; i++)
            {
                if (!m_states[i].show_gizmo) continue;

                UIObjectState uistate = m_states[i];

                Gizmos.color = uistate.gizmo_color;


                // Display arrows in scene
                if (m_UIRect != null && m_canvasParent != null)
                {
                    // Estimation of mesh's pivot in 3D
                    Vector3 estimated_pivot = m_UIRect.anchoredPosition3D * m_canvasParent.scaleFactor;
                    // Subtracting the scaled anchored position from the world position estimates
                    // where anchored position zero lies. With scale factor 2, anchored position
                    // (10,0,0) and world position (110,50,0), recenter is (90,50,0), and a key at
                    // (20,0) is drawn at (130,50,0).
                    Vector3 recenter = m_UIRect.position - estimated_pivot;

                    // If drawing arrows between key frames, then display a start point as well
                    if (uistate.relative)
                    {
                        // Relative states also draw an arrow from the current position to the
                        // first key; indexing keys[0] requires the state to have at least one key.
                        Vector3 next_pos = new Vector3(uistate.keys[0].position.x, uistate.keys[0].position.y, 0.0f) * m_canvasParent.scaleFactor;

                        Gizmos.color = uistate.gizmo_color;
                        GizmoDrawArrow2D(m_UIRect.position, next_pos + recenter, uistate.gizmo_arrowsize);
                    }

                    // Draw each gizmo between key frames
                    for (int j = 0; j < uistate.keys.Count - 1; j++)
                    {
                        // Z is dropped so the arrows lie in the canvas plane; n keys give n-1
                        // arrows.
                        Vector3 current_pos = new Vector3(uistate.keys[j].position.x, uistate.keys[j].position.y, 0.0f) * m_canvasParent.scaleFactor;
                        Vector3 next_pos = new Vector3(uistate.keys[j + 1].position.x, uistate.keys[j + 1].position.y, 0.0f) * m_canvasParent.scaleFactor;

                        Gizmos.color = uistate.gizmo_color;
                        GizmoDrawArrow2D(current_pos + recenter, next_pos + recenter, uistate.gizmo_arrowsize);
                    }
                }
                else if (m_transform != null)
                {
                    // Starting gizmo
                    if (uistate.relative)
                    {
                        // Key positions are passed to the gizmo as they are stored in the key.
                        GizmoDrawArrow3D(m_transform.position, uistate.keys[0].position, uistate.gizmo_arrowsize);
                    }

                    // Draw each gizmo between key frames
                    for (int j = 0; j < uistate.keys.Count - 1; j++)
                    {
                        GizmoDrawArrow3D(uistate.keys[j].position, uistate.keys[j + 1].position, uistate.gizmo_arrowsize);
                    }
                }
            }

            Gizmos.color = prev_color;
            // This matrix is set after all drawing in this method, so it only affects gizmos drawn
            // afterwards.
            Gizmos.matrix = this.transform.worldToLocalMatrix;
        }

        // Arrow2D
        private void GizmoDrawArrow2D(Vector3 start, Vector3 end, float size)
        {
            Gizmos.DrawLine(start, end);
            // The head is the reversed direction scaled to size and turned 30 degrees either way
            // about Z, closed by a line between its tips; when start equals end the direction is
            // zero and the head shrinks to a point.
            Vector3 right = -(end - start).normalized * size;
            right = Quaternion.Euler(0.0f, 0.0f, 30.0f) * right;
            Gizmos.DrawLine(end, end + right);

            Vector3 left = -(end - start).normalized * size;
            left = Quaternion.Euler(0.0f, 0.0f, -30.0f) * left;
            Gizmos.DrawLine(end, end + left);

            Gizmos.DrawLine(end + right, end + left);
        }
        // Arrow3D
        private void GizmoDrawArrow3D(Vector3 start, Vector3 end, float size)
        {
            Gizmos.DrawLine(start, end);
            Vector3 up = -(end - start).normalized * size;
            // Same head built by turning about Y, so it opens in the XZ plane; an arrow pointing
            // straight along Y gets both head lines lying on the shaft.
            up = Quaternion.Euler(0.0f, 30.0f, 0.0f) * up;
            Gizmos.DrawLine(end, end + up);

            Vector3 down = -(end - start).normalized * size;
            down = Quaternion.Euler(0.0f, -30.0f, 0.0f) * down;
            Gizmos.DrawLine(end, end + down);

            Gizmos.DrawLine(end + up, end + down);
        }

    }
}
