/*
 * Shows a smoothed frame rate in the TextMesh. Each frame's wall-clock duration gives an instant
 * rate, and fps moves 10% of the way toward it; zero-length frames are skipped.
 */
using UnityEngine;
using System;

public class FPScounter : MonoBehaviour {
	DateTime prev;
	public float fps;
	TextMesh txt;

	void Start () {
		prev = DateTime.Now;
		txt = GetComponent<TextMesh>();
	}

	void Update () {
		TimeSpan frameTime = DateTime.Now - prev;
		prev = DateTime.Now;
		if(frameTime.TotalMilliseconds > 0) {
			fps = Mathf.Lerp(fps, (float)(1000 / frameTime.TotalMilliseconds), 0.1f);
		}
		txt.text = fps.ToString("0");
	}
}
