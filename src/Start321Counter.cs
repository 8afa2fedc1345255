using UnityEngine;

public class Start321Counter : MonoBehaviour
{
	public string[] strCounters;	//Store all our strings
	public TextMesh textCounter;	//Reference to our text mesh

	public Color startColor;		//Visible color
	public Color fadeColor;			//Invisible color

	public float fadeInTime;		//Time for fading in
	public float stayTime;			//Time at which we stay at startColor
	public float fadeOutTime;		//Time for fading out
	public float afterFadeTime;		//Time after fading out before we get a new string

	private bool swCounting = false;	//Check or not we are counting
	private float totalTime;			//Total time of one counting. Just to avoid extra calculation

	private float timeStarted;			//Time at which we start our counting
	private int quantity;				//Quantity of counter

	private int prevState;				//Used for checking what we need to do

	//Starts the countdown
	public void Begin ()
	{
		// Real time is used, so the countdown keeps running even when Time.timeScale is zero.
		timeStarted = Time.realtimeSinceStartup;
		// One word's full cycle, e.g. 0.2 in + 0.5 stay + 0.2 out + 0.1 after = 1.0 s per word.
		totalTime = stayTime + fadeInTime + fadeOutTime + afterFadeTime;

		quantity = strCounters.Length;

		textCounter.renderer.material.color = fadeColor;

		swCounting = true;
		prevState = 0;
		// Requires at least one string; an empty array throws here.
		textCounter.text = strCounters[0];
	}

	void Update ()
	{
		if(swCounting)	//If we are counting
		{
			float secondsPerSet = Time.realtimeSinceStartup - timeStarted;	//How many seconds we are counting already?

			//If time reaches our total time that we need to spend counting.
			if(secondsPerSet >= quantity * totalTime)
			{
				swCounting = false;		//Stop counting
				gameObject.SetActive(false);	//Deactivate our counter
				return;	//End of update
			}
			
			// With a 1.0 s cycle, 2.4 s elapsed gives index 2, the third word.
			int cState = Mathf.FloorToInt(secondsPerSet / totalTime);	//Get current string/action index
			
			// On the frame the word changes only the text is set; the colour is updated from the
			// next frame.
			if(prevState != cState)	//If string index is not match, we need to update all variables
			{
				textCounter.text = strCounters[cState];
				prevState = cState;
			}
			else
			{
				float relativeTime = secondsPerSet - (cState * totalTime);	//Get relative time (time in current set)
				
				if(relativeTime < fadeInTime)	//Check what time is now and do certain things
				{
					textCounter.renderer.material.color = Color.Lerp (fadeColor, startColor, relativeTime / fadeInTime);
				}
				else if(relativeTime < fadeInTime + stayTime)
				{
					textCounter.renderer.material.color = startColor;
				}
				else if(relativeTime < fadeInTime + stayTime + fadeOutTime)
				{
					// Progress runs 0 to 1 across the fade-out window only.
					textCounter.renderer.material.color = Color.Lerp (startColor, fadeColor, (relativeTime - fadeInTime - stayTime) / fadeOutTime);
				}
				else
				{
					textCounter.renderer.material.color = fadeColor;
				}
			}
		}
	}
}
