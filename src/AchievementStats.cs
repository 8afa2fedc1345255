using UnityEngine;

/// <summary>
/// Stats of the current race, set by the game's scripts. The additive ones are added into the
/// player's totals ("Total" + name in PlayerPrefs) when the race ends.
/// </summary>
public static class AchievementStats {
	public static int Mult;
	public static int Score;
	public static float Speed;
	public static float TotalGameTime;
	public static float DistanceOnRoof;
	public static float DistanceNoCollisions;
	public static float SpeedDuration;
	public static int ObstaclesDestroyed;
	public static int MissilesEvaded;
	public static float HpHealed;
	public static int Stage;
	/// <summary>
	/// Longest flight of the race in seconds, reported by AirTimer on landing.
	/// </summary>
	public static float AirTime;

	private static string[] totalStats = {"Score", "TotalGameTime", "DistanceOnRoof", "ObstaclesDestroyed", "MissilesEvaded", "HpHealed"};

	public static void Init(){
		Mult = 1;
		Score = 0;
		Speed = 0;
		TotalGameTime = 0;
		DistanceOnRoof = 0;
		DistanceNoCollisions = 0;
		SpeedDuration = 0;
		ObstaclesDestroyed = 0;
		MissilesEvaded = 0;
		HpHealed = 0;
		Stage = 1;
		AirTime = 0;
	}

	public static float Get(string stat){
		switch (stat){
			case "Mult": return Mult;
			case "Score": return Score;
			case "Speed": return Speed;
			case "TotalGameTime": return TotalGameTime;
			case "DistanceOnRoof": return DistanceOnRoof;
			case "DistanceNoCollisions": return DistanceNoCollisions;
			case "SpeedDuration": return SpeedDuration;
			case "ObstaclesDestroyed": return ObstaclesDestroyed;
			case "MissilesEvaded": return MissilesEvaded;
			case "HpHealed": return HpHealed;
			case "Stage": return Stage;
			case "AirTime": return AirTime;
		}
		return 0;
	}

	/// <summary>
	/// The saved total plus this race, so totals count while racing; the race is saved only at its
	/// end.
	/// </summary>
	public static float GetTotal(string stat){
		return PlayerPrefs.GetFloat("Total" + stat, 0) + Get(stat);
	}

	public static void SavePersistentStats(){
		foreach (string stat in totalStats){
			PlayerPrefs.SetFloat("Total" + stat, GetTotal(stat));
		}
		PlayerPrefs.Save();
	}
}
