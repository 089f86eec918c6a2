using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Shows the average frames per second over each interval on a Text on the same object.
/// </summary>
public class CSharpFPS : MonoBehaviour 
{
	public float updateInterval = 0.5F;
	private float accum= 0;// FPS accumulated over the interval
	private float frames = 0;// Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private Text fps;

	void Start()
	{	
		fps = GetComponent<Text>();
		if( !fps)
		{
			print("FramesPerSecond needs a GUIText component!");
			// Without a Text, timeleft stays 0 and Update would write to a null label.
			return;
		}

		Application.targetFrameRate = 60;
		timeleft = updateInterval; 
	}
	
	void Update()
	{
		timeleft -= Time.deltaTime;
		// The frame rate is scaled by timeScale, so a paused game reads 0.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			fps.text = "FPS = " + (accum/frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
		
}
