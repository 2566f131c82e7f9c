/*
 * Holds one Material for each of a box's six faces, and can be serialized both by Unity and by
 * XmlSerializer under the root element boxmaterial.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("boxmaterial")]
public class BoxMaterial {
	[XmlElement]public Material left;
	[XmlElement]public Material right;
	[XmlElement]public Material top;
	[XmlElement]public Material bottom;
	[XmlElement]public Material front;
	[XmlElement]public Material back;

	public BoxMaterial(Material left_mat, Material right_mat, Material top_mat, Material bottom_mat, Material front_mat, Material back_mat){
		left = left_mat;
		right = right_mat;
		top = top_mat;
		bottom = bottom_mat;
		front = front_mat;
		back = back_mat;
	}

	/// <summary>
	/// Leaves every face null. XmlSerializer needs a parameterless constructor like this one to
	/// create the object before it fills in the elements.
	/// </summary>
	public BoxMaterial(){
		left = null;
		right = null;
		top = null;
		bottom = null;
		front = null;
		back = null;
	}

	public override string ToString() {
		// String.Format writes a null argument as an empty string, so any face with no material
		// shows nothing after its label.
		return string.Format("BoxMaterial (l:{0} r:{1} t:{2} b:{3} f:{4} bk:{5})", left, right, top, bottom, front, back);
	}
}
