/*
 * Controls the game from a body tracker's centroid in SegmentationTracker. When a user appears, it
 * spends 3 seconds calibrating a resting height while fading in a calibration text. After that, x
 * follows the horizontal centroid. Moving the centroid below the calibrated height gives a boost
 * and moving it above gives a jump. When currentUser becomes 0, the user is dropped, so the next
 * one recalibrates.
 */
using UnityEngine;

public class SegmentationInput : IInput
{
	bool haveUser;

	bool isCalibrating;
	float timer;
	int calibrationCounter;

	float timeCalib = 3;
	float yPosCalibrated;

    public TextMesh txtCalibration;
	
	// Update is called once per frame
    public void UpdateInput()
    {
	    if (SegmentationTracker.currentUser != 0)
	    {
			if (!haveUser)
			{
				haveUser = true;
				isCalibrating = true;
				calibrationCounter = 0;
				timer = 0;
				// Normalises the height to (cY - H/2)/H, which is -0.5 to 0.5 inside the frame; cY
				// 300 with H 480 gives 0.125.
				yPosCalibrated = (SegmentationTracker.cY - SegmentationTracker.Height/2)/SegmentationTracker.Height;
			    txtCalibration.gameObject.SetActive(true);
			}

			if (isCalibrating)
			{
				calibrationCounter++;
				timer += Time.deltaTime;
				// Alpha rises from 0 to 1 over the calibration time.
				txtCalibration.color = new Color(0.8f, 0, 0, timer/timeCalib);
				txtCalibration.text = "Calibrating height" + (yPosCalibrated + 0.5f).ToString("0.000");
				// Each frame moves 20% toward the current reading, smoothing the calibrated
				// height.
				yPosCalibrated = Mathf.Lerp(yPosCalibrated, (SegmentationTracker.cY - SegmentationTracker.Height/2)/SegmentationTracker.Height, 0.2f);
				if (timer > timeCalib)
				{
					isCalibrating = false;
                    txtCalibration.gameObject.SetActive(false);
				}
			}
	    }
	    else
	    {
			haveUser = false;
		}
    }
	
	public float NewXPos (float oldXpos)
	{
		// Maps the centroid to x between -15 and 15, moving at most 30 units per second; cX 480 of
		// width 640 gives a target of 7.5.
		return Mathf.MoveTowards(oldXpos, 30 * (SegmentationTracker.cX - SegmentationTracker.Width/2)/SegmentationTracker.Width, Time.deltaTime * 30);
	}

    public bool SpeedUp()
    {
		// Boost holds while the body is more than 0.07 below the calibrated height. It is not
		// latched, and it also applies during calibration.
		return ((SegmentationTracker.cY - SegmentationTracker.Height/2)/SegmentationTracker.Height - yPosCalibrated) < -0.07f;
    }

	public bool Jump()
	{
		// Jump is true on every frame the body is more than 0.03 above the calibrated height, not
		// once per movement.
		return ((SegmentationTracker.cY - SegmentationTracker.Height/2)/SegmentationTracker.Height - yPosCalibrated) > 0.03f;
	}
}
