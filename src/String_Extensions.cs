using UnityEngine;

public static class String_Extensions
{
	// Pads the text with pad_char up to total_width characters, on the left or on the right.
	public static string Pad( string source, char pad_char, int total_width, bool pad_left )
	{
		return pad_left ? source.PadLeft( total_width, pad_char ) : source.PadRight( total_width, pad_char );
	}
}
