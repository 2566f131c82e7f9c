using UnityEngine;
using System.Xml.Serialization;

namespace SOLRIVEL
{
	/// <summary>
	/// Inspector label item.
	/// </summary>
	[XmlRoot ("inspetor_label_item")]
	[System.Serializable]
	public class InspectorLabelItem
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InspectorLabelItem"/> class.
		/// </summary>
		public InspectorLabelItem()
		{}
	}//End of Class.

	/// <summary>
	/// Inspector label attribute class.
	/// </summary>
	public class InspectorLabelAttribute : PropertyAttribute
	{
		/// <summary>
		/// The label to show in the Inspector of target object.
		/// </summary>
		public string label;
		
		/// <summary>
		/// The offset of the label.
		/// </summary>
		public Vector2 offset;
		
		/// <summary>
		/// The color of the label.
		/// </summary>
		public Color color;
		
		/// <summary>
		/// If set to <c>true</c> use bold.
		/// </summary>
		public bool bold;

		/// <summary>
		/// Initializes a new instance of the <see cref="InspectorLabelAttribute"/> class.
		/// </summary>
		/// <param name="new_label">New label.</param>
		/// <param name="offset_x">Offset x.</param>
		/// <param name="offset_y">Offset y.</param>
		/// <param name="r">The red color value.</param>
		/// <param name="g">The green color value.</param>
		/// <param name="b">The blue color value.</param>
		/// <param name="new_bold">If set to <c>true</c> new bold.</param>
		public InspectorLabelAttribute(string new_label = "Label", float offset_x = 0, float offset_y = 0, float r = 1.0f, float g = 1.0f, float b = 1.0f, bool new_bold = true)
		{
			label = new_label;
			offset = new Vector2(offset_x, offset_y);
			// Alpha is 1, and the default arguments give opaque white.
			color = new Color(r, g, b);
			bold = new_bold;
		}//End of Constructor.
		
		/// <summary>
		/// Initializes a new instance of the <see cref="InspectorLabelAttribute"/> class.
		/// </summary>
		public InspectorLabelAttribute()
		{
			// A bare [InspectorLabel] binds here, not to the optional-parameter constructor, so
			// offset is zero, color is the all-zero Color (transparent black) and bold is false.
			this.label = "InspectorLabel";
		}//End of Constructors.

	}//End of InspectorLabelAttribute.
}//End of Namespace.
