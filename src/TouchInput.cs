/*
 * Touch input that reads the first touch as swipes. A sideways swipe steps the lane between -1 and
 * 1, a downward swipe toggles boost, and an upward swipe latches a jump. A swipe counts as soon as
 * it moves past 0.4 inch sideways or 0.5 inch vertically. If nothing counted by release, the
 * larger axis of the total movement decides. Only one gesture is taken per touch.
 */
using UnityEngine;

public class TouchInput : IInput
{
    private const float speedTime = 3;
    
	private Vector2 startPos;
	private Vector2 endPos;
	private bool swGestureCaptured;

	private float xPos;
	private float dpi;
	
	private int line;
	
	private bool jump;
	float speedUpTimer;
	
    private bool speed_up;

	// Update is called once per frame
	public void UpdateInput ()
	{
		// Screen.dpi is read lazily and retried for as long as it reports 0.
		if (dpi == 0)
		{
			dpi = Screen.dpi;
		}

		if (speedUpTimer > 0)
		{
			speedUpTimer -= Time.deltaTime;
			if (speedUpTimer < 0)
			{
				speedUpTimer = 0;
			}
		}

		if (Input.touchCount > 0)
		{
			if (Input.touches[0].phase == TouchPhase.Began)
			{
				startPos = Input.touches[0].position;
				swGestureCaptured = false;
			}
			else if (Input.touches[0].phase == TouchPhase.Moved && !swGestureCaptured)
			{
				Vector2 delta =  Input.touches[0].position - startPos;
				// The sideways test comes first, so a diagonal past both thresholds changes lane.
				// At 160 dpi the threshold is 64 pixels.
				if (Mathf.Abs(delta.x/dpi) > 0.4f)
				{
					line += (delta.x > 0? 1 : -1);
					line = Mathf.Clamp(line, -1, 1);
					swGestureCaptured = true;
				}
				else if  (Mathf.Abs(delta.y/dpi) > 0.5f)
				{
					if (delta.y < 0)
					{
                        // SpeedUp returns this toggled flag, so each downward swipe switches boost
                        // on or off.
                        speed_up = !speed_up;
						speedUpTimer = speedTime;
					}
					else
					{
						jump = true;
					}
					swGestureCaptured = true;
				}
			}
			else if (Input.touches[0].phase == TouchPhase.Ended && !swGestureCaptured && Input.touches[0].position != startPos)
			{
				Vector2 delta = Input.touches[0].position - startPos;
				// When both axes are equal, the horizontal branch handles it as a lane change.
				if (Mathf.Abs(delta .y) > Mathf.Abs(delta .x))
				{
                    if (delta.y < 0)
                    {
                        speed_up = !speed_up;
                        speedUpTimer = speedTime;
                    }
                    else
                    {
                        jump = true;
                    }
					swGestureCaptured = true;
				}
				else
				{
                    
					line += (delta .x > 0? 1 : -1);
					line = Mathf.Clamp(line, -1, 1);
					swGestureCaptured = true;
				}
			}
		}
	}

	public float NewXPos(float oldXpos)
	{
		// Ignores oldXpos and snaps straight to x -5, 0 or 5.
		return line * 5;
	}

    public bool SpeedUp()
    {
        return speed_up;
    }
	
	public bool Jump ()
	{
		if (jump)
		{
			// Clearing the flag on read means each upward swipe yields exactly one jump.
			jump = false;
			return true;
		}
		return false;
	}
}
