using System.Collections.Generic;
using UnityEngine;


// The following code is an approach to using C# Extension Methods.
public static class Array_Extensions
{
	/// <summary>
	/// Returns a new array one longer than source_array and leaves the source unchanged.
	/// {1,2}.Append(3) gives {1,2,3}.
	/// </summary>
	public static T[] Append<T>( this T[] source_array, T item_to_add )
	{
		// copy the source array into the new array
		T[] new_array = new T[source_array.Length + 1];
		for ( int i = 0; i < source_array.Length ; i++ )
		{
			new_array[i] = source_array[i];
		}

		// add the potentialy new items at the end of the array
		new_array[new_array.Length - 1] = item_to_add;

		return new_array;
	}


	// return a new array holding the source array followed by the appended array
	public static T[] Append<T>( this T[] source_array, T[] array_to_append )
	{
		// A null source or appended array throws when its Length is read.
		List<T> new_array = new List<T>();

		// add the previous array items
		for ( int i = 0; i < source_array.Length ; i++ )
		{
			new_array.Add( source_array[i] );
		}

		// add the new array to the list
		for ( int i = 0; i < array_to_append.Length; i++ )
		{
			new_array.Add( array_to_append[i] );
		}

		return new_array.ToArray();
	}


	// return the contents of the array as a string
	public static string Contents<T>( this T[] source_array, string newline = "\n" )
	{
		// Every item, the last included, is followed by newline. An empty array gives an empty
		// string, and a null item throws on ToString.
		string result = string.Empty;
		for ( int i = 0; i < source_array.Length; i++ )
		{
			result += source_array[i].ToString() + newline;
		}

		return result; 
	}
	
	
	// return the contents of the List as a string
	public static string Contents<T>( this List<T> source_array, string newline = "\n" )
	{
		string result = string.Empty;
		for ( int i = 0; i < source_array.Count; i++ )
		{
			result += source_array[i].ToString() + newline;
		}

		return result; 
	}
}
