/*
 * Turns the shared face position into player input: each newly seen face starts a timed height
 * calibration with fading on-screen text, and the horizontal position follows the face's x.
 */
using UnityEngine;

public class FaceInput : IInput {
	bool haveUser=false;
	bool isCalibrating=false;
	float yPosCalibrated;
	int calibrationCounter=0;
	float timer=0;
	public TextMesh txtCalibration;
	float timeCalib=3f;
	public void UpdateInput ()
	{
		if(FaceTracker.haveFace){
			if(!haveUser){
				haveUser=true;
				isCalibrating=true;
				calibrationCounter=0;
				timer=0;
				yPosCalibrated=(float)FaceTracker.pos.y;
				txtCalibration.gameObject.SetActive(true);
			}
			if(isCalibrating){
				calibrationCounter++;
				timer+=Time.deltaTime;
				// Alpha drops by 1/300 per frame, so at 60 fps it is still 0.4 when the
				// three-second timer hides the text.
				txtCalibration.color=new Color(0.8f,0f,0f,(300-calibrationCounter)/300f);
				txtCalibration.text="Calibrating height"+yPosCalibrated.ToString("0.000");
				yPosCalibrated=Mathf.Lerp(yPosCalibrated,(float)FaceTracker.pos.y,0.1f);
				if(timer>timeCalib){
					isCalibrating=false;
					txtCalibration.gameObject.SetActive(false);
				}
			}
		}else{
			// Clearing this makes the next detected face recalibrate.
			haveUser=false;
		}
	}
	public float NewXPos (float oldXpos)
	{
		return Mathf.MoveTowards(oldXpos, 30*(float)FaceTracker.pos.x, Time.deltaTime*30);
	}

	public bool SpeedUp ()
	{
		return false;
	}
	
	public bool Jump ()
	{
		return false;
	}
}
