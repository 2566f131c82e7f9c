/*
 * Stores a length as a float plus a unit tag and converts it between metric and imperial units.
 * Each nested unit class holds static multipliers from its own unit to the others. The instance
 * To* methods switch on `unit`, pick the matching class and scale `value` by it. FromString parses
 * typed text such as "5cm" or "6'2\"" through M.FromString or Inch.FromString, sets `value` and
 * `unit`, and keeps the formatted result in `field`. The XmlRoot and XmlElement attributes let
 * XmlSerializer write and read the public fields, and XmlSerializer relies on the parameterless
 * constructor to do so.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
[XmlRoot("length")]
public class Length
{
	/// <summary>
	/// The scalar length. It is the only number the instance To* methods and ToString read.
	/// </summary>
	[XmlElement] public float value = 0;
	/// <summary>
	/// The vector lengths share the same `unit` tag, but only the constructors and the Get/SetValue
	/// overloads touch them. Convert them with the nested static overloads where a class has them,
	/// for example Length.M.ToCm(value3).
	/// </summary>
	[XmlElement] public Vector2 value2 = Vector2.zero;
	[XmlElement] public Vector3 value3 = Vector3.zero;
	[XmlElement] public Vector4 value4 = Vector4.zero;
	/// <summary>
	/// Read here only by M.ToString(Length), which builds the decimal part of its format string
	/// from this count.
	/// </summary>
	[XmlElement] public int decimal_places = 2;
	/// <summary>
	/// Tells the To* methods and ToString how to read `value`. Unit_Type.None, or any number
	/// outside the enum, makes the To* methods return -1 and ToString return an error text.
	/// </summary>
	[XmlElement] public Unit_Type unit = Unit_Type.Meter;
	/// <summary>
	/// Holds the display text that FromString last produced, such as "120cm" or "6'2\"". No other
	/// member here writes it.
	/// </summary>
	[XmlElement] public string field = string.Empty;

	/// <summary>
	/// Each value constructor sets only its own value field and the unit, so the other value fields
	/// keep their zero initializers.
	/// </summary>
	public Length(float new_length, Unit_Type new_unit = Unit_Type.Meter) { this.value = new_length; this.unit = new_unit; }
	public Length(Vector2 new_length2, Unit_Type new_unit = Unit_Type.Meter) { this.value2 = new_length2; this.unit = new_unit; }
	public Length(Vector3 new_length3, Unit_Type new_unit = Unit_Type.Meter) { this.value3 = new_length3; this.unit = new_unit; }
	public Length(Vector4 new_length4, Unit_Type new_unit = Unit_Type.Meter) { this.value4 = new_length4; this.unit = new_unit; }
	/// <summary>
	/// XmlSerializer calls this constructor before it fills the fields from XML, so the defaults
	/// here are what remains for any element that is absent.
	/// </summary>
	public Length() { this.value = 0; this.value2 = Vector2.zero; this.value3 = Vector3.zero; this.value4 = Vector4.zero; this.unit = Unit_Type.Meter; }
	public Length(Length source) { this.value = source.value; this.value2 = new Vector2( source.value2.x, source.value2.y ); this.value3 = new Vector3( source.value3.x, source.value3.y, source.value3.z ); this.value4 = new Vector4( source.value4.x, source.value4.y, source.value4.z, source.value4.w ); this.unit = source.unit; }
	/// <summary>
	/// Field initializers run first. Text that matches neither branch of FromString therefore
	/// leaves 0 metres, and a null string throws at the first Contains call.
	/// </summary>
	public Length(string source) { FromString( source ); }

	public float GetValue() { return this.value; }
	public Vector2 GetValue2() { return this.value2; }
	public Vector3 GetValue3() { return this.value3; }
	public Vector4 GetValue4() { return this.value4; }

	/// <summary>
	/// The setters do not touch `unit`. The new number is read in whatever unit is already set.
	/// </summary>
	public void SetValue(float new_length) { this.value = new_length; }
	public void SetValue(Vector2 new_length) { this.value2 = new_length; }
	public void SetValue(Vector3 new_length) { this.value3 = new_length; }
	public void SetValue(Vector4 new_length) { this.value4 = new_length; }

	public Unit_Type GetUnitType() { return this.unit; }

	/// <summary>
	/// Changing the unit relabels the stored number and does not convert it: 100 with Centimeter
	/// becomes 100 km after SetUnitType(Kilometer).
	/// </summary>
	public void SetUnitType(Unit_Type new_unit_type) { this.unit = new_unit_type; }

	/// <summary>
	/// Text that contains an 'm' and no foot or inch mark is read as metric. Text that contains '
	/// or " is read as feet and inches. Any other text leaves value and unit as they were and only
	/// refreshes `field`. Example: "6'2\"" gives Inch.FromString 74 inches, which becomes 74 *
	/// 0.083333 ≈ 6.1666 feet with unit Foot.
	/// </summary>
	public void FromString(string new_value)
	{
		string log = "[LENGTH] FromString( " + new_value + " ) = ";
		
		// The foot and inch marks are excluded here so that text such as "2m 3\"" takes the
		// imperial branch instead of the metric parser, which cannot read a quote mark.
		if(new_value.Contains("m") && !new_value.Contains("'") && !new_value.Contains("\""))
		{
			log += "metric = ";
			// M.FromString always returns a total in metres, whatever suffix was typed, so it is
			// converted into the typed unit.
			float metres = Length.M.FromString(new_value);
			// Because of the suffix tests, mixed text is stored in the smallest unit it mentions.
			// For "1m 20cm", M.FromString gives 1.2 m, the text contains "cm", so the result is
			// 120 with unit Centimeter. "5dm" matches no suffix and is stored as 0.5 m.
			if (new_value.Contains ("mm"))
				{ this.unit = Unit_Type.Millimeter; this.value = Length.M.ToMm(metres); }
			else if (new_value.Contains ("cm"))
				{ this.unit = Unit_Type.Centimeter; this.value = Length.M.ToCm(metres); }
			else if (new_value.Contains ("km"))
				{ this.unit = Unit_Type.Kilometer; this.value = Length.M.ToKm(metres); }
			else
				{ this.unit = Unit_Type.Meter; this.value = metres; }
		}
		else if(new_value.Contains("'") || new_value.Contains("\""))
		{
			log += "imperial = ";
			// Inch.FromString returns total inches. These pass through Float_Extensions.Round with
			// a 0.01 step before they are turned into feet.
			this.value = Float_Extensions.Round(Inch.FromString(new_value), 0.01f);
			log += value + "\" = ";
			// From here `value` holds feet, which matches the Foot unit set just below.
			this.value = Length.Inch.ToFoot(value);
			log += value + "' = ";
			this.unit = Unit_Type.Foot;
		}
		else
			log += "unknown = ";
		
		// ToM and ToString both read the unit set above, so these calls must come after the
		// parsing.
		log += ToM() + "m";
		// For feet, ToString converts back to inches. 6.1666 ft gives 73.9997 in, which is 6 ft
		// and 1.9997 in, rounded to 2 decimals, so `field` becomes 6'2".
		field = ToString();
		log += " -> " + field + "\n";
	}

	/// <summary>
	/// Scales `value` by the source unit's millimetre factor. For example, 3 with Foot gives 3 *
	/// 304.8 = 914.4.
	/// </summary>
	public float ToMm ()
	{
		switch ( this.unit )
		{
		case Unit_Type.Millimeter:
			return Length.Mm.ToMm(this.value);
		case Unit_Type.Centimeter:
			return Length.Cm.ToMm(this.value);
		case Unit_Type.Meter:
			return Length.M.ToMm(this.value);
		case Unit_Type.Kilometer:
			return Length.Km.ToMm(this.value);
		case Unit_Type.Inch:
			return Length.Inch.ToMm(this.value);
		case Unit_Type.Foot:
			return Length.Foot.ToMm(this.value);
		case Unit_Type.Yard:
			return Length.Yard.ToMm(this.value);
		case Unit_Type.Mile:
			return Length.Mile.ToMm(this.value);
		default:
			return -1f;
		}
	}

	/// <summary>
	/// Uses the same dispatch as ToMm. For example, 2 with Inch gives 2 * 2.54 = 5.08 cm.
	/// </summary>
	public float ToCm ()
	{
		switch ( this.unit )
		{
		case Unit_Type.Millimeter:
			return Length.Mm.ToCm(this.value);
		case Unit_Type.Centimeter:
			return Length.Cm.ToCm(this.value);
		case Unit_Type.Meter:
			return Length.M.ToCm(this.value);
		case Unit_Type.Kilometer:
			return Length.Km.ToCm(this.value);
		case Unit_Type.Inch:
			return Length.Inch.ToCm(this.value);
		case Unit_Type.Foot:
			return Length.Foot.ToCm(this.value);
		case Unit_Type.Yard:
			return Length.Yard.ToCm(this.value);
		case Unit_Type.Mile:
			return Length.Mile.ToCm(this.value);
		default:
			return -1f;
		}
	}

	/// <summary>
	/// Uses the same dispatch as ToMm. FromString calls it for its trace text. For example, 1 with
	/// Mile gives 1609.34 m.
	/// </summary>
	public float ToM ()
	{
		switch ( this.unit )
		{
		case Unit_Type.Millimeter:
			return Length.Mm.ToM(this.value);
		case Unit_Type.Centimeter:
			return Length.Cm.ToM(this.value);
		case Unit_Type.Meter:
			return Length.M.ToM(this.value);
		case Unit_Type.Kilometer:
			return Length.Km.ToM(this.value);
		case Unit_Type.Inch:
			return Length.Inch.ToM(this.value);
		case Unit_Type.Foot:
			return Length.Foot.ToM(this.value);
		case Unit_Type.Yard:
			return Length.Yard.ToM(this.value);
		case Unit_Type.Mile:
			return Length.Mile.ToM(this.value);
		default:
			return -1f;
		}
	}

	/// <summary>
	/// Uses the same dispatch as ToMm. For example, 500 with Meter gives 500 * 0.001 = 0.5 km.
	/// </summary>
	public float ToKm ()
	{
		switch ( this.unit )
		{
		case Unit_Type.Millimeter:
			return Length.Mm.ToKm(this.value);
		case Unit_Type.Centimeter:
			return Length.Cm.ToKm(this.value);
		case Unit_Type.Meter:
			return Length.M.ToKm(this.value);
		case Unit_Type.Kilometer:
			return Length.Km.ToKm(this.value);
		case Unit_Type.Inch:
			return Length.Inch.ToKm(this.value);
		case Unit_Type.Foot:
			return Length.Foot.ToKm(this.value);
		case Unit_Type.Yard:
			return Length.Yard.ToKm(this.value);
		case Unit_Type.Mile:
			return Length.Mile.ToKm(this.value);
		default:
			return -1f;
		}
	}

	/// <summary>
	/// Inch.ToString(Length) and Foot.ToString(Length) rely on this. For example, 1 with Meter
	/// gives 39.3701 inches.
	/// </summary>
	public float ToInch ()
	{
		switch ( this.unit )
		{
		case Unit_Type.Millimeter:
			return Length.Mm.ToInch(this.value);
		case Unit_Type.Centimeter:
			return Length.Cm.ToInch(this.value);
		case Unit_Type.Meter:
			return Length.M.ToInch(this.value);
		case Unit_Type.Kilometer:
			return Length.Km.ToInch(this.value);
		case Unit_Type.Inch:
			return Length.Inch.ToInch(this.value);
		case Unit_Type.Foot:
			return Length.Foot.ToInch(this.value);
		case Unit_Type.Yard:
			return Length.Yard.ToInch(this.value);
		case Unit_Type.Mile:
			return Length.Mile.ToInch(this.value);
		default:
			return -1f;
		}
	}

	/// <summary>
	/// Uses the same dispatch as ToMm. For example, 1 with Yard gives 3 feet.
	/// </summary>
	public float ToFoot ()
	{
		switch ( this.unit )
		{
		case Unit_Type.Millimeter:
			return Length.Mm.ToFoot(this.value);
		case Unit_Type.Centimeter:
			return Length.Cm.ToFoot(this.value);
		case Unit_Type.Meter:
			return Length.M.ToFoot(this.value);
		case Unit_Type.Kilometer:
			return Length.Km.ToFoot(this.value);
		case Unit_Type.Inch:
			return Length.Inch.ToFoot(this.value);
		case Unit_Type.Foot:
			return Length.Foot.ToFoot(this.value);
		case Unit_Type.Yard:
			return Length.Yard.ToFoot(this.value);
		case Unit_Type.Mile:
			return Length.Mile.ToFoot(this.value);
		default:
			return -1f;
		}
	}

	/// <summary>
	/// Uses the same dispatch as ToMm. For example, 36 with Inch gives 36 * 0.0277778 ≈ 1.0 yard.
	/// </summary>
	public float ToYard ()
	{
		switch ( this.unit )
		{
		case Unit_Type.Millimeter:
			return Length.Mm.ToYard(this.value);
		case Unit_Type.Centimeter:
			return Length.Cm.ToYard(this.value);
		case Unit_Type.Meter:
			return Length.M.ToYard(this.value);
		case Unit_Type.Kilometer:
			return Length.Km.ToYard(this.value);
		case Unit_Type.Inch:
			return Length.Inch.ToYard(this.value);
		case Unit_Type.Foot:
			return Length.Foot.ToYard(this.value);
		case Unit_Type.Yard:
			return Length.Yard.ToYard(this.value);
		case Unit_Type.Mile:
			return Length.Mile.ToYard(this.value);
		default:
			return -1f;
		}
	}

	/// <summary>
	/// Uses the same dispatch as ToMm. For example, 5280 with Foot gives 5280 * 0.000189394 ≈ 1.0
	/// mile.
	/// </summary>
	public float ToMile ()
	{
		switch ( this.unit )
		{
		case Unit_Type.Millimeter:
			return Length.Mm.ToMile(this.value);
		case Unit_Type.Centimeter:
			return Length.Cm.ToMile(this.value);
		case Unit_Type.Meter:
			return Length.M.ToMile(this.value);
		case Unit_Type.Kilometer:
			return Length.Km.ToMile(this.value);
		case Unit_Type.Inch:
			return Length.Inch.ToMile(this.value);
		case Unit_Type.Foot:
			return Length.Foot.ToMile(this.value);
		case Unit_Type.Yard:
			return Length.Yard.ToMile(this.value);
		case Unit_Type.Mile:
			return Length.Mile.ToMile(this.value);
		default:
			return -1f;
		}
	}

	/// <summary>
	/// Metric units append a suffix to the float's default text, with no rounding. Foot first
	/// converts to inches because Foot.ToString(float) expects inches, so 1.5 feet becomes 18
	/// inches and prints as 1'6". Yard and Mile print the raw number with " yds." or " mi".
	/// </summary>
	public override string ToString ()
	{
		switch ( this.unit )
		{
		case Unit_Type.Millimeter:
			return this.value + "mm";
		case Unit_Type.Centimeter:
			return this.value + "cm";
		case Unit_Type.Meter:
			return this.value + "m";
		case Unit_Type.Kilometer:
			return this.value + "km";
		case Unit_Type.Inch:
			return Inch.ToString(this.value);
		case Unit_Type.Foot:
			return Foot.ToString(Foot.ToInch(this.value));
		case Unit_Type.Yard:
			return Yard.ToString(this.value);
		case Unit_Type.Mile:
			return Mile.ToString(this.value);
		default:
			return "Length string error.";
		}
	}

	/// <summary>
	/// These are static factors from millimetres. The vector overloads scale every component by the
	/// same factor, so Mm.ToCm(new Vector2(10, 20)) gives (1, 2).
	/// </summary>
	public class Mm
	{
		public static float ToInch(float length) { return length * 0.0393701f; }
		public static Vector2 ToInch(Vector2 length) { return length * 0.0393701f; }
		public static Vector3 ToInch(Vector3 length) { return length * 0.0393701f; }
		public static Vector4 ToInch(Vector4 length) { return length * 0.0393701f; }
		
		public static float ToFoot(float length) { return length * 0.00328084f; }
		public static Vector2 ToFoot(Vector2 length) { return length * 0.00328084f; }
		public static Vector3 ToFoot(Vector3 length) { return length * 0.00328084f; }
		public static Vector4 ToFoot(Vector4 length) { return length * 0.00328084f; }
		
		public static float ToYard(float length) { return length * 0.00109361f; }
		public static Vector2 ToYard(Vector2 length) { return length * 0.00109361f; }
		public static Vector3 ToYard(Vector3 length) { return length * 0.00109361f; }
		public static Vector4 ToYard(Vector4 length) { return length * 0.00109361f; }
		
		public static float ToMile(float length) { return length * 0.00000062137f; }
		public static Vector2 ToMile(Vector2 length) { return length * 0.00000062137f; }
		public static Vector3 ToMile(Vector3 length) { return length * 0.00000062137f; }
		public static Vector4 ToMile(Vector4 length) { return length * 0.00000062137f; }
		
		public static float ToMm(float length) { return length; }
		public static Vector2 ToMm(Vector2 length) { return length; }
		public static Vector3 ToMm(Vector3 length) { return length; }
		public static Vector4 ToMm(Vector4 length) { return length; }
		
		public static float ToCm(float length) { return length * 0.1f; }
		public static Vector2 ToCm(Vector2 length) { return length * 0.1f; }
		public static Vector3 ToCm(Vector3 length) { return length * 0.1f; }
		public static Vector4 ToCm(Vector4 length) { return length * 0.1f; }
		
		public static float ToDm(float length) { return length * 0.01f; }
		public static Vector2 ToDm(Vector2 length) { return length * 0.01f; }
		public static Vector3 ToDm(Vector3 length) { return length * 0.01f; }
		public static Vector4 ToDm(Vector4 length) { return length * 0.01f; }
		
		public static float ToM(float length) { return length * 0.001f; }
		public static Vector2 ToM(Vector2 length) { return length * 0.001f; }
		public static Vector3 ToM(Vector3 length) { return length * 0.001f; }
		public static Vector4 ToM(Vector4 length) { return length * 0.001f; }
		
		public static float ToKm(float length) { return length * 0.000001f; }
		public static Vector2 ToKm(Vector2 length) { return length * 0.000001f; }
		public static Vector3 ToKm(Vector3 length) { return length * 0.000001f; }
		public static Vector4 ToKm(Vector4 length) { return length * 0.000001f; }

		/// <summary>
		/// The float overload uses default float formatting, while the vector overloads fix two
		/// decimals. So 1.5f prints as "1.5mm", but (1.5, 2) prints as "(1.50mm, 2.00mm)".
		/// </summary>
		public static string ToString(float length) { return length.ToString () + "mm"; }
		public static string ToString(Vector2 length) { return string.Format("({0:0.00}mm, {1:0.00}mm)", length.x, length.y); }
		public static string ToString(Vector3 length) { return string.Format("({0:0.00}mm, {1:0.00}mm, {2:0.00}mm)", length.x, length.y, length.z); }
		public static string ToString(Vector4 length) { return string.Format("({0:0.00}mm, {1:0.00}mm, {2:0.00}mm, {3:0.00}mm)", length.x, length.y, length.z, length.w); }
	}

	/// <summary>
	/// These are static factors from centimetres, with the same vector overloads and formatting
	/// pattern as Mm.
	/// </summary>
	public class Cm
	{
		public static float ToInch(float length) { return length * 0.393701f; }
		public static Vector2 ToInch(Vector2 length) { return length * 0.393701f; }
		public static Vector3 ToInch(Vector3 length) { return length * 0.393701f; }
		public static Vector4 ToInch(Vector4 length) { return length * 0.393701f; }
		
		public static float ToFoot(float length) { return length * 0.0328084f; }
		public static Vector2 ToFoot(Vector2 length) { return length * 0.0328084f; }
		public static Vector3 ToFoot(Vector3 length) { return length * 0.0328084f; }
		public static Vector4 ToFoot(Vector4 length) { return length * 0.0328084f; }
		
		public static float ToYard(float length) { return length * 0.0109361f; }
		public static Vector2 ToYard(Vector2 length) { return length * 0.0109361f; }
		public static Vector3 ToYard(Vector3 length) { return length * 0.0109361f; }
		public static Vector4 ToYard(Vector4 length) { return length * 0.0109361f; }
		
		public static float ToMile(float length) { return length * 0.0000062137f; }
		public static Vector2 ToMile(Vector2 length) { return length * 0.0000062137f; }
		public static Vector3 ToMile(Vector3 length) { return length * 0.0000062137f; }
		public static Vector4 ToMile(Vector4 length) { return length * 0.0000062137f; }
		
		public static float ToMm(float length) { return length * 10; }
		public static Vector2 ToMm(Vector2 length) { return length * 10; }
		public static Vector3 ToMm(Vector3 length) { return length * 10; }
		public static Vector4 ToMm(Vector4 length) { return length * 10; }
		
		public static float ToCm(float length) { return length; }
		public static Vector2 ToCm(Vector2 length) { return length; }
		public static Vector3 ToCm(Vector3 length) { return length; }
		public static Vector4 ToCm(Vector4 length) { return length; }
		
		public static float ToDm(float length) { return length * 0.1f; }
		public static Vector2 ToDm(Vector2 length) { return length * 0.1f; }
		public static Vector3 ToDm(Vector3 length) { return length * 0.1f; }
		public static Vector4 ToDm(Vector4 length) { return length * 0.1f; }
		
		public static float ToM(float length) { return length * 0.01f; }
		public static Vector2 ToM(Vector2 length) { return length * 0.01f; }
		public static Vector3 ToM(Vector3 length) { return length * 0.01f; }
		public static Vector4 ToM(Vector4 length) { return length * 0.01f; }
		
		public static float ToKm(float length) { return length * 0.00001f; }
		public static Vector2 ToKm(Vector2 length) { return length * 0.00001f; }
		public static Vector3 ToKm(Vector3 length) { return length * 0.00001f; }
		public static Vector4 ToKm(Vector4 length) { return length * 0.00001f; }
		
		public static string ToString(float length) { return length.ToString () + "cm"; }
		public static string ToString(Vector2 length) { return string.Format("({0:0.00}cm, {1:0.00}cm)", length.x, length.y); }
		public static string ToString(Vector3 length) { return string.Format("({0:0.00}cm, {1:0.00}cm, {2:0.00}cm)", length.x, length.y, length.z); }
		public static string ToString(Vector4 length) { return string.Format("({0:0.00}cm, {1:0.00}cm, {2:0.00}cm, {3:0.00}cm)", length.x, length.y, length.z, length.w); }
	}

	/// <summary>
	/// These are static factors from metres. FromString is the metric parser that Length.FromString
	/// relies on.
	/// </summary>
	public class M
	{
		public static float ToInch(float length) { return length * 39.3701f; }
		public static Vector2 ToInch(Vector2 length) { return length * 39.3701f; }
		public static Vector3 ToInch(Vector3 length) { return length * 39.3701f; }
		public static Vector4 ToInch(Vector4 length) { return length * 39.3701f; }
		
		public static float ToFoot(float length) { return length * 3.28084f; }
		public static Vector2 ToFoot(Vector2 length) { return length * 3.28084f; }
		public static Vector3 ToFoot(Vector3 length) { return length * 3.28084f; }
		public static Vector4 ToFoot(Vector4 length) { return length * 3.28084f; }
		
		public static float ToYard(float length) { return length * 1.09361f; }
		public static Vector2 ToYard(Vector2 length) { return length * 1.09361f; }
		public static Vector3 ToYard(Vector3 length) { return length * 1.09361f; }
		public static Vector4 ToYard(Vector4 length) { return length * 1.09361f; }
		
		public static float ToMile(float length) { return length * 0.000621371f; }
		public static Vector2 ToMile(Vector2 length) { return length * 0.000621371f; }
		public static Vector3 ToMile(Vector3 length) { return length * 0.000621371f; }
		public static Vector4 ToMile(Vector4 length) { return length * 0.000621371f; }
		
		public static float ToMm(float length) { return length * 1000; }
		public static Vector2 ToMm(Vector2 length) { return length * 1000; }
		public static Vector3 ToMm(Vector3 length) { return length * 1000; }
		public static Vector4 ToMm(Vector4 length) { return length * 1000; }
		
		public static float ToCm(float length) { return length * 100; }
		public static Vector2 ToCm(Vector2 length) { return length * 100; }
		public static Vector3 ToCm(Vector3 length) { return length * 100; }
		public static Vector4 ToCm(Vector4 length) { return length * 100; }
		
		public static float ToDm(float length) { return length * 10; }
		public static Vector2 ToDm(Vector2 length) { return length * 10; }
		public static Vector3 ToDm(Vector3 length) { return length * 10; }
		public static Vector4 ToDm(Vector4 length) { return length * 10; }
		
		public static float ToM(float length) { return length; }
		public static Vector2 ToM(Vector2 length) { return length; }
		public static Vector3 ToM(Vector3 length) { return length; }
		public static Vector4 ToM(Vector4 length) { return length; }
		
		public static float ToKm(float length) { return length * 0.001f; }
		public static Vector2 ToKm(Vector2 length) { return length * 0.001f; }
		public static Vector3 ToKm(Vector3 length) { return length * 0.001f; }
		public static Vector4 ToKm(Vector4 length) { return length * 0.001f; }

		public static string ToString(Length length)
		{
			// The number comes from length.ToM(), so a Length of 150 cm prints in metres. The
			// format string is rebuilt on every call from decimal_places.
			return string.Format("{0:0." + String_Extensions.Pad(string.Empty, '0', length.decimal_places, false) + "}m", length.ToM());
		}
		/// <summary>
		/// Expects a number already in metres and appends "m" to its default float text.
		/// </summary>
		public static string ToString(float length_in_meters) { return length_in_meters.ToString () + "m"; }

		/// <summary>
		/// Lower-cases the text and strips spaces. Spelled-out and plural unit names are shortened
		/// to mm/cm/dm/m/km, and the text is then split on 'm'. Each piece is read by the letter
		/// left in it: "c" means centimetres, "d" decimetres and "k" kilometres. For example, "5cm" splits
		/// into "5c" and "", giving 0.05. Empty pieces are skipped. A piece that float.Parse cannot
		/// read throws a FormatException.
		/// </summary>
		public static float FromString(string length)
		{
			// Lower-casing and removing spaces make "5 CM" and "5cm" read the same before the name
			// replacements.
			length = length.ToLower().Replace(" ",string.Empty);
			// The British spelling is mapped to "meter", so the replacements below handle only one
			// spelling.
			string distance = length.Replace("metre","meter");
			// Plural names are reduced to singular first, so the next line needs only the singular
			// forms.
			distance = distance.Replace("millimeters","millimeter").Replace("centimeters","centimeter").Replace("decimeters","decimeter").Replace("meters","meter").Replace("kilometers","kilometer");
			// "meter" is replaced after the longer names, since "kilometer" contains "meter".
			// Changing this order changes which abbreviation each word becomes.
			distance = distance.Replace("millimeter","mm").Replace("centimeter","cm").Replace("decimeter","dm").Replace("kilometer","km").Replace("meter","m");
			// "mm" becomes "#m" so that the split on 'm' leaves "5#" for millimetres.
			string[] distances = distance.Replace("mm","#m").Split('m');
			float metres = 0;
			if (distances.Length > 0) {
				for (int d = 0; d < distances.Length; d++) {
					// A trailing 'm' leaves an empty piece, so "5m" splits into "5" and "". Text
					// that starts with 'm' leaves one too.
					if (distances [d] == null || distances [d] == string.Empty)
						continue;
					string mm_cm_or_km = distances [d];
					// Each piece is read by the first letter test it passes. For example, "2km"
					// splits into "2k" and "", and "2k" yields 2 * 1000 = 2000 metres. "5mm"
					// becomes "5#m", and "5#" yields 0.005.
					if (mm_cm_or_km.Contains ("#")) {
						mm_cm_or_km = mm_cm_or_km.Replace ("#", string.Empty);
						metres += Mm.ToM (float.Parse (mm_cm_or_km));
					} else if (mm_cm_or_km.Contains ("c")) {
						mm_cm_or_km = mm_cm_or_km.Replace ("c", string.Empty);
						metres += Cm.ToM (float.Parse (mm_cm_or_km));
					} else if (mm_cm_or_km.Contains ("k")) {
						mm_cm_or_km = mm_cm_or_km.Replace ("k", string.Empty);
						metres += Km.ToM (float.Parse (mm_cm_or_km));
					} else if (mm_cm_or_km.Contains ("d")) {
						mm_cm_or_km = mm_cm_or_km.Replace ("d", string.Empty);
						// Decimetres are scaled inline because this file has no decimetre source
						// class. For example, "3dm" gives 3 * 0.1 = 0.3 metres.
						metres += float.Parse (mm_cm_or_km) * 0.1f;
					} else
						metres += float.Parse (distances [d]);
				}
			}
			return metres;
		}
	}

	/// <summary>
	/// These are static factors from kilometres. There is no ToString here, so Length.ToString
	/// formats kilometres itself.
	/// </summary>
	public class Km
	{
		public static float ToInch(float length) { return length * 39370.1f; }
		public static Vector2 ToInch(Vector2 length) { return length * 39370.1f; }
		public static Vector3 ToInch(Vector3 length) { return length * 39370.1f; }
		public static Vector4 ToInch(Vector4 length) { return length * 39370.1f; }
		
		public static float ToFoot(float length) { return length * 3280.84f; }
		public static Vector2 ToFoot(Vector2 length) { return length * 3280.84f; }
		public static Vector3 ToFoot(Vector3 length) { return length * 3280.84f; }
		public static Vector4 ToFoot(Vector4 length) { return length * 3280.84f; }
		
		public static float ToYard(float length) { return length * 1093.61f; }
		public static Vector2 ToYard(Vector2 length) { return length * 1093.61f; }
		public static Vector3 ToYard(Vector3 length) { return length * 1093.61f; }
		public static Vector4 ToYard(Vector4 length) { return length * 1093.61f; }
		
		public static float ToMile(float length) { return length * 0.621371f; }
		public static Vector2 ToMile(Vector2 length) { return length * 0.621371f; }
		public static Vector3 ToMile(Vector3 length) { return length * 0.621371f; }
		public static Vector4 ToMile(Vector4 length) { return length * 0.621371f; }
		
		public static float ToMm(float length) { return length * 1000000; }
		public static Vector2 ToMm(Vector2 length) { return length * 1000000; }
		public static Vector3 ToMm(Vector3 length) { return length * 1000000; }
		public static Vector4 ToMm(Vector4 length) { return length * 1000000; }
		
		public static float ToCm(float length) { return length * 100000; }
		public static Vector2 ToCm(Vector2 length) { return length * 100000; }
		public static Vector3 ToCm(Vector3 length) { return length * 100000; }
		public static Vector4 ToCm(Vector4 length) { return length * 100000; }
		
		public static float ToDm(float length) { return length * 10000; }
		public static Vector2 ToDm(Vector2 length) { return length * 10000; }
		public static Vector3 ToDm(Vector3 length) { return length * 10000; }
		public static Vector4 ToDm(Vector4 length) { return length * 10000; }
		
		public static float ToM(float length) { return length * 1000; }
		public static Vector2 ToM(Vector2 length) { return length * 1000; }
		public static Vector3 ToM(Vector3 length) { return length * 1000; }
		public static Vector4 ToM(Vector4 length) { return length * 1000; }
		
		public static float ToKm(float length) { return length; }
		public static Vector2 ToKm(Vector2 length) { return length; }
		public static Vector3 ToKm(Vector3 length) { return length; }
		public static Vector4 ToKm(Vector4 length) { return length; }
	}

	/// <summary>
	/// These are static factors from inches. Only ToInch and ToFoot have vector overloads, and the
	/// other conversions take a float.
	/// </summary>
	public class Inch
	{
		public static float ToInch(float length) { return length; }
		public static Vector2 ToInch(Vector2 length) { return length; }
		public static Vector3 ToInch(Vector3 length) { return length; }
		public static Vector4 ToInch(Vector4 length) { return length; }
		
		public static float ToFoot(float length) { return length * 0.083333f; }
		public static Vector2 ToFoot(Vector2 length) { return length * 0.083333f; }
		public static Vector3 ToFoot(Vector3 length) { return length * 0.083333f; }
		public static Vector4 ToFoot(Vector4 length) { return length * 0.083333f; }
		
		public static float ToYard(float length) { return length * 0.0277778f; }
		
		public static float ToMile(float length) { return length * 0.000015783f; }
		
		public static float ToMm(float length) { return length * 25.4f; }
		
		public static float ToCm(float length) { return length * 2.54f; }
		
		public static float ToDm(float length) { return length * 0.254f; }
		
		public static float ToM(float length) { return length * 0.0254f; }
		
		public static float ToKm(float length) { return length * 0.0000254f; }

		/// <summary>
		/// Returns total inches. Examples: "5' 3\"" becomes "5f3", which is 5 * 12 + 3 = 63. "7\""
		/// becomes "7", gets the prefix "0f", and gives 7. "'6" becomes "f6", gets the prefix "0",
		/// and gives 6.
		/// </summary>
		public static float FromString(string feet_inch)
		{
			feet_inch = feet_inch.ToLower().Replace(" ",string.Empty);
			// "feet" is replaced before "ft", so "5feet" becomes "5f" and not "5fe" plus a
			// leftover. Straight and curly single quotes both mark feet.
			string feet_inches = feet_inch.Replace("'","f").Replace("feet","f").Replace("ft","f").Replace("foot","f").Replace("‘","f").Replace("’","f");
			// "inches" is removed before "inch", and "inch" before "in", so no partial words stay
			// behind. For example, "3inches" becomes "3". Straight and curly double quotes are
			// removed.
			feet_inches = feet_inches.Replace("\"",string.Empty).Replace("inches",string.Empty).Replace("inch",string.Empty).Replace("in",string.Empty).Replace("“",string.Empty).Replace("”",string.Empty);
			// Forces the feet piece to the front. A leading 'f' gets a "0" in front of it, and
			// text with no 'f' is taken as inches behind "0f".
			feet_inches = feet_inches.IndexOf('f') == 0 ? ("0" + feet_inches) : feet_inches.IndexOf('f') > 0 ? feet_inches : ("0f" + feet_inches);
			string[] feet_and_inches = feet_inches.Split('f');
			float inch = 0;
			// More than one foot mark splits into three or more pieces. Those skip the loop and
			// return 0.
			if ( feet_and_inches.Length < 3 ) {
				for ( int d = 0; d < feet_and_inches.Length; d++ ) {
					if ( feet_and_inches[d] == null || feet_and_inches[d] == string.Empty )
						continue;
					// The first piece is feet, counted as 12 inches each. The second piece is
					// inches.
					inch += float.Parse(feet_and_inches[d]) * (d == 0 ? 12 : 1);
				}
			}
			return inch;
		}
		/// <summary>
		/// Parses feet-and-inches text and prints the total in inches, so "1'6\"" gives 18".
		/// </summary>
		public static string ToString(string feet_inch)
		{
			float total_inches = FromString(feet_inch);
			return total_inches.ToString() + "\"";
		}
		public static string ToString(float inches)
		{
			return inches.ToString() + "\"";
		}
		/// <summary>
		/// Converts from any unit to inches through the instance ToInch, then appends the inch
		/// mark.
		/// </summary>
		public static string ToString(Length length)
		{
			return ToString(length.ToInch());
		}
	}

	/// <summary>
	/// These are float-only factors from feet. The ToString overloads render feet-and-inches text
	/// such as 6'2".
	/// </summary>
	public class Foot
	{
		public static float ToInch(float length) { return length * 12; }
		
		public static float ToFoot(float length) { return length; }

		public static float ToYard(float length) { return length * 0.333333f; }
		
		public static float ToMile(float length) { return length * 0.000189394f; }
		
		public static float ToMm(float length) { return length * 304.8f; }
		
		public static float ToCm(float length) { return length * 30.48f; }
		
		public static float ToDm(float length) { return length * 3.048f; }
		
		public static float ToM(float length) { return length * 0.3048f; }
		
		public static float ToKm(float length) { return length * 0.0003048f; }

		/// <summary>
		/// Adds whole feet to the remaining inches over 12. For example, 74 inches gives 6 + 2/12 ≈
		/// 6.1667 feet.
		/// </summary>
		public static float FromString(string feet_inch)
		{
			float total_inches = Inch.FromString(feet_inch);
			float feet = (int)(total_inches / 12) + ((total_inches % 12) / 12);
			return feet;
		}
		/// <summary>
		/// Rounds the inch part to a whole inch by adding 0.5 and truncating, then carries 12 into
		/// the feet. For example, "5'11.7\"" gives 5.975 ft and 11.7 in. That rounds to 12, so it
		/// prints 6'0".
		/// </summary>
		public static string ToString(string feet_inch)
		{
			float total_feet = FromString(feet_inch);
			float inches = (total_feet - (int)total_feet) * 12;
			inches = (int)(inches + 0.5f);
			if ( inches == 12 ) {
				total_feet += 1;
				inches = 0;
			}
			return ((int)total_feet).ToString() + "'" + inches.ToString() + "\"";
		}
		/// <summary>
		/// Takes inches, not feet. Splits off whole feet, rounds the rest with Math.Round to
		/// decimal_places, which rounds midpoints to even by default, and carries 12 into the feet.
		/// For example, 35.999 gives 2 ft and 11.999 in. That rounds to 12, so it prints 3'0".
		/// </summary>
		public static string ToString(float inches, int decimal_places = 2)
		{
			float feet = (int)(inches / 12);
			inches -= (feet * 12);
			inches = (float)System.Math.Round(inches, decimal_places);
			if ( inches == 12 ) {
				feet += 1;
				inches = 0;
			}
			return ((int)feet).ToString() + "'" + inches.ToString() + "\"";
		}
		/// <summary>
		/// Converts from any unit to inches first, which is the input the float overload expects.
		/// </summary>
		public static string ToString(Length length)
		{
			return ToString(length.ToInch());
		}
		/// <summary>
		/// Reads each component as inches and formats it with the two-decimal inch rounding of
		/// ToString(float).
		/// </summary>
		public static string ToString(Vector3 length)
		{
			return string.Format("({0}, {1}, {2})", ToString(length.x), ToString(length.y), ToString(length.z));
		}
	}

	/// <summary>
	/// These are float-only factors from yards. ToString appends " yds." to the raw number.
	/// </summary>
	public class Yard
	{
		public static float ToInch(float length) { return length * 36; }
		
		public static float ToFoot(float length) { return length * 3; }
		
		public static float ToYard(float length) { return length; }

		public static float ToMile(float length) { return length * 0.000568182f; }

		public static float ToMm(float length) { return length * 914.4f; }

		public static float ToCm(float length) { return length * 91.44f; }

		public static float ToDm(float length) { return length * 9.144f; }

		public static float ToM(float length) { return length * 0.9144f; }

		public static float ToKm(float length) { return length * 0.0009144f; }

		public static string ToString(float length) { return length + " yds."; }
	}

	/// <summary>
	/// These are float-only factors from miles. ToString appends " mi" to the raw number.
	/// </summary>
	public class Mile
	{
		public static float ToInch(float length) { return length * 63360f; }

		public static float ToFoot(float length) { return length * 5280f; }

		public static float ToYard(float length) { return length * 1760f; }

		public static float ToMile(float length) { return length; }

		public static float ToMm(float length) { return length * 1609344f; }

		public static float ToCm(float length) { return length * 160934f; }

		public static float ToDm(float length) { return length * 16093.4f; }

		public static float ToM(float length) { return length * 1609.34f; }

		public static float ToKm(float length) { return length * 1.60934f; }

		public static string ToString(float length) { return length + " mi"; }
	}

	/// <summary>
	/// None is the first member, so it is default(Unit_Type). The `unit` field still starts as
	/// Meter through its initializer.
	/// </summary>
	public enum Unit_Type { None, Millimeter, Centimeter, Meter, Kilometer, Inch, Foot, Yard, Mile }
}
