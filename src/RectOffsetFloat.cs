/*
 * Holds four float margins, one each for left, right, top and bottom, and can be serialized by
 * Unity and by XmlSerializer under the root element rectoffsetfloat.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("rectoffsetfloat")]
public class RectOffsetFloat {
	[XmlElement]public float left;
	[XmlElement]public float right;
	[XmlElement]public float top;
	[XmlElement]public float bottom;

	public RectOffsetFloat(float left, float right, float top, float bottom) {
		this.left = left;
		this.right = right;
		this.top = top;
		this.bottom = bottom;
	}
	
	/// <summary>
	/// Sets every margin to zero. XmlSerializer uses this parameterless constructor before it reads
	/// the elements.
	/// </summary>
	public RectOffsetFloat() {
		left = 0;
		right = 0;
		top = 0;
		bottom = 0;
	}

	public override string ToString() {
		return string.Format("RectOffsetFloat (l:{0} r:{1} t:{2} b:{3})", left, right, top, bottom);
	}
}
