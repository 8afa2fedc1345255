/*
 * Runs the slow-motion bonus by easing Time.timeScale down to OptionsContainer.slowmoPower,
 * holding it there and then easing it back to 1. The music pitch follows the time scale.
 */
using UnityEngine;

public class BonusSlowmo : MonoBehaviour 
{
	bool _slowInProgress = false;
	float _startedTime;
	float _endTime;

	[SerializeField]
	AnimationCurve fadeCurve;

	[SerializeField]
	float fadeTime;

	AudioSource _music;

	void Start()
	{
		_music = GameObject.FindWithTag ("Music").audio;
	}

	public void StartSlow()
	{
		if (!_slowInProgress)
		{
			_slowInProgress = true;
			_startedTime = Time.timeSinceLevelLoad;
		}
		_endTime = Time.timeSinceLevelLoad + OptionsContainer.slowmoTime;
	}

	void FixedUpdate() 
	{
		// Does nothing while the game is paused at time scale 0.
		if (_slowInProgress && Time.timeScale != 0) 
		{
			if (Time.timeSinceLevelLoad - _startedTime < fadeTime) 
			{			
				// Blends from 1 toward the slow power. With power 0.3 and a curve value of 0.5,
				// the scale is 1 - 0.7 * 0.5 = 0.65.
				Time.timeScale = 1 - (1 - OptionsContainer.slowmoPower) * fadeCurve.Evaluate (Time.timeSinceLevelLoad - _startedTime);
				// Ties the physics step to the time scale, so there are 100 physics steps per real
				// second.
				Time.fixedDeltaTime = Time.timeScale / 100;
				if (_music != null)
					_music.pitch = Time.timeScale;
			} 
			else 
			if ((_endTime - Time.timeSinceLevelLoad) < fadeTime && _endTime > Time.timeSinceLevelLoad) {
				Time.timeScale = 1 - (1 - OptionsContainer.slowmoPower) * fadeCurve.Evaluate (_endTime - Time.timeSinceLevelLoad);
				Time.fixedDeltaTime = Time.timeScale / 100;
				if (_music != null)
					_music.pitch = Time.timeScale;
			} 
			else 
			if (Time.timeSinceLevelLoad > _endTime) {
				Time.timeScale = 1;
				Time.fixedDeltaTime = 0.01f;
				if (_music != null)
					_music.pitch = Time.timeScale;
				_slowInProgress = false;
			} 
			else 
			{
				if (Time.timeScale != OptionsContainer.slowmoPower)
				{
				   Time.timeScale = OptionsContainer.slowmoPower;
				   Time.fixedDeltaTime = OptionsContainer.slowmoPower / 100;
				   if (_music != null)
					  _music.pitch = Time.timeScale;
				}
			}
		}
	}

	void OnDestroy()
	{
		if (_music != null)
			_music.pitch = 1;
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.01f;
	}
}
