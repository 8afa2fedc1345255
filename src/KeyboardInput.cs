/*
 * Keyboard input with three lanes. Left and Right step the lane between -1 and 1, Down starts a
 * 3-second boost, and Up latches a jump. UpdateInput must run each frame before the other methods
 * are read.
 */
using UnityEngine;

public class KeyboardInput : IInput
{
    private const float speedTime = 3;
    
	private float deltaX;
	private bool isJumping;
	private bool isAccelerating;
	int line;

	bool jump;
	float speedUpTimer;
	
	// Update is called once per frame
	public void UpdateInput ()
	{
		if (speedUpTimer > 0)
		{
			speedUpTimer -= Time.deltaTime;
			if (speedUpTimer < 0)
			{
				speedUpTimer = 0;
			}
		}

		if (Input.GetButtonDown("Right"))
		{
			line++;
		}
		if (Input.GetButtonDown("Left"))
		{
			line--;
		}

		// Extra presses at an edge are discarded, so the lane never leaves -1..1.
		line = Mathf.Clamp(line, -1, 1);

		if (Input.GetButtonDown("Down"))
		{
			speedUpTimer = speedTime;
		}
		if (Input.GetButtonDown("Up"))
		{
			jump = true;
		}
	}
	
	public float NewXPos(float oldXpos)
	{
		// Ignores oldXpos and snaps straight to x -5, 0 or 5.
		return line * 5;
	}

    public bool SpeedUp()
    {
        return speedUpTimer > 0;
    }

	public bool Jump ()
	{
		if (jump)
		{
			// Clearing the flag on read means each Up press yields exactly one jump.
			jump = false;
			return true;
		}
		return false;
	}
}
