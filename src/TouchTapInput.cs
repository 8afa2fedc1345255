using UnityEngine;

/// <summary>
/// Input from the tap buttons of TapButtonsConfig: a touch that begins on Left or Right moves one
/// lane, on Jump jumps once, on Boost speeds up for speedTime seconds.
/// </summary>
public class TouchTapInput : IInput
{
	private const float speedTime = 3;

	private TapButtonsConfig config;
	private int line;
	private bool jump;
	private float speedUpTimer;

	public void UpdateInput ()
	{
		if (config == null)
		{
			config = (TapButtonsConfig)Object.FindObjectOfType(typeof(TapButtonsConfig));
		}

		if (speedUpTimer > 0)
		{
			speedUpTimer -= Time.deltaTime;
			if (speedUpTimer < 0)
			{
				speedUpTimer = 0;
			}
		}

		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began)
			{
				Ray ray = config.guiCam.ScreenPointToRay(touch.position);
				if (config.buttonLeft.renderer.bounds.IntersectRay(ray))
				{
					line--;
				}
				else if (config.buttonRight.renderer.bounds.IntersectRay(ray))
				{
					line++;
				}
				else if (config.buttonJump.renderer.bounds.IntersectRay(ray))
				{
					jump = true;
				}
				else if (config.buttonBoost.renderer.bounds.IntersectRay(ray))
				{
					speedUpTimer = speedTime;
				}
			}
		}

		line = Mathf.Clamp(line, -1, 1);
	}

	public float NewXPos(float oldXpos)
	{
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
			jump = false;
			return true;
		}
		return false;
	}
}
