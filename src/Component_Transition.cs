/*
 * Holds serializable lists of game objects and components to switch on or off, with the loop that
 * applies them. ComponentTransitionState keeps two lists, pre and post; TogglePre and TogglePost
 * each pass one list to ToggleComponentItems. Each ComponentTransitionItem stores live object
 * references, which XML skips, beside names and ids, which XML keeps. An item read back from XML
 * therefore has null references, and the loop skips it until they are assigned.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
[XmlRoot("componenttransitionstate")]
public class ComponentTransitionState
{
	[XmlElement] public bool foldout = false;
	[XmlElement] public bool pre_foldout = false;
	[XmlElement] public bool post_foldout = false;
	[XmlElement] public bool notes_foldout = false;
	
	[XmlElement] public string name = string.Empty;
	[XmlElement] public int id = -1;
	[XmlElement] public float duration = 1f;
	
	[XmlElement] public List<ComponentTransitionItem> pre = new List<ComponentTransitionItem>();
	[XmlElement] public List<ComponentTransitionItem> post = new List<ComponentTransitionItem>();

	[XmlElement] public string notes = string.Empty;


	/// <summary>
	/// Default Constructor
	/// </summary>

	public ComponentTransitionState() {}

	/// <summary>
	/// Copy constructor
	/// </summary>

	public ComponentTransitionState( ComponentTransitionState source )
	{
		// The id is not copied, so a copy keeps the default of -1.
		foldout = source.foldout;
		pre_foldout = source.pre_foldout;
		post_foldout = source.post_foldout;

		name = source.name;
		duration = source.duration;
		notes = source.notes;
		notes_foldout = source.notes_foldout;

		// The new lists hold the same item objects as the source, so editing an item changes both
		// states.
		pre = new List<ComponentTransitionItem>(source.pre);
		post = new List<ComponentTransitionItem>(source.post);
	}

	public void TogglePre()
	{
		ToggleComponentItems( pre );
	}

	public void TogglePost()
	{
		ToggleComponentItems( post );
	}

	public void ToggleComponentItems( List<ComponentTransitionItem> items )
	{
		for( int i = 0; i < items.Count; i++ )
		{
			ComponentTransitionItem item = items[i];

			// An item with no game object is skipped whole, even if a component is set.
			if( item.gameobject == null ) continue;

			// The active flag comes from gameobject_toggle and is applied before the component
			// check, so it applies to items with no component too.
			item.gameobject.SetActive( item.gameobject_toggle );

			if( item.component == null ) continue;

			// Do not toggle transforms
			if( item.component.GetType() == typeof(Transform) ) continue;

			// The first two checks need the exact type. The Collider check only matches types
			// whose direct base class is Collider. Any other type that is not a MonoBehaviour is
			// left unchanged.
			if (item.component.GetType() == typeof(AudioListener)) {
				(item.component as AudioListener).enabled = item.toggle;
			} else if (item.component.GetType() == typeof(GUILayer)) {
				(item.component as GUILayer).enabled = item.toggle;
			} else if (item.component.GetType().BaseType == typeof(Collider)) {
				(item.component as Collider).enabled = item.toggle;
			} else {
				MonoBehaviour component = item.component as MonoBehaviour;
				if( component != null )
				{
					component.enabled = item.toggle;
				}
			}
		}
	}
}


[System.Serializable]
[XmlRoot("componenttransitionitem")]
public class ComponentTransitionItem
{
	[XmlIgnore] public Component component;
	[XmlIgnore] public GameObject gameobject;

	[XmlElement] public string name = string.Empty;
	[XmlElement] public string component_name = string.Empty;
	[XmlElement] public int component_instance_id = -1;
	[XmlElement] public int component_index = -1;
	
	[XmlElement] public string gameobject_name = string.Empty;
	[XmlElement] public int gameobject_instance_id = -1;

	[XmlIgnore] public List<string> gameobject_comps = new List<string>();

	[XmlElement] public bool toggle = false;
	[XmlElement] public bool gameobject_toggle = false;

	public ComponentTransitionItem() {}
}
