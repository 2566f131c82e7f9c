using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace SOLRIVEL
{
	/// <summary>
	/// TouchItem is used for storing touch type input information.  We would
	/// simply use Unity's Touch Structs, but we wanted more specific information
	/// to be saved.  We also use this class to store Mouse input information
	/// for simplicity in track the current and pass states of our Touch/Mouse
	/// input events.
	/// </summary>
	[System.Serializable]
	[XmlRoot("touch_item")]
	public class TouchItem
	{
		[XmlElement]
		public string name = string.Empty;
		// ID is simply the index of the Input Event, and can be considered
		//its FingerID
		[XmlElement]
		public int id = -255;
		[XmlElement]
		public bool active = false;
		[XmlElement]
		public bool over_ui = false;
		// This list is used to store the points between an input events
		//starting and final frame.  This basically creates a trail of points
		//that we can employ for further input detection.  This list must be
		//cleared at the end of the frame if the action is completed.
		[XmlElement]
		public List<Vector2> points2 = new List<Vector2>();
		// Since the points are stored at fixed framerates, the distance threshold
		//can be modified to allow for stored points to be dynamically recorded.
		//You can set this to zero for a frame-based result.
		[XmlElement]
		public float distance_threshold = 20f;
		[XmlElement]
		public bool used = false;

		// If this item is used to respond to a touch device input event, what
		//is the starting time of that event.
		[XmlIgnore]
		public float time_start = 0f;
		// If this item is used to respond to a touch device input event, what
		//is the ending time of that event.
		[XmlIgnore]
		public float time_end = 0f;

		[XmlIgnore]
		public float time_timerstart = 0f;

		[XmlIgnore]
		public float time_timerend = 0f;

		[XmlElement]
		public bool longtap_start = false;
		[XmlElement]
		public bool longtap = false;
		[XmlElement]
		public bool doubletap = false;


		// The delta value of the current finger idt his frame ONLY, in pixels.
		// This is actually the delta between position and prev_position
		[XmlElement("position")]
		public Vector2 position = Vector2.zero;
		[XmlElement("prev_position")]
		public Vector2 prev_position = Vector2.zero;
		[XmlIgnore]
		public Vector2 delta = Vector2.zero;
		// The delta value of the previous finger idt his TouchItem. Used for
		//additional smoothing and filters.
		[XmlIgnore]
		public Vector2 prev_delta = Vector2.zero;
		// The absolute delta from the start of the input event.  This is
		//calculated by subtracting the first point of the points2 array from
		//the current position.
		[XmlIgnore]
		public Vector2 abs_delta = Vector2.zero;

		// If there is a camera present, be sure to save a reference to the
		//target object and hit info so we don't have to detect accross multiple
		//frames/touches.
		[XmlElement]
		public GameObject target_object;
		[XmlElement]
		public RaycastHit hit;
		[XmlElement]
		public Ray ray;
		[XmlElement("hitoffset")]
		public Vector3 hitoffset = Vector3.zero;

		// If there are multiple Finger Touches that create a singular gesture,
		//we can create a link between those touches' ids in for future gesture
		//processing and experimentation.
		[XmlElement]
		public int other_id = -255;


		// Constructor
		public TouchItem( int new_id, float new_threshold = 20f )
		{
			// The name is rebuilt from the id, so id 3 gives "TouchItem 3"; SetFingerId repeats
			// this to keep the two in step.
			id = new_id;
			name = "TouchItem "+id;
			distance_threshold = new_threshold;
			points2 = new List<Vector2>();
		}
		/// <summary>
		/// XmlSerializer needs a public parameterless constructor; -255 is the same unset value
		/// that other_id starts with.
		/// </summary>
		public TouchItem() : this( -255, 20f )
		{}


		public void SetFingerId( int new_id )
		{
			id = new_id;
			name = "TouchItem "+id;
		}
		public int GetFingerId()
		{
			return id;
		}
		public void SetDistanceThreshold( float new_threshold )
		{
			distance_threshold = new_threshold;
		}
		public float GetDistanceThreshold()
		{
			return distance_threshold;
		}
		/// <summary>
		/// Passing -1, the default, stores Time.time instead; any other value, including 0, is
		/// stored as given.
		/// </summary>
		public void SetStartTime( float new_time = -1 )
		{
			time_start = new_time;
			if ( time_start == -1 )
			{
				time_start = Time.time;
			}
		}
		public float GetStartTime()
		{
			return time_start;
		}
		/// <summary>
		/// Same -1 rule as SetStartTime.
		/// </summary>
		public void SetEndTime( float new_time = -1 )
		{
			time_end = new_time;
			if ( time_end == -1 )
			{
				time_end = Time.time;
			}
		}
		public float GetEndTime()
		{
			return time_end;
		}


		/// <summary>
		/// After clearing, the next AddPoint sees an empty list and records its point as a new
		/// start. position and the deltas keep their values.
		/// </summary>
		public void ClearPoints()
		{
			points2.Clear();
			active = false;
		}
		// Adds a new point at a certain framerate-based interval given the
		//smallest distance_threshold property.
		public bool AddPoint( Vector2 new_point, Vector2 new_delta = new Vector2() )
		{
			bool added = false;
			// We save the previous point along with the current point for
			//additional logic processing in areas where we need such information,
			//like when detecting gestures.
			prev_position = position;
			// position moves on every call, even when the point is not stored, so delta follows
			// the last sample rather than the last stored point.
			position = new_point;

			// Before we add the very first point to this finger, just sample the
			//starting position to avoid erroneous distance calculations on the
			//first few screen touches.
			if ( points2.Count == 0 )
			{
				// The first point is always stored, whatever the threshold.
				active = true;

				points2.Add( new_point );
				prev_delta = Vector2.zero;
				// A new stroke starts still: no jump from where the last one ended.
				prev_position = new_point; delta = Vector2.zero;

				added = true;
			}

			// Get the distance between this new point and the last added point
			else if ( Vector2.Distance( points2[points2.Count-1], new_point ) >= distance_threshold )
			{
				// Distance is measured from the last stored point, not the last sample. With
				// threshold 20 and last stored (0,0), the point (12,16) is exactly 20 away and is
				// stored. A threshold of 0 stores every call.
				points2.Add( new_point );
				added = true;
			}
			// Runs after the list update, so abs_delta is measured from the first point even on
			// the first call.
			UpdateDelta( new_point );

			return added;
		}


		// This function updates the deltas of this TouchItem by subtracting
		//the previous position and the first point in the points list from
		//the current position.
		private Vector3 UpdateDelta( Vector2 current_position )
		{
			prev_delta = delta;
			delta = current_position - prev_position;

			if ( points2.Count > 0 )
			{
				// With first point (100,100) and current (130,60), abs_delta is (30,-40).
				abs_delta = current_position - points2[0];
			}
			else
			{
				abs_delta = Vector2.zero;
			}

			return delta;
		}
	}
}
