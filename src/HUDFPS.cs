using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// FPS Display class. Use with Canvas-based HUD elements with a Text component.
/// </summary>
public class HUDFPS : MonoBehaviour
{
	/// <summary>
	/// How often to update the display.
	/// </summary>
	public float updateInterval = 0.5f;

	/// <summary>
	/// FPS color if 30 FPS or above.
	/// </summary>
	public Color fps_ok_color = Color.green;

	/// <summary>
	/// If below the minimum warning, show a different color.
	/// </summary>
	public float fps_warning = 30f;

	/// <summary>
	/// FPS warning color if below a wanted frame rate.
	/// </summary>
	public Color fps_warning_color = Color.yellow;

	/// <summary>
	/// If below the bad range, show a different color.
	/// </summary>
	public float fps_bad = 10f;

	/// <summary>
	/// FPS error color if FPS is in bad range.
	/// </summary>
	public Color fps_bad_color = Color.red;
	
	/// <summary>
	/// If enabled, also displays the average frames per second of a predefined length.
	/// </summary>
	public bool calculateAverage = true;
	
	/// <summary>
	/// Amount of time to show average FPS.
	/// </summary>
	public float averageRange = 10f;
	
	//Internal FPS variables
	
	private float accum;
	private int frames;
	private float timeleft;
	
	private int maxAverageCount = 10;
	private List<float> fpshistory = new List<float>();
	private float avgFontSize;
	
	//HUD Components
	private Text text_obj; //Needs a Text component

	/// <summary>
	/// Called before the first frame update.
	/// </summary>
	void Start()
	{
		//Check for Text component
		text_obj = GetComponent<Text>();
		if(!text_obj)
		{
			Debug.LogError("[ " + GetType().Name + " ] HUDFPS needs a UI.Text component!", gameObject);
			// Disabling stops Update from running, since Update uses text_obj without a null
			// check.
			enabled = false;
			return;
		}
		// The average line is drawn at half the main font size through a rich-text size tag, which
		// needs rich text enabled on the Text.
		avgFontSize = text_obj.fontSize / 2f;
		
		//Set update count based on update interval
		maxAverageCount = (int)(averageRange / updateInterval);
		timeleft = updateInterval;
	}

	/// <summary>
	/// Update is called every frame, if the MonoBehaviour is enabled.
	/// </summary>
	void Update()
	{
		// A paused frame (time scale 0) has no rate, and 0/0 would poison the sum.
		if( Time.deltaTime == 0f ) return;
		timeleft -= Time.deltaTime;
		// Adds each frame's own rate scaled by timeScale: at 0.02 s per frame and timeScale 1 this
		// adds 50, so the interval value is a mean of per-frame rates.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// calculate fps
			float fps_avg = accum / frames;
			string fps_message = string.Format("{0:F2} FPS", fps_avg);
			
			//Calculate the average fps based on previous
			if(calculateAverage)
			{
				fpshistory.Add(fps_avg);
				// Drops the oldest samples so the average covers at most maxAverageCount
				// intervals.
				while(fpshistory.Count > maxAverageCount)
				{
					fpshistory.RemoveAt(0);
				}
				
				float sum = 0f;
				for(int i=0; i < fpshistory.Count; i++)
				{
					sum += fpshistory[i];
				}
				
				float averageFPS = sum / fpshistory.Count;
				fps_message = string.Format("{0:F2} FPS\n<size={1}>Avg: {2:F2} FPS</size>", fps_avg, avgFontSize, averageFPS);
			}

			//Update text
			text_obj.text = fps_message;
			
			// update color
			if(fps_avg < fps_bad)
			{
				// Bad is tested before warning, so a rate below both thresholds gets the bad
				// color.
				text_obj.color = fps_bad_color;
			}
			else if(fps_avg < fps_warning)
			{
				text_obj.color = fps_warning_color;
			}
			else
			{
				text_obj.color = fps_ok_color;
			}
			
			// The next interval restarts at its full length, and any overshoot past zero is
			// dropped.
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
		}
	}
}
