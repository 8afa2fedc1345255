using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On the game-over screen, shows the titles of the achievements earned in this race one after
/// another, each for showTime seconds, then hides the text. Real time is used, so a slowed
/// timeScale does not stretch the show. txtTitle sits on its own object, as it is switched on and
/// off.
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
		if (a != null){
			titles = a.collectedAchievements;
		}
		current = -1;
		ShowNext();
	}

	void Update(){
		if (current < titles.Count && Time.realtimeSinceStartup - prevRealTime >= showTime){
			ShowNext();
		}
	}

	void ShowNext(){
		current++;
		prevRealTime = Time.realtimeSinceStartup;
		if (current < titles.Count){
			txtTitle.text = titles[current];
		}
		txtTitle.gameObject.SetActive(current < titles.Count);
	}
}
