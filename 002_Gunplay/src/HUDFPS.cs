using UnityEngine;
using UnityEngine.UI;

public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.5F;
	public UnityEngine.UI.Text uiText;
	
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	
	void Start ()
	{
		if( null == uiText )
		{
			Debug.Log ("UtilityFramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval;  
	}
	
	void Update ()
	{
		timeleft -= Time.deltaTime;
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			string format = System.String.Format("{0:F2}",fps);
            uiText.text = format;
			
			if(fps < 10)
				uiText.color = Color.red;
			else 
                if(fps < 30)
				uiText.color = Color.yellow;
			else
				uiText.color = Color.green;
            
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
