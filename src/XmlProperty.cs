using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System;

/// <summary>
/// Extended Dictionary Class.
/// </summary>
[XmlRoot ("xmlproperty")]
[System.Serializable]
public class XmlProperty
{
	/// <summary>
	/// The XML Savefile location.
	/// </summary>
	[XmlElement ("xml_savefile")]
	public string xml_savefile;

	/// <summary>
	/// The list of XML Property items.
	/// </summary>
	[XmlElement ("items")]
	public List<XmlPropertyItem> items;

	/// <summary>
	/// Initializes a new instance of the <see cref="XmlProperty"/> class.
	/// </summary>
	public XmlProperty()
	{
		this.xml_savefile = string.Empty;
		this.items = new List<XmlPropertyItem>();
	}//End of Constructors.
	
	/// <summary>
	/// Initializes a new instance of the <see cref="XmlProperty"/> class.
	/// Set Save File.
	/// </summary>
	/// <param name="new_xml_savefile">New save filename.</param>
	public XmlProperty(string new_xml_savefile)
	{
		this.xml_savefile = new_xml_savefile;
		this.items = new List<XmlPropertyItem>();
	}//End of Constructors.
	
	/// <summary>
	/// Initializes a new instance of the <see cref="XmlProperty"/> class.
	/// </summary>
	/// <param name="new_items">New items.</param>
	public XmlProperty(List<XmlPropertyItem> new_items)
	{
		this.xml_savefile = string.Empty;
		// Copies the list so later changes to the caller's list don't affect this one. The items
		// themselves are shared.
		this.items = new List<XmlPropertyItem>(new_items);
	}//End of Constructors.
	
	/// <summary>
	/// Initializes a new instance of the <see cref="XmlProperty"/> class.
	/// </summary>
	/// <param name="new_xml_savefile">New save filename.</param>
	/// <param name="new_items">New items.</param>
	public XmlProperty(string new_xml_savefile, List<XmlPropertyItem> new_items)
	{
		this.xml_savefile = new_xml_savefile;
		this.items = new List<XmlPropertyItem>(new_items);
	}//End of Constructors.
	
	/// <summary>
	/// Gets the <see cref="XmlProperty"/> with the specified key.
	/// </summary>
	/// <param name="key">Key.</param>
	public string this[string key]
	{
		get
		{
			foreach (XmlPropertyItem item in this.items)
			{
				// Lookup is an exact, case-sensitive match, and the first matching item wins.
				if (item.key == key)
				{
					if (item.value == null)
					{
						// A present key with a null value reads as an empty string. An absent key
						// reads as null below.
						return string.Empty;
					}
					else
					{
						return item.value;
					}
				}
			}
			
			return null;
		}
		set
		{
			// The presence check ignores case, and so does the update below: the stored item keeps
			// its own key.
			if (this.ContainsKey(key, false))
			{
				foreach (XmlPropertyItem item in this.items)
				{
					if (item.key.ToLower() == key.ToLower())
					{
						if (value == null || value.GetType() == typeof(string))
						{
							item.value = value;
						}
						else if (value.GetType() == typeof(int) || value.GetType() == typeof(float))
						{
							item.value = value.ToString();
						}
					}
				}
			}
			else
			{
				this.Add(key, value);
			}
		}
	}//End of Item[].
	
	/// <summary>
	/// Saves to save file location. Uses Application.dataPath as root.
	/// </summary>
	/// <param name="override_path">Override path.</param>
	public bool Save(string override_path = "")
	{
		string save_path = this.xml_savefile;
		// An empty override falls back to xml_savefile.
		if (!string.IsNullOrEmpty (override_path)) {
			save_path = override_path;
		}

		return XML.SaveObject (this, save_path);
	}//End of Save().
	
	/// <summary>
	/// Save to a string.
	/// </summary>
	/// <param name="xml_text">Xml text.</param>
	public bool SaveText(out string xml_text)
	{
		return XML.SaveObjectText(this, out xml_text);
	}//End of SaveText().
	
	/// <summary>
	/// Loads from the specified save file. Uses Application.dataPath as root.
	/// </summary>
	/// <param name="override_path">Override path.</param>
	public bool Load(string override_path = "")
	{
		string load_path = this.xml_savefile;
		if (!string.IsNullOrEmpty (override_path)) {
			load_path = override_path;
		}

		// Loads into a temporary so a failed load leaves this instance's file name and items
		// untouched.
		XmlProperty temp = new XmlProperty();
		if(XML.LoadObject(ref temp, load_path))
		{
			this.xml_savefile = temp.xml_savefile;
			// On success the save file name also comes from the loaded data, so later Save calls
			// without an override use that path. The list is replaced, not merged.
			this.items = temp.items;
			return true;
		}
		
		return false;		
	}//End of Load().
	
	/// <summary>
	/// Load the specified from text string.
	/// </summary>
	/// <param name="xml_text">Xml text.</param>
	public bool LoadText(string xml_text = "")
	{
		// Empty text fails without touching the current state.
		if (string.IsNullOrEmpty (xml_text)) {
			return false;
		}
		
		XmlProperty temp = new XmlProperty();
		if(XML.LoadObjectText(ref temp, xml_text))
		{
			this.xml_savefile = temp.xml_savefile;
			this.items = temp.items;
			return true;
		}
		
		return false;
	}//End of LoadText().
	
	/// <summary>
	/// Gets the save filename.
	/// </summary>
	/// <returns>The save filename.</returns>
	/// <param name="target_obj">Target object.</param>
	/// <param name="property_name">Property name.</param>
	public string GetSaveFilename(UnityEngine.Object target_obj, string property_name = "")
	{
		return GetSaveFilename(target_obj.name, target_obj.GetType().Name, property_name);
	}//End of GetSaveFilename().

	/// <summary>
	/// Gets the save filename.
	/// </summary>
	/// <returns>The save filename.</returns>
	/// <param name="target_obj_name">Target object name.</param>
	/// <param name="target_obj_class">Target object class.</param>
	/// <param name="property_name">Property name.</param>
	public string GetSaveFilename(string target_obj_name, string target_obj_class, string property_name = "")
	{		
		if (string.IsNullOrEmpty (property_name)) {
			// Falls back to this instance's class name.
			property_name = GetType().Name;
		}
		
		// E.g. object "Player", class "Health" and property "stats" give
		// <dataPath>/xml/player/health_stats.xml. The property name keeps its case. This does not
		// set xml_savefile.
		string savefile = string.Format("{0}/xml/{1}/{2}_{3}.xml", 
			Application.dataPath,
			target_obj_name.ToLower(),
			target_obj_class.ToLower(),
			property_name);		
		
		return savefile;
	}//End of GetSaveFilename().

	/// <summary>
	/// Sets the save filename.
	/// </summary>
	/// <param name="new_xml_savefile">New xml savefile.</param>
	public void SetSaveFilename(string new_xml_savefile)
	{
		// Empty names are rejected and the current file name is kept.
		if(string.IsNullOrEmpty (new_xml_savefile))
		{
			Debug.LogWarning("SetSaveFilename() error: No filename.");
			return;
		}

		this.xml_savefile = new_xml_savefile;
	}//End of SetSaveFilename().
	
	/// <summary>
	/// Count this instance.
	/// </summary>
	public int Count
	{
	    get { return this.items.Count; }
	}//End of Count.
	
	/// <summary>
	///	Returns a List containing the keys stored.
	/// </summary>
	public string[] Keys
	{
		get
		{ 			
			List<string> keys = new List<string>();
			foreach(XmlPropertyItem item in this.items)
			{
				keys.Add(item.key);
			}
			
			// Keys are returned sorted, not in insertion order. Values follows the same order, so
			// Keys[i] pairs with Values[i].
			keys.Sort();
			
			return keys.ToArray();
		}
	}//End of Keys[].
	
	/// <summary>
	/// Values the specified new_value.
	/// </summary>
	public string[] Values
	{
		get
		{
			List<string> vals = new List<string>();

			foreach(string key in this.Keys)
			{
				// Each lookup scans the list, so this is quadratic in the item count. With
				// duplicate keys, the first item's value repeats.
				vals.Add(this[key]);
			}
				
			return vals.ToArray();
		}
	}//End of Values[].

	/// <summary>
	/// Add the specified new_key and new_value.
	/// </summary>
	/// <param name="new_key">New key.</param>
	/// <param name="new_value">New value.</param>
	public void Add(string new_key, string new_value)
	{
		// The key check ignores case, so Add never appends a second item for a key that differs
		// only in case.
		if(this.ContainsKey(new_key, false))
		{
			this[new_key] = new_value;
		}
		else
		{
			this.items.Add(new XmlPropertyItem(new_key, new_value));
		}
	}//End of Add().

	/// <summary>
	/// Clear the dictionary.
	/// </summary>
	public void Clear()
	{
		this.items.Clear();
	}//End of Clear().

	/// <summary>
	/// Check if has key the specified key.
	/// </summary>
	/// <param name="key">Key.</param>
	public bool ContainsKey(string key, bool case_sensitive = false)
	{
		foreach(XmlPropertyItem item in this.items)
		{
			if(case_sensitive)
			{
				if(item.key == key)
				{
					return true;
				}
			}
			else
			{
				// Case-insensitive compare via ToLower in the current culture.
				if(item.key.ToLower() == key.ToLower())
				{
					return true;
				}
			}
		}
		
		return false;		
	}//End of ContainsKey().

	/// <summary>
	/// Check if contains value the specified value.
	/// </summary>
	/// <param name="value">Value.</param>
	public bool ContainsValue(string value, bool case_sensitive = false)
	{
		foreach(XmlPropertyItem item in this.items)
		{
			if(case_sensitive)
			{
				if(item.value == value)
				{
					return true;
				}
			}
			else
			{
				if(item.value != null && item.value.ToLower() == value.ToLower())
				{
					return true;
				}
			}
		}
		
		return false;		
	}//End of ContainsValue().
	
	/// <summary>
	/// Check if a XmlPropertyItem exists.
	/// </summary>
	/// <returns><c>true</c>, if item was containsed, <c>false</c> otherwise.</returns>
	/// <param name="item_to_find">Item to find.</param>
	public bool ContainsItem(XmlPropertyItem item_to_find)
	{
		foreach(XmlPropertyItem item in this.items)
		{
			// XmlPropertyItem does not overload ==, so this matches the same instance only, not
			// another item with equal key and value.
			if(item == item_to_find)
			{
				return true;
			}
		}
		
		return false;
	}//End of ContainsItem().
	
	/// <summary>
	/// Remove the specified key.
	/// </summary>
	/// <param name="key_to_remove">Key.</param>
	public void Remove(string key_to_remove)
	{
		// Only the first case-insensitive match is removed, and any later duplicates stay.
		int item_index = this.Index(key_to_remove, false);
		
		if(item_index != -1)
		{
			this.items.RemoveAt(item_index);
		}
	}//End of Remove().

	/// <summary>
	/// Index the specified key.
	/// </summary>
	/// <param name="key">Key.</param>
	public int Index(string key, bool case_sensitive = false)
	{
		for (int i = 0; i < this.items.Count; i++) {
			
			if(case_sensitive)
			{
				if(this.items[i].key == key)
				{
					return i;
				}
			}
			else
			{
				if(this.items[i].key.ToLower() == key.ToLower())
				{
					return i;
				}
			}
			
		}
			
		// -1 when no key matches.
		return -1;
	}//End of Index().
	
}//End of Class.
