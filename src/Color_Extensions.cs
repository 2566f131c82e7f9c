/*
 * Converts colors to and from hex strings, and blends two colors channel by channel with easing
 * functions from Mathfx. Hex conversion goes through Color32, so each channel is handled as a byte
 * from 0 to 255.
 */
using UnityEngine;
using System;


// The following code is an approach to using C# Extension Methods.
public static class Color_Extensions
{
	public static string ToHex ( this Color color_obj )
	{
		// The implicit Color32 conversion turns each 0–1 channel into a byte, and alpha is then
		// left out, so Color.red gives #FF0000.
		Color32 color_bytes = color_obj;
		string hex_value = "#" + color_bytes.r.ToString( "X2" ) + color_bytes.g.ToString( "X2" ) + color_bytes.b.ToString( "X2" );
		return hex_value;
	}


	/// <summary>
	/// The receiver is returned unchanged only when the length check fails; otherwise the result
	/// comes from the string alone.
	/// </summary>
	public static Color FromHex( this Color color_obj, string hex )
	{
		// Every '#' is removed, not just a leading one.
		hex = hex.Replace( "#", string.Empty );

		// Only support "RRGGBB" or "RRGGBBAA"
		if ( hex.Length != 6 && hex.Length != 8 )
		{
			Debug.LogWarning( "Color.FromHex('" + hex + "'): Invalid string." );
			return color_obj;
		}

		// byte.Parse throws FormatException if a pair holds a non-hex character; for 33AA5580, r
		// is 0x33, g is 0xAA, b is 0x55 and a is 0x80 (128).
		byte r = byte.Parse( hex.Substring( 0, 2 ), System.Globalization.NumberStyles.HexNumber );
		byte g = byte.Parse( hex.Substring( 2, 2 ), System.Globalization.NumberStyles.HexNumber );
		byte b = byte.Parse( hex.Substring( 4, 2 ), System.Globalization.NumberStyles.HexNumber );
		byte a = 255;
		if ( hex.Length == 8 )
		{
			a = byte.Parse( hex.Substring( 6, 2 ), System.Globalization.NumberStyles.HexNumber );
		}

		// The Color32 converts back to Color implicitly, scaling each byte to the 0–1 range.
		return new Color32( r, g, b, a );
	}


	// SOURCE: Mathfx
	public static Color Hermite( this Color from, Color to, float t )
	{
		Color new_color = from;
		new_color.r = Mathfx.Hermite( from.r, to.r, t );
		new_color.g = Mathfx.Hermite( from.g, to.g, t );
		new_color.b = Mathfx.Hermite( from.b, to.b, t );
		new_color.a = Mathfx.Hermite( from.a, to.a, t );
		return new_color;
	}
	// SOURCE: Mathfx
	public static Color Sinerp( this Color from, Color to, float t )
	{
		Color new_color = from;
		new_color.r = Mathfx.Sinerp( from.r, to.r, t );
		new_color.g = Mathfx.Sinerp( from.g, to.g, t );
		new_color.b = Mathfx.Sinerp( from.b, to.b, t );
		new_color.a = Mathfx.Sinerp( from.a, to.a, t );
		return new_color;
	}
	// SOURCE: Mathfx
	public static Color Coserp( this Color from, Color to, float t )
	{
		Color new_color = from;
		new_color.r = Mathfx.Coserp( from.r, to.r, t );
		new_color.g = Mathfx.Coserp( from.g, to.g, t );
		new_color.b = Mathfx.Coserp( from.b, to.b, t );
		new_color.a = Mathfx.Coserp( from.a, to.a, t );
		return new_color;
	}
	// SOURCE: Mathfx
	public static Color Berp( this Color from, Color to, float t )
	{
		Color new_color = from;
		new_color.r = Mathfx.Berp( from.r, to.r, t );
		new_color.g = Mathfx.Berp( from.g, to.g, t );
		new_color.b = Mathfx.Berp( from.b, to.b, t );
		new_color.a = Mathfx.Berp( from.a, to.a, t );
		return new_color;
	}
	// SOURCE: Mathfx
	public static Color Bounce( this Color from, Color to, float t )
	{
		Color new_color = from;
		// Only t is eased, once, and that eased value drives Mathf.Lerp on every channel;
		// Mathf.Lerp clamps t to 0–1.
		t = Mathfx.Bounce( t );
		new_color.r = Mathf.Lerp( from.r, to.r, t );
		new_color.g = Mathf.Lerp( from.g, to.g, t );
		new_color.b = Mathf.Lerp( from.b, to.b, t );
		new_color.a = Mathf.Lerp( from.a, to.a, t );
		return new_color;
	}
}
