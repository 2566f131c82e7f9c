/*
 * Draws an immediate-mode dropdown at this object's screen position through Popup.List and tracks
 * the chosen index into item_list. After UpdateList, entry 0 is list_header and the items follow
 * it. The rectangle and style are built once on the first OnGUI, and again after ResetGUI. A new
 * choice updates the button label, sets a flag that ListChanged reads and clears, and sends a
 * "ListChanged" message to on_changed_target.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropDownList : MonoBehaviour
{
	public bool show_list = false;
	public string list_header = "List Header";
	public List<string>item_list = new List<string>();
	public int list_width = 150;
	public int list_height = 150;
	
	private Vector2 list_scrollPosition = new Vector2(0,0);
	private string lastTooltip = string.Empty ;
	
	#region UnityGUIListStuff
	private GUIContent[] content_list ;
	public Camera gui_camera ;
	private Rect list_rect ;
	public Vector3 screen_pos ;
	public int list_index = 0;
	private GUIContent list_button;
	
	public bool	list_was_changed = false;
	public float list_updated_time = 0.0f;
	
	//Used by HelpSystem
	[ContextMenu("Help")]
	void	Context_Help()
	{
		HelpSystem.OpenURL( this.GetType().Name );
	}
	
	private GUIContent[]	ConvertArrayToContent( List<string> in_list ){  return ConvertArrayToContent( in_list.ToArray() );  }
	
	/// <summary>
	/// Each entry uses this object's name as its tooltip, so every row shows the same tooltip.
	/// </summary>
	private GUIContent[]	ConvertArrayToContent( string[] in_array )
	{
		GUIContent[] temp_array = new GUIContent[ in_array.Length ];
		
		for( int i = 0; i < in_array.Length; ++i )
		{
			temp_array[i] = new GUIContent( in_array[i], this.name);
		}
		return temp_array;	
	}  //end ConvertToContent()
	
	/// <summary>
	/// Replaces all items, puts the header back at index 0 and resets the selection to it. This
	/// relies on list_button, which InitGUIStyle creates on the first OnGUI.
	/// </summary>
	public void			UpdateList( string[] new_item_list ) 
	{ 
		item_list.Clear();
		item_list.Add( list_header );
		
		foreach( string item in new_item_list )  item_list.Add( item );
		
		list_index = 0; 
		list_button.text = item_list[ list_index ];
		list_updated_time = Time.time;
		
		content_list = ConvertArrayToContent( item_list );
	}
	
	/// <summary>
	/// The Append overloads leave list_index and the button label unchanged.
	/// </summary>
	public void			AppendList( string new_item )
	{
		item_list.Add( new_item );
		content_list = ConvertArrayToContent( item_list );
	}
	
	public void			AppendList( string[] new_item_list )
	{
		foreach( string item in new_item_list )  item_list.Add( item );
		content_list = ConvertArrayToContent( item_list );
	}
	
	/// <summary>
	/// Returns true once per change, because the flag is cleared on read.
	/// </summary>
	public bool			ListChanged() 
	{ 
		if( list_was_changed ) 
		{
			list_was_changed = false; 
			return true;
		} 
		return false; 
	}
	
	public GameObject	on_changed_target = null;
	public void			SetOnChangeListener( GameObject target_obj ) { on_changed_target = target_obj; }
	
	public int			GetCurrentIndex() 	{ return list_index; }
	/// <summary>
	/// Returns an empty string for an empty list or a negative index.
	/// </summary>
	public string		GetCurrentItem() 	
	{ 
		if(item_list.Count == 0) 
		{
			return "";
		}
		else if(list_index < 0) 
		{
			return "";
		}
		return this.item_list[ list_index ];
	}
	//:End UnityGUI ListStuff
	#endregion
	
	public void ResetGUI()
	{
		has_init_guistyle = false;
	}
	
	private bool has_init_guistyle = false;
	private GUIStyle list_style = null;
	
	/// <summary>
	/// Screen points count y from the bottom and GUI rectangles count it from the top, so y is
	/// flipped: with Screen.height 1080 and screen_pos.y 900, the list starts at y 180.
	/// </summary>
	private void InitGUIStyle()
	{
		screen_pos = gui_camera.WorldToScreenPoint( this.transform.position );
		
		list_rect.x 		= screen_pos.x;
		list_rect.y			= Screen.height - screen_pos.y;
		list_rect.width 	= list_width;
		list_rect.height 	= list_height;
		
		// Entries are drawn flat, and the button background appears only on hover or on the
		// selected entry (onNormal).
		list_style = new GUIStyle( GUI.skin.button );
		list_style.alignment 			= TextAnchor.MiddleLeft;
		list_style.hover.background 	= list_style.normal.background;
		list_style.onNormal.background  = list_style.normal.background;
		list_style.normal.background 	= null; 
		// A reset keeps the label of the chosen item; the first call shows the header.
		list_button = new GUIContent ( list_button != null ? list_button.text : list_header, this.name );
		
		has_init_guistyle = true;
	}
	
	//Show the generic "Popup" list
	private void OnGUI() 
	{
		if( !has_init_guistyle ) InitGUIStyle();
		
		// Popup.List changes this copy by ref, so the old index is kept for comparison.
		int new_index = list_index;
		
			if(item_list != null && item_list.Count > 0)
			{
				if (Popup.List( list_rect, 
				                ref show_list, 
				                ref list_scrollPosition, 
				                ref new_index, 
				                list_button, 
				                content_list, 
				                list_style ) ) 
				{
					if( new_index != list_index )
					{
						list_index = new_index;
						list_button.text = item_list[ list_index ];
						list_was_changed = true;
						if( on_changed_target != null ) on_changed_target.SendMessage( "ListChanged", this );
					}
				}
			}
	
		// The tooltip is only reliable during Repaint, so it is sampled only then.
		if (Event.current.type == EventType.Repaint && GUI.tooltip != lastTooltip) {
			lastTooltip = GUI.tooltip;
		}
	}
	
}  //end DropDownList()
