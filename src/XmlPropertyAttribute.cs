using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// XML Property Item for use with the XML Property Class.
/// </summary>
[XmlRoot ("xmlpropertyitem")]
[System.Serializable]
public class XmlPropertyItem
{
	/// <summary>
	/// The key for the key-value pair.
	/// </summary>
	[XmlElement ("key")]
	public string key;

	/// <summary>
	/// Optional value for the property.
	/// </summary>
	[XmlElement ("value")]
	public string value;

	/// <summary>
	/// Initializes a new instance of the <see cref="XmlPropertyItem"/> class.
	/// </summary>
	public XmlPropertyItem ()
	{
	}//End of Constructors.

	/// <summary>
	/// Initializes a new instance of the <see cref="XmlPropertyItem"/> class.
	/// </summary>
	/// <param name="new_key">New key.</param>
	/// <param name="new_value">New value.</param>
	public XmlPropertyItem(string new_key, string new_value)
	{
		// Both values are stored as given and may be null. XmlSerializer uses the parameterless
		// constructor instead of this one.
		key = new_key;
		value = new_value;
	}//End of Constructors.
}//End of Class.

/// <summary>
/// XML Property attribute class.
/// </summary>
public class XmlPropertyAttribute : PropertyAttribute
{
	/// <summary>
	/// The key header.
	/// </summary>
	public string header_key;
	
	/// <summary>
	/// The value header.
	/// </summary>
	public string header_value;

	/// <summary>
	/// The target object.
	/// </summary>
	public XmlProperty target;

	/// <summary>
	/// Initializes a new instance of the <see cref="XmlPropertyAttribute"/> class.
	/// </summary>
	public XmlPropertyAttribute()
	{
		header_key = "Key";
		header_value = "Value";
		// Default column headers, with no target object.
		target = null;
	}//End of Constructors.
	
	/// <summary>
	/// Initializes a new instance of the <see cref="XmlPropertyAttribute"/> class.
	/// </summary>
	/// <param name="new_key_header">New key header.</param>
	/// <param name="new_value_header">New value header.</param>
	public XmlPropertyAttribute(string new_key_header, string new_value_header)
	{
		// Target is not assigned here, so it keeps its default of null.
		header_key = new_key_header;
		header_value = new_value_header;
	}//End of Constructors.
	
	/// <summary>
	/// Initializes a new instance of the <see cref="XmlPropertyAttribute"/> class.
	/// </summary>
	/// <param name="new_key_header">New key header.</param>
	/// <param name="new_value_header">New value header.</param>
	/// <param name="target_obj">Target object.</param>
	public XmlPropertyAttribute(string new_key_header, string new_value_header, XmlProperty target_obj)
	{
		// XmlProperty is not a valid attribute argument type, so this constructor can only be
		// called from code, not in an attribute usage.
		header_key = new_key_header;
		header_value = new_value_header;
		target = target_obj;
	}//End of Constructors.

}//End of Class.
