/*
 * Persistent lookup of the ten upgradeable bonuses: a static name table, inspector-filled prefabs
 * and descriptions, and a pair of methods that read or write each bonus's purchased tier in
 * OptionsContainer by numeric index. The same index from 0 to 9 ties bonusName, the arrays and
 * both switch statements together, so entries must stay in that shared order.
 */
using UnityEngine;

public class BonusesContainer : MonoBehaviour {


	/// <summary>
	/// ConfirmBuyWindow reads these names to label purchase statistics events, so each position
	/// here must match the switch cases below.
	/// </summary>
	public static string[] bonusName = new string[]{ "Shield",
												"HealGate",
												"MagnetRadius",
												"MagnetForce",
												"Shoot time",
												"Firerate",
												"Multiplier",
												"Invincibility",
												"Slow motion duration",
												"Slow motion strength"
	};
	
	
	
	
	
	public GameObject[] bonus;
	
	public string[] bonusShortDescr;
	public string[] bonusDescription;
	
	public int[] upgrTiersCosts;
	
	
	void Awake(){
		DontDestroyOnLoad(gameObject);
	}
	
	
	
	
	
	
	
	/// <summary>
	/// Indexes outside 0 to 9 fall through and report tier 0.
	/// </summary>
	public int GetUpgradeValue(int index){
		switch (index){
			case 0:
				return OptionsContainer.upgrTierShield;
			case 1:
				return OptionsContainer.upgrTierRegen;
			case 2:
				return OptionsContainer.upgrTierMagnetRadius;
			case 3:
				return OptionsContainer.upgrTierMagnetForce;
			case 4:
				return OptionsContainer.upgrTierShootingTime;
			case 5:
				return OptionsContainer.upgrTierShootingInterval;
			case 6:
				return OptionsContainer.upgrTierMult;
			case 7:
				return OptionsContainer.upgrTierInvincibility;
			case 8:
				return OptionsContainer.upgrTierSlowmoTime;
			case 9:
				return OptionsContainer.upgrTierSlowmoPower;
		}
		return 0;
	}
	
	/// <summary>
	/// Indexes outside 0 to 9 are ignored, and nothing is saved here; ConfirmBuyWindow calls
	/// SaveOptions after raising a tier.
	/// </summary>
	public void SetUpgradeValue(int index, int newValue){
		switch (index){
			case 0:
				OptionsContainer.upgrTierShield = newValue;
			break;
			case 1:
				OptionsContainer.upgrTierRegen = newValue;
			break;
			case 2:
				OptionsContainer.upgrTierMagnetRadius = newValue;
			break;
			case 3:
				OptionsContainer.upgrTierMagnetForce = newValue;
			break;
			case 4:
				OptionsContainer.upgrTierShootingTime = newValue;
			break;
			case 5:
				OptionsContainer.upgrTierShootingInterval = newValue;
			break;
			case 6:
				OptionsContainer.upgrTierMult = newValue;
			break;
			case 7:
				OptionsContainer.upgrTierInvincibility = newValue;
			break;
			case 8:
				OptionsContainer.upgrTierSlowmoTime = newValue;
			break;
			case 9:
				OptionsContainer.upgrTierSlowmoPower = newValue;
			break;
		}
	}
	
}
