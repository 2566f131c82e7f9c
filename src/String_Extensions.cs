using UnityEngine;

public static class String_Extensions
{
	// Pads the text with pad_char up to total_width characters, on the left or on the right.
	public static string Pad( string source, char pad_char, int total_width, bool pad_left )
	{
		return pad_left ? source.PadLeft( total_width, pad_char ) : source.PadRight( total_width, pad_char );
	}

	// Tidies a URL: backslashes become slashes and doubled slashes are dropped (the one after the scheme stays);
	// trailing_slash true ends it with one slash, false with none.
	public static string ToURL( this string source, bool trailing_slash = false )
	{
		int start = source.IndexOf( "://" );
		start = start < 0 ? 0 : start + 3;
		return source.Substring( 0, start ) + source.Substring( start ).ToPath( trailing_slash );
	}

	// Backslashes become slashes and doubled slashes are dropped; a leading slash stays, trailing_slash as for ToURL.
	public static string ToPath( this string source, bool trailing_slash = false )
	{
		string path = source.Replace( '\\', '/' );
		while ( path.Contains( "//" ) ) path = path.Replace( "//", "/" );
		path = path.TrimEnd( '/' );
		return trailing_slash ? path + "/" : path;
	}

	// Null, empty or unreadable text gives 0.
	public static float ToFloat( this string source )
	{
		float value;
		return float.TryParse( source, out value ) ? value : 0f;
	}

	public static int ToInt( this string source )
	{
		int value;
		return int.TryParse( source, out value ) ? value : 0;
	}
}
