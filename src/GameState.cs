/*
 * Tracks score, multiplier and health, and draws them each frame as text and arc bars. Collecting
 * coins adds points times the multiplier and fills multUpgrade; each time it passes 1, the
 * multiplier rises by one. FixedUpdate drains multUpgrade at a rate that grows 1.2× per multiplier
 * level, and drops a level whenever it goes below 0. Once the front entry of the flying-text list
 * finishes animating, UpdateGUI returns it to its pool. AchievementStats receives the score and
 * each multiplier change.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameState : MonoBehaviour {

	public int points;
	public int multiplier;
	public float multUpgrade;

	private float dMultUp = 0.1f;
	private float dMultDown = 0.01f;

	public float hp;
	public float startHp;

	[SerializeField]
	private TextMesh txtMultiplier;
	[SerializeField]
	private TextMesh txtScore;
	
	[SerializeField]
	private CircularArc lifeBarArc;
	[SerializeField]
	private CircularArc multBarArc;
	
	[SerializeField]
	private GameObject newHighScore;

	[SerializeField]
	private ObjectsPool flyingTextPool;
	private LinkedList<GameObject> flyingTextList;
	private FlyingText firstFloatingText;

	private bool hadNewHighscore;
	
	// Use this for initialization
	void Start () 
	{
        OptionsContainer.ApplyVolumeSettingsInScene();
        ResetState();

		// These come after ResetState and replace the field defaults with the stored options.
		dMultDown = OptionsContainer.multDegrade;
		hp = OptionsContainer.totalStructure;
		startHp = OptionsContainer.totalStructure;

		flyingTextList = new LinkedList<GameObject>();
	}

	void Update()
	{
		UpdateGUI();
	}
	
	private void UpdateGUI()
	{
		txtMultiplier.text = "X" + multiplier.ToString("0"); 

		// The multiplier bar sweeps from 0 to -135 degrees as multUpgrade fills. The clamp keeps
		// it from ever reaching exactly zero.
		multBarArc.angle = Mathf.Clamp(-135*multUpgrade, -135, -0.01f);
		multBarArc.UpdateCurve();

		// Health of 50 out of 100 gives 67.5 degrees.
		lifeBarArc.angle = Mathf.Clamp(135 * hp/startHp, 0.01f, 135);
		lifeBarArc.UpdateCurve();

		txtScore.text = ScoreToString(points);


		// Only the front text is checked, so later texts wait in the list until it ends.
		if (firstFloatingText != null && firstFloatingText.swAnimEnd)
		{
			flyingTextPool.Return(flyingTextList.First.Value);
			flyingTextList.RemoveFirst();
			if (flyingTextList.First != null)
			{
				firstFloatingText = flyingTextList.First.Value.GetComponent<FlyingText>();
			}
			else
			{
				firstFloatingText = null;
			}
		}
	}

	string ScoreToString(int score)
	{
		// For example, 12,345 shows as "12.3k", 10,000,000 as "10.0M" and 9,999 as "9999".
		if (score > 9999999)
		{
			return (score/1000000.0f).ToString("0.0") + "M";
		}
		if (score > 9999)
		{
			return (score/1000.0f).ToString("0.0") + "k";
		}
		return score.ToString("0");
	}

	void FixedUpdate()
	{
		if (multiplier > 999)
		{
			multiplier = 999;
		}

		// At multiplier 3 with dMultDown 0.01, this drains 1.44 × 0.01 = 0.0144 per second.
		multUpgrade -= Mathf.Pow(1.2f, multiplier-1)*dMultDown*Time.deltaTime;
		// Each level lost refills one whole unit. At multiplier 1 the bar stops at 0 instead.
		while (multUpgrade < 0)
		{
			if (multiplier > 1)
			{
				multiplier--;
				multUpgrade++;

				AchievementStats.Mult = multiplier;
			} 
			else
			{
				multUpgrade = 0;
			}
		}
	}

	public void AddPoints(int delta)
	{
		points += delta;
		AchievementStats.Score += delta;

		// The banner is shown at most once, because hadNewHighscore is never cleared.
		if (!hadNewHighscore && points > OptionsContainer.highscore)
		{
			hadNewHighscore = true;
			newHighScore.SetActive(true);
		}
	}

	public void CollectCoin(int num)
	{
		// Points use the multiplier from before this batch of coins raises it.
		AddPoints(num * multiplier);
		for (int i = 0; i < num; ++i)
		{
			// Each coin adds 0.1 divided by the multiplier, so about ten coins are needed at x1
			// and about twenty at x2 to gain a level.
			multUpgrade += 1 * dMultUp/(multiplier);
			while (multUpgrade > 1)
			{
				multUpgrade--;
				multiplier++;

				AchievementStats.Mult = multiplier;
			}
		}
	}

	public void ResetState()
	{
		points = 0;
		multiplier = 1;
		multUpgrade = 0;
	}
}
