/*
 * Moves DateTime values down, up or to the nearest multiple of a TimeSpan, counting in ticks from
 * DateTime.MinValue, and maps a fixed set of named intervals to TimeSpans so each rounding method
 * also accepts a TimeInterval. The TimeInterval overloads only look up the span and forward to the
 * TimeSpan overloads.
 */
using System;
using UnityEngine;


// The following code is an approach to using C# Extension Methods.
public static class DateTime_Extensions
{
	/// <summary>
	/// Some members give the same span: Seconds_60 equals Minute, Minutes_60 equals Hour and Days_7
	/// equals Week. None, Unknown and any unlisted value map to a zero span.
	/// </summary>
	public enum TimeInterval
	{
		None,
		Second,
		Seconds_5,
		Seconds_10,
		Seconds_15,
		Seconds_20,
		Seconds_30,
		Seconds_45,
		Seconds_60,
		Minute,
		Minutes_5,
		Minutes_10,
		Minutes_15,
		Minutes_20,
		Minutes_30,
		Minutes_45,
		Minutes_60,
		Hour,
		Hours_2,
		Hours_4,
		Hours_6,
		Hours_8,
		Hours_10,
		Hours_12,
		Day,
		Days_2,
		Days_5,
		Days_7,
		Week,
		Weeks_2,
		Weeks_4,
		Unknown
	}

	
	// Round down a datetime to the specified interval
	public static DateTime Floor ( this DateTime dateTime, TimeSpan interval )
	{
		// Subtracting the remainder of the ticks puts boundaries at multiples of the interval
		// since DateTime.MinValue, so Week does not follow a calendar week start. A zero interval,
		// as from None, throws DivideByZeroException.
		return dateTime.AddTicks ( -( dateTime.Ticks % interval.Ticks ) );
	}
	// Round down a datetime to the specified interval
	public static DateTime Floor ( this DateTime dateTime, TimeInterval interval )
	{
		return dateTime.Floor( DateTime_Extensions.GetTimeInterval( interval ) );
	}

	
	// Round up a datetime to the interval
	public static DateTime Ceiling ( this DateTime dateTime, TimeSpan interval )
	{
		var overflow = dateTime.Ticks % interval.Ticks;
		// With five minutes, 10:07 leaves an overflow of 2 minutes and adding 3 gives 10:10; a
		// time already on a boundary is returned as is.
		return overflow == 0 ? dateTime : dateTime.AddTicks ( interval.Ticks - overflow );
	}
	// Round up a datetime to the interval
	public static DateTime Ceiling ( this DateTime dateTime, TimeInterval interval )
	{
		return dateTime.Ceiling( DateTime_Extensions.GetTimeInterval( interval ) );
	}


	// Round a datetime to the specified interval
	public static DateTime Round ( this DateTime dateTime, TimeSpan interval )
	{
		// Half the interval, rounded up when the tick count is odd.
		var halfIntervalTicks = ( ( interval.Ticks + 1 ) >> 1 );

		// Shifting by half and taking the remainder picks the nearest boundary, with exact halves
		// going up: with five minutes, 10:07:30 gives 10:10:00 and 10:07:29 gives 10:05:00.
		return dateTime.AddTicks ( halfIntervalTicks - ( dateTime.Ticks + halfIntervalTicks ) % interval.Ticks );
	}
	// Round a datetime to the specified interval
	public static DateTime Round ( this DateTime dateTime, TimeInterval interval )
	{
		return dateTime.Round( DateTime_Extensions.GetTimeInterval( interval ) );
	}


	public static TimeSpan GetTimeInterval ( TimeInterval interval )
	{
		switch ( interval )
		{
			case TimeInterval.Second:
				return new TimeSpan( 0, 0, 0, 1 );
			case TimeInterval.Seconds_5:
				return new TimeSpan( 0, 0, 0, 5 );
			case TimeInterval.Seconds_10:
				return new TimeSpan( 0, 0, 0, 10 );
			case TimeInterval.Seconds_15:
				return new TimeSpan( 0, 0, 0, 15 );
			case TimeInterval.Seconds_20:
				return new TimeSpan( 0, 0, 0, 20 );
			case TimeInterval.Seconds_30:
				return new TimeSpan( 0, 0, 0, 30 );
			case TimeInterval.Seconds_45:
				return new TimeSpan( 0, 0, 0, 45 );
			case TimeInterval.Seconds_60:
				return new TimeSpan( 0, 0, 0, 60 );
		
			case TimeInterval.Minute:
				return new TimeSpan( 0, 0, 1, 0 );
			case TimeInterval.Minutes_5:
				return new TimeSpan( 0, 0, 5, 0 );
			case TimeInterval.Minutes_10:
				return new TimeSpan( 0, 0, 10, 0 );
			case TimeInterval.Minutes_15:
				return new TimeSpan( 0, 0, 15, 0 );
			case TimeInterval.Minutes_20:
				return new TimeSpan( 0, 0, 20, 0 );
			case TimeInterval.Minutes_30:
				return new TimeSpan( 0, 0, 30, 0 );
			case TimeInterval.Minutes_45:
				return new TimeSpan( 0, 0, 45, 0 );
			case TimeInterval.Minutes_60:
				return new TimeSpan( 0, 0, 60, 0 );
		
			case TimeInterval.Hour:
				return new TimeSpan( 0, 1, 0, 0 );
			case TimeInterval.Hours_2:
				return new TimeSpan( 0, 2, 0, 0 );
			case TimeInterval.Hours_4:
				return new TimeSpan( 0, 4, 0, 0 );
			case TimeInterval.Hours_6:
				return new TimeSpan( 0, 6, 0, 0 );
			case TimeInterval.Hours_8:
				return new TimeSpan( 0, 8, 0, 0 );
			case TimeInterval.Hours_10:
				return new TimeSpan( 0, 10, 0, 0 );
			case TimeInterval.Hours_12:
				return new TimeSpan( 0, 12, 0, 0 );
		
			case TimeInterval.Day:
				return new TimeSpan( 1, 0, 0, 0 );
			case TimeInterval.Days_2:
				return new TimeSpan( 2, 0, 0, 0 );
			case TimeInterval.Days_5:
				return new TimeSpan( 5, 0, 0, 0 );
			case TimeInterval.Days_7:
				return new TimeSpan( 7, 0, 0, 0 );
		
			case TimeInterval.Week:
				return new TimeSpan( 7, 0, 0, 0 );
			case TimeInterval.Weeks_2:
				return new TimeSpan( 14, 0, 0, 0 );
			case TimeInterval.Weeks_4:
				return new TimeSpan( 28, 0, 0, 0 );
			default:
				// A zero span makes Floor, Ceiling and Round divide by zero.
				return new TimeSpan();
		}
	}
}
