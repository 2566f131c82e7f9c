using UnityEngine;

public static class Float_Extensions
{
	public static float ToInt( this float source_value )
	{
		// Truncates toward zero but still returns a float: 2.7 gives 2 and -2.7 gives -2.
		return ( int )source_value;
	}


	// Round the value to the nearest multiple of the step argument. (1 by default)
	public static float Round( this float source_value, float steps = 1f )
	{
		// Halves round up. With steps 5, 7.3 gives 5, 2.5 gives 5 and -2.5 gives 0. A steps of 0
		// gives NaN.
		return Mathf.Floor( ( source_value + steps / 2f ) / steps )*steps;
	}
	
	
	// Return the absolute value of the provided source value
	public static float Abs( this float source_value )
	{
		return Mathf.Abs( source_value );
	}
	
	
	// Clamps the source value based on the provided (min) and (max) values
	public static float Clamp( this float source_value, float min, float max )
	{
		return Mathf.Clamp( source_value, min, max );
	}
	
	
	//Clamps a source_value using the provided range.
	public static float ClampAngle( this float angle, Vector2 range )
	{
		return ClampAngle( angle, range.x, range.y );
	}
	public static float ClampAngle( this float angle, float min, float max )
	{
		// Only one turn is added or removed before clamping, so 370 becomes 10 but 800 becomes
		// 440.
		if ( angle < -360f )
		{
			angle += 360f;
		}
		if ( angle > 360f )
		{
			angle -= 360f;
		}

		return Mathf.Clamp( angle, min, max );
	}


	public static float GetLerpIndex( this float current_time, float start_time, float end_time )
	{
		// Calculate if the lerp is still going
		float time_length = end_time - start_time;
		float current_time_passed = current_time - start_time;

		// Take the current distance over the total distance and you get the
		//Lerp (0-1) Value.
		float lerp_index = current_time_passed / time_length;
		// Start 2, end 6 and current 3 give 0.25. When start equals end, the result is 0 before
		// that time, 1 after it and NaN exactly at it.
		lerp_index = Mathf.Clamp( lerp_index, 0f, 1f );

		// Return the lerp index value
		return lerp_index;
	}


	public static float Snap( this float source, float target, float threshold )
	{
		float result = source;
		string debug_string = string.Format( "{0} < {1} < {2} = ", target-threshold, source, target+threshold );
		
		if ( source > target - threshold && source <= target )
		{
			debug_string += ">";
			result = target;
		}
		
		else if ( source < target + threshold && source >= target )
		{
			debug_string += "<";
			result = target;
		}

		Debug.Log( debug_string );
				
		return result;
	}
}
