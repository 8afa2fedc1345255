/*
 * Measures frame rate over windows of about dt seconds and keeps the lowest, highest and running
 * average rates. When the object is destroyed, it reports them as frame times to Statistics.
 */
using UnityEngine;

public class guiFPS : MonoBehaviour
{
	float fps, time = 0.0F;
	[SerializeField] float dt = 0.5F;
	int frames = 0;
	float minFps = 1000f, maxFps = 0f;
	float avgFps = 0f; long avgCount = 0;
	void Update()
	{
		if (Time.deltaTime > 0)
		{
			time += Time.deltaTime;
			frames++;
			if (time > dt)
			{
                fps = frames / time;

                if(fps < minFps)
                    minFps = fps;

                if(fps > maxFps)
                    maxFps = fps;

                // Running mean of window rates: an average of 50 over 2 windows plus a new 20
                // gives (100+20)/3 = 40.
                avgFps = (avgFps * avgCount + fps) / (avgCount+1);
                avgCount += 1;

                time = 0.0F;
                frames = 0;
			}
		}
    }

    void OnDestroy()
    {
        // The lowest rate means the longest frame, so 20 fps is sent as 50 ms under "Max frame
        // time".
        Statistics.SendTiming ("Frame timings", (long)(1000f / minFps), "Max frame time", GetLabelFromFPS(minFps));
        Statistics.SendTiming ("Frame timings", (long)(1000f / maxFps), "Min frame time", GetLabelFromFPS(maxFps));
        Statistics.SendTiming ("Frame timings", (long)(1000f / avgFps), "Avg frame time", GetLabelFromFPS(avgFps));
    }

    string GetLabelFromFPS(float fps)
    {
        return (fps > 55) ? "55 or more fps" : (fps > 30 ? "30 - 55 fps" : (fps > 15 ? "15 - 30 fps" : "15 or less fps"));
    }
}
