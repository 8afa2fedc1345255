/*
 * Each frame of the main game, compares every achievement not yet earned with its stat, taken from
 * this race or, when total is set, from saved totals plus this race. A reached threshold sets the
 * PlayerPrefs flag that IsEarned reads and appends the title to collectedAchievements; the flag
 * stops the same achievement being added again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Checks the achievements while racing. Each is earned once and kept in PlayerPrefs; the ones
/// earned in this race are listed in collectedAchievements for the game-over screen.
/// </summary>
public class AchievementManager : MonoBehaviour {

	/// <summary>
	/// The title doubles as the PlayerPrefs key, so titles must stay unique and unchanged for
	/// earned flags to be found.
	/// </summary>
	public class Achievement {
		public string title;
		public string stat;
		public float threshold;
		public bool total;

		public Achievement(string _title, string _stat, float _threshold, bool _total){
			title = _title;
			stat = _stat;
			threshold = _threshold;
			total = _total;
		}

		public bool IsEarned(){
			return PlayerPrefs.GetInt("Achievement " + title, 0) == 1;
		}
	}

	/// <summary>
	/// Race and total entries can share a stat: TotalGameTime gives 30 seconds in one race and an
	/// hour overall, where 3500 saved plus 100 now reaches 3600.
	/// </summary>
	public static Achievement[] achievements = {
		new Achievement("Race for 30 seconds", "TotalGameTime", 30, false),
		new Achievement("Score 10,000 in a race", "Score", 10000, false),
		new Achievement("Reach multiplier X10", "Mult", 10, false),
		new Achievement("Reach speed 60", "Speed", 60, false),
		new Achievement("Boost for 10 seconds", "SpeedDuration", 10, false),
		new Achievement("Fly for 3 seconds", "AirTime", 3, false),
		new Achievement("Drive 300 on the roofs", "DistanceOnRoof", 300, false),
		new Achievement("Drive 5,000 without a crash", "DistanceNoCollisions", 5000, false),
		new Achievement("Reach stage 3", "Stage", 3, false),
		new Achievement("Destroy 100 obstacles", "ObstaclesDestroyed", 100, true),
		new Achievement("Evade 20 missiles", "MissilesEvaded", 20, true),
		new Achievement("Heal 10 hp", "HpHealed", 10, true),
		new Achievement("Race for an hour", "TotalGameTime", 3600, true),
		new Achievement("Score 100,000 in total", "Score", 100000, true),
	};

	public List<string> collectedAchievements = new List<string>();

	private CharacterControl player;

	void Start(){
		player = (CharacterControl)FindObjectOfType(typeof(CharacterControl));
	}

	void Update(){
		if (player.controlState != CharacterControl.ControlState.MainGame){
			return;
		}
		foreach (Achievement a in achievements){
			if (!a.IsEarned() && (a.total ? AchievementStats.GetTotal(a.stat) : AchievementStats.Get(a.stat)) >= a.threshold){
				PlayerPrefs.SetInt("Achievement " + a.title, 1);
				collectedAchievements.Add(a.title);
			}
		}
	}

	/// <summary>
	/// EarnedAchievesGUIManager holds this same list, so clearing it also empties the titles that
	/// manager shows.
	/// </summary>
	public void ResetCollectedAchievements(){
		collectedAchievements.Clear();
	}
}
