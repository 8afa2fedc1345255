/*
 * Healing zone that plays a sound when the Player enters. While the Player stays inside, it
 * restores hp at OptionsContainer.regenRate per second and adds the amount to the achievement
 * total.
 */
using UnityEngine;

public class LifeZone : MonoBehaviour 
{
	Transform _self;
	GameState	_gameState;

	AudioSource _sound;

	[SerializeField]
	AudioClip	healSoundClip;

	void Start()
	{
		_self = transform;	
		_sound = GameObject.Find("sounds").GetComponent<AudioSource>();
		_gameState = (GameState) FindObjectOfType(typeof(GameState));
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.name == "Player") {
			_sound.PlayOneShot(healSoundClip, _sound.volume);
		}
	}

	void OnTriggerStay(Collider other)
	{
		if(other.name == "Player") {
			// Regen is capped at the missing hp. With startHp 100, hp 99.5, rate 10 and deltaTime
			// 0.1, it heals 0.5, not 1.
			float regenAmount = Mathf.Min(_gameState.startHp - _gameState.hp, Time.deltaTime * OptionsContainer.regenRate);
			_gameState.hp += regenAmount;
			AchievementStats.HpHealed += regenAmount;
		}
	}
}
