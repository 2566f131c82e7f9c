/*
 * Draws a dropdown in immediate mode on every OnGUI call. A label acts as the button and toggles a
 * scrolling list below it, and a click outside the list closes it. Picking an entry writes its
 * index through listEntry, closes the list, and returns true only on that call.
 */
using UnityEngine;

public class Popup
{
	#region modified_OotiiGUIList
	public static bool List(Rect position, ref bool showList, ref Vector2 scrollPosition, ref int listEntry, GUIContent buttonContent, GUIContent[] listContent, GUIStyle listStyle)
	{
		// The strings convert implicitly to the current skin's "button" and "box" styles.
		return List(position, ref showList, ref scrollPosition, ref listEntry, buttonContent, listContent, "button", "box", listStyle);
	}
	
	private static int popupListHash = "PopupList".GetHashCode();
	
	public static bool List(Rect position, ref bool showList, ref Vector2 scrollPosition, ref int listEntry, GUIContent buttonContent, GUIContent[] listContent, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle) {
		
		// A control ID lets GetTypeForControl filter the events that belong to this control.
		int scrollViewID = GUIUtility.GetControlID(popupListHash, FocusType.Passive);
		bool changedValue = false;
		
		Rect buttonRect = new Rect(position.x, position.y, position.width, buttonStyle.CalcHeight(buttonContent, 1.0f));
		// The list starts 21 pixels below the button. The content is 16 pixels narrower to leave
		// room for a vertical scrollbar, and its height is row height times entry count, for
		// example 20 × 5 = 100. listContent must have at least one entry.
		Rect listRect = new Rect(position.x, position.y + 21, position.width, position.height); 
		Rect listContainerRect = new Rect(position.x, position.y + 21, position.width - 16, listStyle.CalcHeight(listContent[0], 1.0f) * listContent.Length);
		
		// A short list shrinks the visible area to fit its content instead of leaving empty space.
		if(listContainerRect.height < listRect.height)	listRect.height = listContainerRect.height;
		
		switch(Event.current.GetTypeForControl(scrollViewID))
		{
		case EventType.MouseDown:
			if( buttonRect.Contains( Event.current.mousePosition ))
			{
				showList = !showList;
			}
			else if(showList && !listRect.Contains(Event.current.mousePosition))
			{
				showList = false;
			}
			break;
		}
		GUI.Label(buttonRect, buttonContent, buttonStyle);
		if(showList)
		{
			/* The Box is effectively the background for the ListView, 
        which is what the Button appears to "expand" into when clicked. 
        We cannot just make the ListView bigger, since it's limited by 
        the size of its container (a GUILayout.BeginArea()). */
			GUI.Box(listRect, string.Empty, boxStyle);
			
			scrollPosition = GUI.BeginScrollView(listRect, scrollPosition, listContainerRect);
			int newListEntry = GUI.SelectionGrid(listContainerRect, listEntry, listContent, 1, listStyle);
			if( newListEntry != listEntry ) 
			{
				listEntry = newListEntry;
 				changedValue = true;
			}
			
			GUI.EndScrollView();
		}
		if(changedValue) showList = false;
		
		return changedValue;
	}
	//end modified_OotiiGUIList
	#endregion
} // end popup
