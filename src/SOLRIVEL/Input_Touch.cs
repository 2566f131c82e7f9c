/*
 * Turns Unity touches, and optionally mouse buttons and the scroll wheel, into TouchItem records
 * kept in m_touchItems, and sorts their motion into gestures raised through static delegates. Each
 * frame Update feeds real touches through Update_Touch, then mouse buttons through Update_Mouse,
 * and finally expires the double-tap window. Both paths share the same
 * ProcessTouchBegin/Stationary/Moved/Ended steps, which keep per-item flags (used, doubletap,
 * longtap_start, longtap) and singleton fields (double-tap id and time, two-pointer distance, dot
 * and angle). Mouse buttons use negative ids (-1 to -7) so they never share a lookup key with a
 * finger id. UI hit tests raycast every canvas in m_canvasList, which is rebuilt at Start and
 * after each scene load.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SOLRIVEL
{
	/// <summary>
	/// Singleton component; the static properties and static helpers below reach its fields through
	/// Instance.
	/// </summary>
	public class Input_Touch : UnitySingleton <Input_Touch> 
	{
		//=================================================================
		// STANDALONE
		//=================================================================
		
		public StandaloneInputModule m_standaloneComponent;
		/// <summary>
		/// Canvases whose GraphicRaycaster is used for every UI hit test; UpdateCanvasList replaces
		/// the whole array, and an empty array makes every pointer count as not over UI.
		/// </summary>
		public Canvas[] m_canvasList;
		
		//=================================================================
		// TOUCH
		//=================================================================
		
		[InspectorLabel("Touch Settings")]
		public InspectorLabelItem _label_touch;
		
		/// <summary>
		/// One entry per active finger or mouse button, found by finger id; entries keep insertion
		/// order, so two-pointer gestures treat index 0 and 1 as the first and second pointers
		/// still down.
		/// </summary>
		public List<TouchItem> m_touchItems 		= new List<TouchItem>();
		/// <summary>
		/// Handed to every new TouchItem; ProcessTouchMoved only reacts once AddPoint reports that
		/// this threshold has been crossed.
		/// </summary>
		public float m_distanceThreshold			= 20.0f; // sensitivity
		
		/// <summary>
		/// A stationary single-point touch raises OnLongTapStart after m_longTapStart seconds and
		/// OnLongTap after m_longTapStart + m_longTapDuration; with the defaults a touch starting
		/// at t = 10 gets the start event after 11 and the long tap at 12.
		/// </summary>
		public float m_longTapStart					= 1.0f;
		public float m_longTapDuration				= 1.0f;
		/// <summary>
		/// Local wall-clock stamp, to the millisecond, of the last ProcessTouchMoved call; it is
		/// only written here.
		/// </summary>
		public string m_lastProcessTouchMove		= string.Empty;
		
		//=================================================================
		// DOUBLE TAP
		//=================================================================
		
		[InspectorLabel("Double Tap")]
		public InspectorLabelItem _label_doubletap;
		
		/// <summary>
		/// A single-point touch must end before its start time plus this many seconds to be raised
		/// as OnTap rather than OnUp.
		/// </summary>
		public float m_tapDuration          		= 0.5f;
		/// <summary>
		/// A second down of the same id within this many seconds of the recorded first down is a
		/// double tap; a down at 3.0 and another at 3.4 qualify with the default 0.5, one at 3.6
		/// does not.
		/// </summary>
		public float m_doubleTapThreshold   		= 0.5f;
		private float m_doubleTapTime;              
		/// <summary>
		/// -255 means no first tap is pending; ProcessTouchBegin sets it to a pointer id and Update
		/// puts it back once the window has passed.
		/// </summary>
		private int m_doubleTapIndex         		= -255;
		
		//=================================================================
		// PINCH
		//=================================================================
		
		[InspectorLabel("Pinch Settings")]
		public InspectorLabelItem _label_pinch;
		
		/// <summary>
		/// Within this class these three flags are only cleared, in Update when no finger is down;
		/// setting them is left to code using the static properties.
		/// </summary>
		public bool m_isPinching                 	= false;
		
		//=================================================================
		// DRAG
		//=================================================================
		
		[InspectorLabel("Drag Settings")]
		public InspectorLabelItem _label_drag;
		
		public bool m_isDragging            		= false;
		
		//=================================================================
		// TWIST
		//=================================================================
		
		[InspectorLabel("Twist Settings")]
		public InspectorLabelItem _label_twist;

		public bool m_isTwisting            		= false;
		
		//=================================================================
		// MULTITOUCH
		//=================================================================
		
		[InspectorLabel("MultiTouch")]
		public InspectorLabelItem _label_multitouch;
		
		/// <summary>
		/// Written by ProcessTouchMoved only while exactly two pointers exist, and zeroed on any
		/// move made with another count.
		/// </summary>
		public float m_distance     				= 0.0f;
		public float m_dot          				= 0.0f;
		public float m_angle        				= 0.0f;
		
		//=================================================================
		// GESTURES
		//=================================================================
		
		public delegate void Gesture(TouchItem touch);
		
		/// <summary>
		/// Static, so subscriptions outlive scenes and need removing by the subscriber; every raise
		/// site checks for null, so an event with no subscribers is simply skipped.
		/// </summary>
		public static Gesture OnDown;
		public static Gesture OnUp;
		public static Gesture OnTap;
		public static Gesture OnLongTapStart;
		public static Gesture OnLongTapCancel;
		public static Gesture OnLongTap;
		public static Gesture OnDoubleTapDown;
		public static Gesture OnDoubleTapUp;
		public static Gesture OnSwipe;
		
		/// <summary>
		/// Receives m_touchItems[0] and [1] for two-pointer gestures, or two temporary items for
		/// the scroll wheel.
		/// </summary>
		public delegate void Gesture2(TouchItem touch1, TouchItem touch2);
		
		/// <summary>
		/// Raised both for two pointers moving in opposing directions and for scroll-wheel input.
		/// </summary>
		public static Gesture2 OnPinch;
		public static Gesture2 OnDrag;
		public static Gesture2 OnTwist;
		
		public delegate void GestureDelta(float delta);
		
		/// <summary>
		/// These static accessors go through Instance, so they only work while the singleton
		/// exists.
		/// </summary>
		public static bool isPinching
		{
			get { return Instance.m_isPinching; }
			set { Instance.m_isPinching = value; }
		}
		
		public static bool isDragging
		{
			get { return Instance.m_isDragging; }
			set { Instance.m_isDragging = value; }
		}
		
		public static bool isTwisting
		{
			get { return Instance.m_isTwisting; }
			set { Instance.m_isTwisting = value; }
		}

		//=================================================================
		// MOUSE
		//=================================================================

		private const int MAX_MOUSE_BUTTONS = 7; // 0 = LMB, 1 = RMB, 2 = MMB

		
		[InspectorLabel("Mouse Emulation")]
		public InspectorLabelItem _label_mouse;

		/// <summary>
		/// Multiplies Input.mouseScrollDelta into the delta of the scroll-wheel pinch items.
		/// </summary>
		public float m_mWheelScale              = 10.0f;
		public float m_mousePanScale            = 10.0f;
		/// <summary>
		/// When false Update_Mouse returns at once, so no mouse button or wheel input produces
		/// events.
		/// </summary>
		public bool m_emulateMouse              = false;
		public bool[] m_mouseButtons            = new bool[MAX_MOUSE_BUTTONS];
		public static bool emulateMouse
		{
			get
			{
				return Instance.m_emulateMouse;
			}
			set
			{
				Instance.m_emulateMouse = value;
			}
		}

		// UI

		public UnityEngine.UI.Text m_debugText;
		
		#region UNITY_CALLS

		[ContextMenu("Help")]
		public void Context_Help()
		{
			HelpSystem.OpenURL(this.GetType().Name);
		}
		
		/// <summary>
		/// Subscribes debug logging to the single-pointer events listed below when DEBUG is on,
		/// then builds the canvas list so UI tests work from the first Update; canvases created
		/// later are only seen after another UpdateCanvasList call.
		/// </summary>
		void Start()
		{
			m_standaloneComponent = GameObject.FindObjectOfType<StandaloneInputModule>();
			
			// This is set for DEBUG_MODE to allow easy testing.
			if (DEBUG)
			{
				OnDown       			+= OnDown_Handler;
				OnTap       			+= OnTap_Handler;
				OnLongTap     			+= OnLongTap_Handler;
				OnLongTapCancel			+= OnLongTapCancel_Handler;
				OnLongTapStart    		+= OnLongTapStart_Handler;
				OnDoubleTapDown			+= OnDoubleTapDown_Handler;
				OnDoubleTapUp   		+= OnDoubleTapUp_Handler;
			}
			
			UpdateCanvasList();
		}

		/// <summary>
		/// Unity scene-load message; the canvas list is rebuilt because canvases from the previous
		/// scene are gone and the new scene brings its own.
		/// </summary>
		public void OnLevelWasLoaded()
		{
			if (DEBUG) { Debug.Log(this.GetType().Name+".OnLevelLoaded()", this.gameObject); }
			
			UpdateCanvasList();
		}
		
		/// <summary>
		/// Touches are processed before the mouse so that Update_Mouse can see which finger ids 0
		/// to 2 already have items; the double-tap expiry runs last so a down in this frame is
		/// still compared against the old window.
		/// </summary>
		void Update()
		{
			DisplayTouches();

			int total_touches = Input.touchCount;
			if (total_touches > 0)
			{
				// convert Input.touches into our local touch item system
				Update_Touch();
			}
			else
			{
				// reset these states once all touches are gone while still active
				m_isPinching = false;
				m_isDragging = false;
				m_isTwisting = false;
			}

			Update_Mouse();
				
			// With a first tap at 3.0 and threshold 0.5, the first Update after 3.5 clears the
			// pending id, so a later down starts a new pair.
			if (Time.time > (m_doubleTapTime + m_doubleTapThreshold)) 
			{
				m_doubleTapIndex = -255;
			}
		}

		#endregion
		#region UNITY_INPUT

		/// <summary>
		/// Maps each Unity Touch by fingerId to its TouchItem; phases arriving for an id with no
		/// item pass null, which every Process method ignores.
		/// </summary>
		void Update_Touch()
		{
			// process touches
			for(int i = 0; i < Input.touchCount; i++) 
			{
				Touch touch = Input.GetTouch(i);
				TouchItem touchitem = GetTouchItem(touch.fingerId);
				
				switch (touch.phase)
				{
					case TouchPhase.Began:
					{
						// start new touch
						if (touchitem != null)
						{
							// A Began for an id that still has an item discards the old one, so
							// the touch always starts with fresh flags and start time; the
							// following null check then always creates the new item.
							RemoveTouchItem(touchitem);
							touchitem = null;
						}
						if (touchitem == null)
						{
							touchitem = CreateTouchItem(touch);
							m_touchItems.Add(touchitem);
						}
						
						ProcessTouchBegin(touchitem);
						break;
					}
					case TouchPhase.Stationary:
					{
						// keep the same touch
						ProcessTouchStationary(touchitem);
						break;
					}
					case TouchPhase.Moved:
					{
						// move touch around
						ProcessTouchMoved(touchitem, touch.position);
						break;
					}
					// Ended and Canceled share this path, so a cancelled touch still raises its
					// release event and is removed.
					case TouchPhase.Ended:
					// a touch the system cancels ends as well
					case TouchPhase.Canceled:
					{
						// end touch
						ProcessTouchEnded(touchitem);
						RemoveTouchItem(touchitem);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Each button i maps to the pointer id -i-1; down, up and held are checked in that order
		/// with continue, so a button goes through at most one Process step per frame.
		/// </summary>
		void Update_Mouse()
		{
			// standalone mouse emulation
			
			if (m_emulateMouse == false) { return; }

			int total_mouse = 0;
			
			for(int i = 0; i < MAX_MOUSE_BUTTONS; i++) 
			{
				// mouse works on finger m_touchItem ids 0, 1 and 2
				
				if (Input.touchCount > 0 && i < 3)
				{
					// While real fingers are down, buttons 0 to 2 are skipped whenever a TouchItem
					// with the same number as finger id exists.
					TouchItem touchitem = GetTouchItem(i);
					if (touchitem != null) { continue; } 
				}					
				
				// get fake touchitem id for mouse
				int id = -i - 1; // -1, -2, -3
				TouchItem mouseitem = GetTouchItem(id);	
				
				if (Input.GetMouseButtonDown(i))
				{
					// start new mouse click
					if (mouseitem != null)
					{
						RemoveTouchItem(mouseitem);
						mouseitem = null;
					}
					if (mouseitem == null)
					{
						// The item is named "Mouse" followed by its id, for example "Mouse -1" for
						// the left button.
						mouseitem = CreateTouchItem(id, new Vector2(Input.mousePosition.x, Input.mousePosition.y), "Mouse");
						m_touchItems.Add(mouseitem);
					}					
					
					ProcessTouchBegin(mouseitem);
					continue;
				}
				
				if (Input.GetMouseButtonUp(i))
				{
					// release mouse click
					if (mouseitem == null) { continue; }
					
					ProcessTouchEnded(mouseitem);
					RemoveTouchItem(mouseitem);
					continue;
				}
				
				// Any change of position, however small, goes to ProcessTouchMoved, where AddPoint
				// decides whether it counts as movement; an unchanged position feeds the long-tap
				// timers.
				if (Input.GetMouseButton(i))
				{
					// hold down mouse click
					if (mouseitem == null) { continue; }
					
					Vector2 new_position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
					if (new_position != mouseitem.position)
					{
						// mouse down move
						ProcessTouchMoved(mouseitem, new_position);
					}
					else
					{
						// mouse down stationary
						ProcessTouchStationary(mouseitem);
					}
					
					total_mouse ++;
				}
			}
			
			// Each wheel frame builds two temporary items at the mouse position that never enter
			// m_touchItems; their delta is the scroll delta times m_mWheelScale, so one notch of
			// (0, 1) becomes (0, 10). OnUp follows only when OnPinch has a subscriber.
			float scroll_wheel = Input.GetAxis("Mouse ScrollWheel");
			if (scroll_wheel != 0.0f)
			{
				// mouse wheel zoom

				TouchItem new_item1 = new TouchItem();
				TouchItem new_item2 = new TouchItem();
				new_item1.position = new_item2.position = Input.mousePosition;
				
				new_item1.over_ui = IsPointerOverUIObject(new_item1.position);
				new_item1.target_object = (new_item1.over_ui) ? GetUIObject(new_item1.position) : null;
				
				new_item2.over_ui = new_item1.over_ui;
				new_item2.target_object = new_item1.target_object;
				
				new_item1.delta = new_item2.delta = Input.mouseScrollDelta * m_mWheelScale;	
				
				if (OnPinch != null)
				{
					OnPinch(new_item1, new_item2);
					if (OnUp != null)
					{
						OnUp(new_item1);
					}
				}
			}
		}
		#endregion
		#region UNITY_TOUCH

		/// <summary>
		/// Raises OnDown for every new pointer, then either completes a double tap or records this
		/// down as the first of a possible pair.
		/// </summary>
		void ProcessTouchBegin(TouchItem touchitem)
		{
			// new touch began
			if (touchitem == null) { return; }
			
			if (OnDown != null)
			{
				// always notify of new touch
				OnDown(touchitem);
			}
			
			// The double tap is only completed, and doubletap and used only set, when
			// OnDoubleTapDown has a subscriber; a matching down after the window neither fires nor
			// records a new first tap.
			if (m_doubleTapIndex == touchitem.id)
			{
				// could be a double tap
				if (Time.time < (m_doubleTapTime+m_doubleTapThreshold))
				{
					// is a double tap
					if (OnDoubleTapDown != null)
					{
						// The pending id and time stay unchanged, so with threshold 0.5 downs at
						// 0.0, 0.2 and 0.4 raise a double tap on both the second and the third.
						OnDoubleTapDown(touchitem);
						
						// mark this touch as a double tap
						touchitem.doubletap = true;
						
						// mark this touch as used
						touchitem.used = true;
					}
				}
			}
			else
			{
				m_doubleTapTime = Time.time;
				m_doubleTapIndex = touchitem.id;
			}
		}
		
		/// <summary>
		/// Only items not marked used and whose points2 still holds a single entry can become long
		/// taps, moving through the start stage and then the full stage.
		/// </summary>
		void ProcessTouchStationary(TouchItem touchitem)
		{
			// processing a touch that was held but not moved
			if (touchitem == null) { return; }
			if (touchitem.used) { return; }
			if (touchitem.points2.Count != 1) { return; }

			if (touchitem.longtap_start == false)
			{
				if (Time.time > (touchitem.GetStartTime() + m_longTapStart))
				{
					// is a long tap start
					
					touchitem.longtap_start = true;
					
					if (OnLongTapStart != null)
					{
						OnLongTapStart(touchitem);
					}
				}
			}
			else if (touchitem.longtap == false)
			{
				// Measured from the same start time as the start stage, so m_longTapDuration
				// counts from when OnLongTapStart fired.
				if (Time.time >= (touchitem.GetStartTime() + m_longTapStart + m_longTapDuration))
				{
					// is a long tap

					touchitem.longtap = true;
					
					// used is set only when OnLongTap has a subscriber; once longtap is true,
					// further stationary frames do nothing.
					if (OnLongTap != null)
					{
						// mark this touch as used
						touchitem.used = true;
						
						OnLongTap(touchitem);
					}
				}
			}
		}
		
		/// <summary>
		/// Refreshes the item's UI state on every call, but gestures are only judged once AddPoint
		/// reports movement beyond the distance threshold.
		/// </summary>
		void ProcessTouchMoved(TouchItem touchitem, Vector2 new_position)
		{
			// processing a touch that has moved
			if (touchitem == null) { return; }
			
			m_lastProcessTouchMove = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
			
			bool moved = touchitem.AddPoint(new_position, new_position - touchitem.position);
			touchitem.over_ui = IsPointerOverUIObject(new_position);
			touchitem.target_object = (touchitem.over_ui) ? GetUIObject(new_position) : null;
			
			// if true, then the touch item has moved outside the sensitivity distance
			if (moved == false) { return; }
			
			// Moving after the long-tap start cancels it and marks the touch used, so no long tap
			// follows even if it stops again; this also runs after OnLongTap has fired, since
			// longtap_start stays set.
			if (touchitem.longtap_start)
			{
				// cancel a long tap start if it happens
				touchitem.longtap_start = false;
				touchitem.longtap       = false;
				
				// mark this touch as used
				touchitem.used = true;
				
				if (OnLongTapCancel != null)
				{
					OnLongTapCancel(touchitem);
				}
			}
			
			// Mouse items are counted too, so a finger plus a held mouse button also form a pair;
			// with three or more pointers no two-pointer event is raised.
			if (m_touchItems.Count == 2)
			{
				// get touch info
				TouchItem touch1 = m_touchItems[0];
				TouchItem touch2 = m_touchItems[1];
				
				
				// distance between touches
				m_distance = Vector2.Distance(touch1.position, touch2.position);
				
				// dot product
				m_dot = Vector2.Dot(touch1.delta.normalized, touch2.delta.normalized);
				
				// angle between touches
				m_angle = 0.0f;
				// m_angle is the signed angle in degrees from screen up to the line from touch1 to
				// touch2: 90 when touch2 is directly right of touch1, -90 when directly left.
				Vector2 direction = (touch2.position - touch1.position).normalized;
				m_angle = Vector2.Angle(Vector2.up, direction);
				if (Vector2.Dot(Vector2.right, direction) < 0) 
				{
					m_angle = -m_angle;
				}

				// Each item of the pair records the other's id.
				touch1.other_id = touch2.id;
				touch2.other_id = touch1.id;
				
				// m_dot is the cosine between the two move directions: both moving up gives 1 and
				// OnDrag, moving apart horizontally gives -1 and OnPinch, and values from -0.5 to
				// 0.5 raise neither; a zero delta normalizes to zero and so gives 0.
				if (m_dot > 0.5f)
				{
					if (OnDrag != null)
					{
						OnDrag(touch1, touch2);
					}
				}
				else if (m_dot < -0.5f)
				{
					if (OnPinch != null)
					{
						OnPinch(touch1, touch2);
					}
				}
			}
			else
			{
				// reset pinch/drag/twist states
				m_distance   = 0.0f;
				m_angle      = 0.0f;
				m_dot        = 0.0f;
			}
			
			// Raised for every accepted move whatever the pointer count, after any drag or pinch.
			if (OnSwipe != null)
			{
				OnSwipe(touchitem);
			}
		}
		
		/// <summary>
		/// Refreshes the UI state at the final position, then picks one release event: double-tap
		/// up (only with subscribers), then the long-tap path, then a quick tap, else OnUp; items
		/// with more than one point only choose between double-tap up and OnUp.
		/// </summary>
		void ProcessTouchEnded(TouchItem touchitem)
		{
			// touch has stopped
			if (touchitem == null) { return; }

			touchitem.over_ui = IsPointerOverUIObject(touchitem.position);
			touchitem.target_object = (touchitem.over_ui) ? GetUIObject(touchitem.position) : null;
			
			if (touchitem.points2.Count == 1)
			{
				if (touchitem.doubletap && OnDoubleTapUp != null)
				{
					// double tap release
					
					OnDoubleTapUp(touchitem);
				}
				else if (touchitem.longtap_start)
				{
					if (touchitem.longtap)
					{
						// long tap release
						
						if (OnUp != null)
						{
							OnUp(touchitem);
						}
					}
					else
					{
						// cancel long tap
						
						if (OnLongTapCancel != null)
						{
							OnLongTapCancel(touchitem);
						}
						
						if (OnUp != null)
						{
							OnUp (touchitem);
						}
					}
				}
				else if (Time.time < (touchitem.time_start+m_tapDuration) && OnTap != null)
				{
					// single tap release
					
					OnTap(touchitem);
				}
				else
				{
					// touch release
					
					if (OnUp != null)
					{
						OnUp(touchitem);
					}
				}
			}
			else
			{
				if (touchitem.doubletap && OnDoubleTapUp != null)
				{
					// double tap release
					
					OnDoubleTapUp(touchitem);
				}
				else
				{
					// pinch/drag/etc release
					
					if (OnUp != null)
					{
						OnUp(touchitem);
					}
				}
			}
		}

		/// <summary>
		/// The list is set to an empty array first, so if the search throws the list stays empty
		/// rather than stale; FindObjectsOfType returns only active canvases.
		/// </summary>
		public static void UpdateCanvasList()
		{
			if (Input_Touch.Instance == null) { return; }
			
			Input_Touch.Instance.m_canvasList = new Canvas[0];
			
			try
			{
				Input_Touch.Instance.m_canvasList = GameObject.FindObjectsOfType<Canvas>();
			}
			catch (System.Exception exception)
			{
				Debug.LogError("[ Input_Touch ] UpdateCanvasList(): " + exception);
			}
		}
		
		/// <summary>
		/// Instance wrapper around the static method, so it can be picked as a target for UI events
		/// in the Inspector.
		/// </summary>
		public void UpdateCanvasList_ForUIEvents()
		{
			UpdateCanvasList();
		}
		
		bool IsPointerOverUIObject(Touch touch)
		{
			if (m_canvasList == null) { return false; }
			
			for (int i = 0; i < m_canvasList.Length; i++)
			{ 
				if (IsPointerOverUIObject(m_canvasList[i], touch.position))
				{
					return true;
				}
			}
			
			return false;
		}
		
		bool IsPointerOverUIObject(Canvas canvas, Touch touch)
		{
			return IsPointerOverUIObject(canvas, touch.position);
		}

		bool IsPointerOverUIObject(float x, float y)
		{
			return IsPointerOverUIObject(new Vector2(x, y));
		}

		/// <summary>
		/// True as soon as any canvas in the list reports a UI-layer hit at the screen position.
		/// </summary>
		bool IsPointerOverUIObject(Vector2 position)
		{
			if (m_canvasList == null) { return false; }
			
			for (int i = 0; i < m_canvasList.Length; i++)
			{ 
				if (IsPointerOverUIObject(m_canvasList[i], position))
				{
					return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// Pointers over canvases without a GraphicRaycaster count as not over UI. Only hits on the
		/// "UI" layer are counted, "IgnoreUI" hits are skipped entirely, and other layers are only
		/// listed; NameToLayer returns -1 for an undefined layer, which no object matches.
		/// </summary>
		bool IsPointerOverUIObject(Canvas canvas, Vector2 screenPosition)
		{
			if (canvas == null) { return false; }
			
			PointerEventData currentPointerData = new PointerEventData(EventSystem.current);
			currentPointerData.position = screenPosition;
			
			GraphicRaycaster raycaster = canvas.gameObject.GetComponent<GraphicRaycaster>();
			if (raycaster == null) return false;
			
			List<RaycastResult> raycastResults = new List<RaycastResult>();			
			raycaster.Raycast(currentPointerData, raycastResults);
			
			int ui_layer     = LayerMask.NameToLayer("UI");
			int ignoreui_layer = LayerMask.NameToLayer("IgnoreUI");
			
			string raycast_info = "Raycast Hit Results: " + raycastResults.Count + "\n";
			int raycast_hits = 0;
			for (int i = 0; i < raycastResults.Count; i++) 
			{
				if (raycastResults[i].gameObject.layer == ignoreui_layer) { continue; }
				
				if (raycastResults[i].gameObject.layer == ui_layer) 
				{
					raycast_hits ++;
				}
				
				raycast_info += string.Format("- {0}, Layer {1} \n", raycastResults[i].gameObject.name, LayerMask.LayerToName(raycastResults[i].gameObject.layer));
			}
			
			// Each call overwrites the debug text, so it shows the hits of the last canvas tested.
			if (m_debugText != null)
			{
				m_debugText.text = raycast_info;
			}
			
			return (raycast_hits > 0);
		}
		
		/// <summary>
		/// Returns the first canvas's non-null result, in canvas-list order.
		/// </summary>
		public static GameObject GetUIObject(Vector2 screenPosition)
		{
			GameObject target = null;
			
			for (int i = 0; i < Input_Touch.Instance.m_canvasList.Length; i++)
			{
				target = GetUIObject(Input_Touch.Instance.m_canvasList[i], screenPosition);
				if (target != null) { break; }
			}
			
			return target;
		}
		
		/// <summary>
		/// Walks raycast hits in order and returns the parent of the first hit whose parent has a
		/// Button, Toggle, Slider, Scrollbar or InputField; hits of every layer count here. With no
		/// such parent it returns the last hit's object, and null when nothing is hit.
		/// </summary>
		public static GameObject GetUIObject(Canvas canvas, Vector2 screenPosition)
		{
			if (canvas == null) { return null; }
			
			PointerEventData currentPointerData = new PointerEventData(EventSystem.current);
			currentPointerData.position = screenPosition;
			
			GraphicRaycaster raycaster = canvas.gameObject.GetComponent<GraphicRaycaster>();
			if (raycaster == null) return null;
			
			List<RaycastResult> raycastResults = new List<RaycastResult>();			
			
			raycaster.Raycast(currentPointerData, raycastResults);
			
			string raycast_info = "Raycast: hit " + raycastResults.Count + " UI objects:\n";
			
			GameObject target = null;
			
			for (int i = 0; i < raycastResults.Count; i++) 
			{
				RaycastResult result = raycastResults[i];
				target = result.gameObject;
				
				if (IsInteractiveObject(target.gameObject.transform.parent.gameObject))
				{
					target = target.gameObject.transform.parent.gameObject;
					raycast_info += "- "+target.name + " = " +GetInteractiveObject(target) + "\n";
					break;
				}
				
				raycast_info += "- "+target.name + "\n";
			}
			
			return target;
		}
		
		/// <summary>
		/// Looks only at components on the given object itself, not its parents or children.
		/// </summary>
		public static bool IsInteractiveObject(GameObject obj)
		{
			if (obj.GetComponent<UnityEngine.UI.Button>() != null)
			{
				return true;
			}
			
			if (obj.GetComponent<UnityEngine.UI.Toggle>() != null)
			{
				return true;
			}
			
			if (obj.GetComponent<UnityEngine.UI.Slider>() != null)
			{
				return true;
			}
			
			if (obj.GetComponent<UnityEngine.UI.Scrollbar>() != null)
			{
				return true;
			}
			
			if (obj.GetComponent<UnityEngine.UI.InputField>() != null)
			{
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Checks in the same order as IsInteractiveObject, so an object with both a Button and a
		/// Toggle reports "Button".
		/// </summary>
		public static string GetInteractiveObject(GameObject obj)
		{
			if (obj.GetComponent<UnityEngine.UI.Button>() != null)
			{
				return "Button";
			}
			
			if (obj.GetComponent<UnityEngine.UI.Toggle>() != null)
			{
				return "Toggle";
			}
			
			if (obj.GetComponent<UnityEngine.UI.Slider>() != null)
			{
				return "Slider";
			}
			
			if (obj.GetComponent<UnityEngine.UI.Scrollbar>() != null)
			{
				return "Scrollbar";
			}
			
			if (obj.GetComponent<UnityEngine.UI.InputField>() != null)
			{
				return "InputField";
			}
			
			return "Unknown";
		}
		
		/// <summary>
		/// Casts a physics ray from the camera through the pointer over unlimited distance,
		/// filtered by the mask, and writes the result into the given item and returns it; on a
		/// miss only target_object is cleared, and hit and ray keep earlier values.
		/// </summary>
		public static TouchItem GetSceneObject(TouchItem touch, Camera target_camera, LayerMask layermask, bool showlines = false)
		{
			Ray ray = target_camera.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, 0));
			
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit, float.PositiveInfinity, layermask.value))
			{
				touch.target_object = hit.collider.gameObject;
				touch.hit = hit;
				touch.ray = ray;
				
				if (showlines)
				{
					Debug.DrawLine(target_camera.transform.position, hit.point, Color.red);
					hit.point.DrawNormal(hit.normal, Color.red);
				}
			}
			else
			{
				touch.target_object = null;
			}
			
			return touch;
		}

		#endregion
		#region UNITY_TOUCH_SYSTEM

		public TouchItem CreateTouchItem(Touch touch, string override_name = "")
		{
			return CreateTouchItem(touch.fingerId, touch.position, override_name);
		}
		
		/// <summary>
		/// With an override name "Mouse" and id -2 the item is named "Mouse -2"; otherwise the name
		/// set by TouchItem is kept.
		/// </summary>
		public TouchItem CreateTouchItem(int fingerId, Vector2 position, string override_name = "")
		{
			TouchItem ti = new TouchItem(fingerId, m_distanceThreshold);
			if (override_name != string.Empty)
			{
				ti.name = override_name + " " + ti.id;
			}
			ti.SetDistanceThreshold(m_distanceThreshold);
			ti.SetStartTime(-1);
			ti.over_ui = IsPointerOverUIObject(position);
			ti.target_object = (ti.over_ui) ? GetUIObject(position) : null;
			// A new pointer's previous position is where it went down, so its first delta is zero.
			ti.position = position;
			ti.AddPoint(position, Vector2.zero);
			
			return ti;
		}
		
		/// <summary>
		/// Linear search returning the first item with a matching finger id, or null; mouse items
		/// are found by their negative ids.
		/// </summary>
		public TouchItem GetTouchItem(int id)
		{
			for (int i = 0; i < m_touchItems.Count; i++)
			{
				if (m_touchItems[i].GetFingerId() == id)
				{
					return m_touchItems[i];
				}
			}
			return null;
		}
		
		/// <summary>
		/// The end time is stamped before removal; removing an item that is not in the list only
		/// changes its end time.
		/// </summary>
		public void RemoveTouchItem(TouchItem touchitem_to_remove)
		{
			if (touchitem_to_remove == null) { return; }
			
			touchitem_to_remove.SetEndTime(Time.time);
			
			m_touchItems.Remove(touchitem_to_remove); // clean up
		}

		//=================================================================
		// DEBUG
		//=================================================================

		void DisplayTouches()
		{
			// Lists every tracked item with its list index, id, position and over-UI state, and
			// the state of each mouse button while emulation is on.
			if (DEBUG == false) { return; }
			
			if (m_debugText == null) { return; }

			m_debugText.text = string.Format("Touches = {0}\n", Input.touchCount);
			
			for (int i = 0; i < m_touchItems.Count; i++)
			{
				TouchItem item = m_touchItems[i];
				string item_string = string.Format("- {0}: {1} {2} = {3}", i, item.id, item.position, item.over_ui);
				m_debugText.text += item_string + "\n";
			}

			if (m_emulateMouse)
			{
				m_debugText.text += "\n";
				m_debugText.text += "Mouse: "+IsPointerOverUIObject(Input.mousePosition)+"\n";
				
				for (int i = 0; i < MAX_MOUSE_BUTTONS; i++)
				{
					m_debugText.text += string.Format("- Button {0}: {1}\n", i, Input.GetMouseButton(i));
				}
			}
		}

		public static void DebugHandler(string type, string method, TouchItem touch)
		{
		}
		
		public static void DebugHandler2(string type, string method, TouchItem touch1, TouchItem touch2, string extra = "")
		{
			// Logs each item's id, position and delta on its own line; the delta arguments are
			// placeholders 6 and 7.
			Debug.Log(string.Format("{0}.{1}(): {2}:{3} = {6}\n{0}.{1}(): {4}:{5} = {7}", type, method, touch1.id, touch1.position, touch2.id, touch2.position, touch1.delta, touch2.delta), Instance.gameObject);
		}
		
		//-----------------------------------------------------------------

		void OnDown_Handler(TouchItem touch)
		{
			// Each handler passes its own name, such as "OnTap_Handler", obtained through
			// reflection.
			DebugHandler(this.GetType().Name, MethodBase.GetCurrentMethod().Name, touch);
		}
		
		void OnUp_Handler(TouchItem touch)
		{
			DebugHandler(this.GetType().Name, MethodBase.GetCurrentMethod().Name, touch);
		}
		
		void OnTap_Handler(TouchItem touch)
		{
			DebugHandler(this.GetType().Name, MethodBase.GetCurrentMethod().Name, touch);
		}
		
		void OnLongTap_Handler(TouchItem touch)
		{
			DebugHandler(this.GetType().Name, MethodBase.GetCurrentMethod().Name, touch);
		}

		void OnLongTapCancel_Handler(TouchItem touch)
		{
			DebugHandler(this.GetType().Name, MethodBase.GetCurrentMethod().Name, touch);
		}
		
		void OnLongTapStart_Handler(TouchItem touch)
		{
			DebugHandler(this.GetType().Name, MethodBase.GetCurrentMethod().Name, touch);
		}

		void OnDoubleTapDown_Handler(TouchItem touch)
		{
			DebugHandler(this.GetType().Name, MethodBase.GetCurrentMethod().Name, touch);
		}
		
		void OnDoubleTapUp_Handler(TouchItem touch)
		{
			DebugHandler(this.GetType().Name, MethodBase.GetCurrentMethod().Name, touch);
		}
		
		void OnSwipe_Handler(TouchItem touch)
		{
			DebugHandler(this.GetType().Name, MethodBase.GetCurrentMethod().Name, touch);
		}
		
		void OnPinch_Handler(TouchItem touch1, TouchItem touch2)
		{
			DebugHandler2(this.GetType().Name, MethodBase.GetCurrentMethod().Name, touch1, touch2);
		}
		
		void OnDrag_Handler(TouchItem touch1, TouchItem touch2)
		{
			// Builds the same two-line message DebugHandler2 would log for the pair.
			Debug.Log(string.Format("{0}.{1}(): {2}:{3} = {6}\n{0}.{1}(): {4}:{5} = {7}", this.GetType().Name, MethodBase.GetCurrentMethod().Name, touch1.id, touch1.position, touch2.id, touch2.position, touch1.delta, touch2.delta), Instance.gameObject);
		}
		
		void OnTwist_Handler(TouchItem touch1, TouchItem touch2)
		{
			DebugHandler2(this.GetType().Name, MethodBase.GetCurrentMethod().Name, touch1, touch2);
		}

		#endregion
	}
}
