using UnityEngine;

namespace SOLRIVEL
{
	/// <summary>
	/// EaseType PropertyDrawer Attribute
	/// </summary>
	/// ExampleUse: [EaseType]
	public class EaseTypeAttribute : PropertyAttribute
	{
		/// <summary>
		/// The label to show in the popup.
		/// </summary>
		public string label;

		/// <summary>
		/// Initializes a new instance of the <see cref="EaseTypeAttribute"/> class.
		/// </summary>
		/// <param name="new_label">Given label. Can be null.</param>
		public EaseTypeAttribute(string new_label = "Label")
		{
			label = new_label;
		}//End of Constructor.

		/// <summary>
		/// Initializes a new instance of the <see cref="EaseTypeAttribute"/> class.
		/// </summary>
		public EaseTypeAttribute()
		{
			// A bare [EaseType] binds to this parameterless constructor rather than the
			// optional-parameter one, so its label is "Ease Type", not "Label".
			label = "Ease Type"; //Default label.
		}//End of Constructor.
		
	}//End of EaseTypeAttribute.Class.
}
