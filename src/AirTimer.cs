using UnityEngine;

/// <summary>
/// CharacterControl sets startCounting while the car is in the air and stopCounting while it
/// touches the ground, once per physics step. A flight is timed until landing, and the longest one
/// of the race goes to AchievementStats.AirTime.
/// </summary>
public class AirTimer : MonoBehaviour {
	public bool startCounting;
	public bool stopCounting;

	private float flightTime;

	void FixedUpdate(){
		if (stopCounting){
			if (flightTime > AchievementStats.AirTime){
				AchievementStats.AirTime = flightTime;
			}
			flightTime = 0;
		}else if (startCounting){
			flightTime += Time.deltaTime;
		}
		startCounting = false;
		stopCounting = false;
	}
}
