/*
 * Draws debug visuals for the touches that Input_Touch reports. Start finds the Input_Touch
 * component and subscribes to its static touch events. A down event creates a TouchDisplayItem
 * keyed by touch id, and long-tap and double-tap events change that item's timer or ping state.
 * Up, tap and double-tap-up events clear the item and remove it. Each Update walks the list, looks
 * up the live TouchItem for each id, and draws the layers that the display_* flags enable.
 * OnDestroy removes every subscription that Start made.
 */
using UnityEngine;
using System.Collections.Generic;
namespace SOLRIVEL
{
    /// <summary>
    /// Displays the touch lines of Input_Touch as debugging
    /// </summary>
    [RequireComponent(typeof(Input_Touch))]
    public class DisplayTouches : MonoBehaviour
    {
        /// <summary>
        /// When set, each handler reports its event through Input_Touch.DebugHandler with this
        /// class name and the method name.
        /// </summary>
        public bool DEBUG = false;

        public Input_Touch m_touchComponent;
        public int line_width = 1;
        public int timer_line_width = 1;
        public int touch_cursor_radius = 32;

        /// <summary>
        /// These values are copied into each new TouchDisplayItem as its ping start and end radius,
        /// and m_pingDuration is passed to StartPing when a double tap goes down.
        /// </summary>
        public float m_pingStartSize = 0;
        public int m_pingLineWidth = 4;
        public float m_pingEndSize = 128;
        public float m_pingDuration = 1.0f;

        /// <summary>
        /// Each flag gates one draw call per item per frame. The flags are read every frame, so
        /// toggling one changes the next frame's drawing.
        /// </summary>
        public bool display_touch = true;
        public bool display_gesture = true;
        public bool display_tail = true;
        public bool display_delta = true;
        public bool display_timer = true;
        public bool display_ping = true;

        public Color touch_color = new Color(0.0f, 0.5f, 1.0f);
        public Color gesture_color = Color.magenta;
        public Color tail_color = Color.green;
        public Color delta_color = Color.cyan;
        public Color timer_color = new Color(0.0f, 0.25f, 0.5f);
        public Color ping_color = new Color(1.0f, 0.5f, 0.5f);

        /// <summary>
        /// Holds one entry per touch id that went down and has not yet ended. Only OnDown_Handler
        /// adds entries; the up, tap and double-tap-up handlers remove them.
        /// </summary>
        public List<TouchDisplayItem> m_displayTouchItems = new List<TouchDisplayItem>();

        void Start()
        {
            // A reference assigned in the inspector takes priority; otherwise the component on
            // this object is used, which RequireComponent normally guarantees.
            if (m_touchComponent == null)
            {
                m_touchComponent = GetComponent<Input_Touch>();
            }

            if (m_touchComponent == null)
            {
                Debug.LogError("Unable to find Input_Touch component! Stopping this component.", this.gameObject);
                this.enabled = false;
            }
            // In the editor these values replace the inspector values for line widths, cursor
            // radius and ping end size each time Start runs.
            if (Application.isEditor)
            {
                line_width = 2;
                timer_line_width = 4;
                touch_cursor_radius = 32;

                m_pingEndSize = 32;
            }

            // These are static events; OnDestroy unsubscribes, so no handler outlives this object.
            Input_Touch.OnDown += OnDown_Handler;
            Input_Touch.OnUp += OnUp_Handler;
            Input_Touch.OnTap += OnTap_Handler;

            Input_Touch.OnLongTapStart += OnLongTapStart_Handler;
            Input_Touch.OnLongTap += OnLongTap_Handler;
            Input_Touch.OnLongTapCancel += OnLongTapCancel_Handler;

            Input_Touch.OnDoubleTapDown += OnDoubleTapDown_Handler;
            Input_Touch.OnDoubleTapUp += OnDoubleTapUp_Handler;
        }

        void OnDestroy()
        {
            Input_Touch.OnDown -= OnDown_Handler;
            Input_Touch.OnUp -= OnUp_Handler;
            Input_Touch.OnTap -= OnTap_Handler;

            Input_Touch.OnLongTapStart -= OnLongTapStart_Handler;
            Input_Touch.OnLongTap -= OnLongTap_Handler;
            Input_Touch.OnLongTapCancel -= OnLongTapCancel_Handler;

            Input_Touch.OnDoubleTapDown -= OnDoubleTapDown_Handler;
            Input_Touch.OnDoubleTapUp -= OnDoubleTapUp_Handler;
        }

        void Update()
        {
            // Items whose touch Input_Touch no longer knows are skipped, not removed. They stay in
            // the list until an up, tap or double-tap-up event arrives for their id.
            for (int i = 0; i < m_displayTouchItems.Count; ++i)
            {
                TouchDisplayItem displayitem = m_displayTouchItems[i];
                if (displayitem == null)
                {
                    continue;
                }
                TouchItem touchitem = m_touchComponent.GetTouchItem(displayitem.id);
                if (touchitem == null)
                {
                    continue;
                }

                this.Draw(displayitem, touchitem);
            }
        }

        /// <summary>
        /// Searches linearly by touch id and returns the first match, or null when no item has that
        /// id.
        /// </summary>
        TouchDisplayItem GetDisplayItem(int id)
        {
            for (int i = 0; i < m_displayTouchItems.Count; ++i)
            {
                if (m_displayTouchItems[i].id == id)
                {
                    return m_displayTouchItems[i];
                }
            }
            return null;
        }

        #region callback handlers

        public void OnDown_Handler(TouchItem touchitem)
        {
            if (DEBUG)
            {
                Input_Touch.DebugHandler(this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, touchitem);
            }


            // Ignoring a repeated down for the same id keeps at most one display item per touch
            // id.
            TouchDisplayItem displayitem = GetDisplayItem(touchitem.id);
            if (displayitem != null)
            {
                // already exists
                return;
            }
            // The colors are passed by position in the order touch, gesture, tail, delta, timer,
            // ping.
            displayitem = new TouchDisplayItem(this.line_width, this.timer_line_width, this.m_pingLineWidth, new Color[] { touch_color, gesture_color, tail_color, delta_color, timer_color, ping_color });
            displayitem.touch_cursor_radius = touch_cursor_radius;
            displayitem.ping_start_radius = m_pingStartSize;
            displayitem.ping_end_radius = m_pingEndSize;
            displayitem.id = touchitem.id;
            displayitem.name = "DisplayItem " + touchitem.id;
            m_displayTouchItems.Add(displayitem);
        }

        public void OnUp_Handler(TouchItem touchitem)
        {
            if (DEBUG)
            {
                Input_Touch.DebugHandler(this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, touchitem);
            }

            // An up event for an unknown id is ignored. Otherwise Clear runs before the item
            // leaves the list.
            TouchDisplayItem displayitem = GetDisplayItem(touchitem.id);
            if (displayitem == null)
            {
                return;
            }
            displayitem.Clear();
            m_displayTouchItems.Remove(displayitem);
        }

        /// <summary>
        /// A tap ends the touch's display the same way an up event does.
        /// </summary>
        public void OnTap_Handler(TouchItem touchitem)
        {
            if (DEBUG)
            {
                Input_Touch.DebugHandler(this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, touchitem);
            }

            TouchDisplayItem displayitem = GetDisplayItem(touchitem.id);
            if (displayitem == null)
            {
                return;
            }
            displayitem.Clear();
            m_displayTouchItems.Remove(displayitem);
        }

        public void OnLongTapStart_Handler(TouchItem touchitem)
        {
            if (DEBUG)
            {
                Input_Touch.DebugHandler(this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, touchitem);
            }

            TouchDisplayItem displayitem = GetDisplayItem(touchitem.id);
            if (displayitem == null)
            {
                return;
            }
            // Passes Input_Touch's m_longTapDuration, so the timer uses the same duration setting
            // as the touch component.
            displayitem.StartLongTap(m_touchComponent.m_longTapDuration);
        }

        /// <summary>
        /// Only looks up the item; completing a long tap makes no display change.
        /// </summary>
        public void OnLongTap_Handler(TouchItem touchitem)
        {
            if (DEBUG)
            {
                Input_Touch.DebugHandler(this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, touchitem);
            }

            TouchDisplayItem displayitem = GetDisplayItem(touchitem.id);
            if (displayitem == null)
            {
                return;
            }
        }

        public void OnLongTapCancel_Handler(TouchItem touchitem)
        {
            if (DEBUG)
            {
                Input_Touch.DebugHandler(this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, touchitem);
            }

            TouchDisplayItem displayitem = GetDisplayItem(touchitem.id);
            if (displayitem == null)
            {
                return;
            }
            // A cancelled long tap hides only the timer line. The item stays in the list and its
            // other layers keep drawing.
            displayitem.DisableLine(TouchDisplayItem.DisplayLineType.Timer);
        }

        public void OnDoubleTapDown_Handler(TouchItem touchitem)
        {
            if (DEBUG)
            {
                Input_Touch.DebugHandler(this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, touchitem);
            }

            TouchDisplayItem displayitem = GetDisplayItem(touchitem.id);
            if (displayitem == null)
            {
                return;
            }
            // The item stays in the list while the ping runs and is removed by the double-tap-up
            // handler.
            displayitem.StartPing(m_pingDuration);

        }

        public void OnDoubleTapUp_Handler(TouchItem touchitem)
        {
            if (DEBUG)
            {
                Input_Touch.DebugHandler(this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, touchitem);
            }

            TouchDisplayItem displayitem = GetDisplayItem(touchitem.id);
            if (displayitem == null)
            {
                return;
            }
            displayitem.Clear();
            m_displayTouchItems.Remove(displayitem);
        }

        #region user touch tutorial related

        /// <summary>
        /// Start does not subscribe this handler, so it runs only if other code attaches it. Like a
        /// long-tap cancel, it hides the timer line.
        /// </summary>
        public void OnSwipe_Handler(TouchItem touchitem)
        {
            if (DEBUG)
            {
                Input_Touch.DebugHandler(this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, touchitem);
            }

            TouchDisplayItem displayitem = GetDisplayItem(touchitem.id);
            if (displayitem == null)
            {
                return;
            }
            displayitem.DisableLine(TouchDisplayItem.DisplayLineType.Timer);
        }

        #endregion
        #endregion

        #region drawing functions

        /// <summary>
        /// Copies the touch's current position and points2 onto the display item, then calls each
        /// enabled draw method. Tail, delta, timer and ping also receive the live position.
        /// </summary>
        private void Draw(TouchDisplayItem displayitem, TouchItem touchitem)
        {
            if (displayitem == null)
            {
                return;
            }
            if (touchitem == null)
            {
                return;
            }
            // DrawCursor and DrawGesture take no arguments, so the item's own copies are refreshed
            // before any drawing.
            displayitem.position = touchitem.position;
            displayitem.points2 = touchitem.points2;

            if (this.display_touch)
            {
                displayitem.DrawCursor();
            }
            if (this.display_gesture)
            {
                displayitem.DrawGesture();
            }
            if (this.display_tail)
            {
                displayitem.DrawTail(touchitem.position);
            }
            if (this.display_delta)
            {
                displayitem.DrawDelta(touchitem.position);
            }
            if (this.display_timer)
            {
                displayitem.DrawTimer(touchitem.position);
            }
            if (this.display_ping)
            {
                displayitem.DrawPing(touchitem.position);
            }
            
        }
        #endregion
    }
}
