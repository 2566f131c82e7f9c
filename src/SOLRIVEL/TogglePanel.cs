/*
 * Drives a slide-out UI panel between "open" and "close" states on its UIObject, keeping an
 * optional button sprite and tab colour in step with that state. A panel changes state from
 * SetToggle (usually wired to a button), from an edge swipe that can only open it, or from an
 * optional timer that closes it again. When a TogglePanelGroup is assigned, the panel registers
 * with it in Start and hands SetToggle over to the group, which then opens or closes the panels it
 * holds. m_panelState is the one flag that every path reads and writes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


namespace SOLRIVEL
{
	[ RequireComponent( typeof( UIObject ) ) ]
	public class TogglePanel : MonoBehaviour
	{
		/// <summary>
		/// Logs swipe details when set.
		/// </summary>
		public bool DEBUG = false;
		public UIObject m_UIObject;
		public bool m_panelState = false;
		/// <summary>
		/// When set, Start applies the inspector value of m_panelState so the visuals match it from
		/// the first frame.
		/// </summary>
		public bool m_autoSetState = false;

		public GameObject m_buttonObj;
		[ HideInInspector ] public string m_buttonOpenText = ">";
		[ HideInInspector ] public string m_buttonCloseText = "<";
		public Image m_buttonImage;
		public Sprite m_buttonOpenImage;
		public Sprite m_buttonCloseImage;

		public Image m_tabImage;
		public Color m_tabOpenColor;
		public Color m_tabCloseColor;

		public bool m_autoClose = false;
		public float m_autoCloseDuration = 5.0f;

		public TogglePanelGroup m_togglePanelGroup;
		public GameObject m_panelBody;
		public Behaviour m_panelComponent;

		/// <summary>
		/// Chooses both the screen edge a swipe must start near and the direction it must travel to
		/// open the panel.
		/// </summary>
		public RectTransform.Edge m_edgeType = RectTransform.Edge.Left;

		public void Start()
		{
			if( m_UIObject == null )
			{
				m_UIObject = GetComponent<UIObject>();
			}

			if( m_UIObject == null )
			{
				Debug.LogError( "Unable to reference UIObject!" , gameObject );
			}

			if( m_buttonObj == null )
			{
				Debug.LogWarning( "No Button reference, will be unable to set the button text based on panel state." , gameObject );
			}
			
			if( m_autoSetState )
			{
				if( m_panelState )
				{
					SetPanelOpen();
				}
				else
				{
					SetPanelClose();
				}
			}

			if( m_togglePanelGroup != null )
			{
				m_togglePanelGroup.Register( this );
			}
		}

		/// <summary>
		/// Subscribing and unsubscribing as a pair keeps swipes from reaching a disabled panel.
		/// </summary>
		void OnEnable()
		{
			Input_Touch.OnSwipe += OnSwipe;
		}

		void OnDisable()
		{
			Input_Touch.OnSwipe -= OnSwipe;
		}

		void OnSwipe( TouchItem touchitem )
		{
			if( DEBUG )
			{
				Debug.Log( string.Format( "{0}.{1}( {2}, {3} ):" , gameObject.name , System.Reflection.MethodBase.GetCurrentMethod().Name , touchitem.id , touchitem.position ) );
			}

			// Only the direction of the swipe matters, so its length is normalised away.
			Vector2 absDelta = touchitem.abs_delta.normalized;
			Vector2 absDir = Vector2.zero;
			bool within_margin = false;
			if( m_edgeType == RectTransform.Edge.Left )
			{
				absDir = Vector2.right;
				// The first entry of points2 must lie within 5 pixels of the chosen edge.
				if( touchitem.points2[0].x < 5.0f )
				{
					within_margin = true;
				}
			}
			else if( m_edgeType == RectTransform.Edge.Right )
			{
				absDir = -Vector2.right;
				if( touchitem.points2[0].x > (Screen.width - 5) )
				{
					within_margin = true;
				}
			}
			else if( m_edgeType == RectTransform.Edge.Top )
			{
				// A Top panel opens on a downward swipe, so the wanted direction points down.
				absDir = -Vector2.up;
				if( touchitem.points2[0].y > Screen.height  - 5 )
				{
					within_margin = true;
				}
			}
			else if( m_edgeType == RectTransform.Edge.Bottom )
			{
				absDir = Vector2.up;
				if( touchitem.points2[0].y < 5.0f )
				{ 
					within_margin = true;
				}
			}
			
			// The dot product of two unit vectors is the cosine of the angle between them, so 0.8
			// allows about 37 degrees of drift: for a Left panel, a swipe of (1, 0) gives 1 and
			// opens it, while (0.71, 0.71) gives 0.71 and is ignored.
			float dot = Vector2.Dot( absDir , absDelta );
			if( DEBUG )
			{ 
				Debug.Log( "TogglePanel.OnSwipe( " + absDelta + " ) = " + dot );
			}

			// A swipe only opens the panel and never closes it.
			if( within_margin && dot > 0.8f && m_panelState == false )
			{
				SetPanelOpen();
			}
		}

		public void SetToggle()
		{
			if( m_togglePanelGroup != null )
			{
				m_togglePanelGroup.SetToggle( this );
			}
			else
			{
				// Cancels any pending AutoClose, so a timer started earlier cannot shut the panel
				// after this toggle.
				StopAllCoroutines();

				m_panelState = !m_panelState;
				if( m_panelState )
				{
					SetPanelOpen();
				}
				else
				{
					SetPanelClose();
				}
			}
		}

		public void SetPanelOpen()
		{
			m_panelState = true;

			m_UIObject.SetState( "open" );
				
			// The button shows the close image while the panel is open, since it stands for the
			// next action.
			UpdateButtonImage( m_buttonObj , m_buttonCloseImage );

			UpdateTabColor( m_tabOpenColor );

			// Each open starts a fresh timer.
			if( m_autoClose )
			{
				StartCoroutine( AutoClose( m_autoCloseDuration ) );
			}
		}

		public void SetPanelClose()
		{
			m_panelState = false;

			m_UIObject.SetState( "close" );
				
			UpdateButtonImage( m_buttonObj , m_buttonOpenImage );

			UpdateTabColor( m_tabCloseColor );
		}

		IEnumerator AutoClose( float wait_delay )
		{
			yield return new WaitForSeconds( wait_delay );

			SetPanelClose();

			// The group then holds no open panel, so the next click opens the group again.
			if( m_togglePanelGroup != null )
			{
				m_togglePanelGroup.m_currentPanel = null;
			}
		}

		public void SetTabColorOpen()
		{
			UpdateTabColor( m_tabOpenColor );
		}

		public void SetTabColorClose()
		{
			UpdateTabColor( m_tabCloseColor );
		}

		public void SetTabOpen()
		{
			// The tab reuses the button sprites, so an open tab shows the close image.
			m_tabImage.sprite = m_buttonCloseImage;
		}

		public void SetTabClose()
		{
			m_tabImage.sprite = m_buttonOpenImage;
		}

		public void UpdateButtonText( GameObject target_button_obj , string new_text )
		{
			// Returns early when m_buttonObj is unset, and then changes every child of the given
			// object that has a Text component.
			if( m_buttonObj == null )
			{
				return;
			}

			GameObject[] children = target_button_obj.gameObject.GetAllChildren();
			foreach( GameObject child in children )
			{
				Text itemText = child.GetComponent<Text>();
				if( itemText == null )
				{
					continue;
				}

				itemText.text = new_text;
			}
		}

		public void UpdateButtonImage( GameObject target_button_obj , Sprite new_sprite )
		{
			// Only m_buttonImage is changed.
			if( m_buttonImage == null )
			{
				return;
			}

			m_buttonImage.sprite = new_sprite;
		}

		public void UpdateTabColor( Color new_color )
		{
			if( m_tabImage == null )
			{
				return;
			}

			
			m_tabImage.color = new_color;
		}
	}
}
