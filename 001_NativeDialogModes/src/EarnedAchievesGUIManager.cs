using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On the game-over screen, shows the titles of the achievements earned in this race one after
/// another, each for showTime seconds. Real time is used, so a slowed timeScale does not stretch
/// the show. txtTitle should sit on its own object, as it is switched on and off.
/// </summary>
public class EarnedAchievesGUIManager : MonoBehaviour {
	[SerializeField] private TextMesh txtTitle;
	[SerializeField] private float showTime = 2f;

	private List<string> titles = new List<string>();
	private int current;
	private float prevRealTime;

	void Awake(){
		txtTitle.gameObject.SetActive(false);
	}

	public void StartSlideShow(){
		AchievementManager a = (AchievementManager)FindObjectOfType(typeof(AchievementManager));
		titles = a != null ? new List<string>(a.collectedAchievements) : new List<string>();
		current = -1;
		prevRealTime = Time.realtimeSinceStartup - showTime;
	}

	void Update(){
		if (current < titles.Count && Time.realtimeSinceStartup - prevRealTime >= showTime){
			current++;
			prevRealTime = Time.realtimeSinceStartup;
			if (current < titles.Count){
				txtTitle.text = titles[current];
			}
			txtTitle.gameObject.SetActive(current < titles.Count);
		}
	}
}
