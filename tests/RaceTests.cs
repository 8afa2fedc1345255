using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The race (job 7) and the achievements earned in it (job 8), through Play's scenes from the menu.
public class RaceTests
{
	static string Run(params string[] lines)
	{
		StringWriter w = new StringWriter();
		foreach (string l in lines)
			Program.Execute(l, w);
		return w.ToString();
	}

	static CharacterControl cc;
	static GameState gs;

	// Init with the given control, the menu, Start, the first level: the race scene, counting down.
	static void Race(OptionsContainer.Controls control = OptionsContainer.Controls.KeyboardControl, params string[] first)
	{
		Harness.Start("Init");
		PlayerPrefs.SetInt("Tutorial", 0);
		PlayerPrefs.SetInt("ControlOption", (int)control);
		Run(first);
		Run("wait 3.1", "click Start", "wait 0.5", "click levelPreview0");
		Assert.Equal("Game", StandIn.SceneName);
		cc = Object.FindObjectOfType<CharacterControl>();
		gs = cc.GetComponent<GameState>();
	}

	// After the countdown.
	static void Racing(OptionsContainer.Controls control = OptionsContainer.Controls.KeyboardControl, params string[] first)
	{
		Race(control, first);
		Run("wait 3.1");
		Assert.Equal(CharacterControl.ControlState.MainGame, cc.controlState);
	}

	// An object from the level's pool, placed ahead on the track (the first piece, z < 100, has nothing on it).
	static GameObject Put(string pool, float x, float z, float y = 0f)
	{
		return GameObject.Find(pool).GetComponent<ObjectsPool>().Get(new Vector3(x, y, z), Quaternion.identity);
	}

	static float Ahead(float d) { return cc.transform.position.z + d; }

	static void Until(System.Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 60 && !done(); i++)
			StandIn.Step();
		Assert.True(done());
	}

	[Fact]
	public void CountdownThenKeyboardLanesJumpAndBoost()
	{
		Race();
		Assert.Contains("3", Program.Screen());
		Assert.Equal(CharacterControl.ControlState.WarmUp, cc.controlState);
		Assert.Contains("1", Run("wait 2.5", "screen"));
		Assert.Contains("GO!", Run("wait 0.6", "screen"));
		Assert.Equal(CharacterControl.ControlState.MainGame, cc.controlState);
		Run("key Down", "wait 1");
		Assert.True(AchievementStats.SpeedDuration > 0.9f);
		Assert.DoesNotContain("GO!", Program.Screen());
		Run("key Left", "wait 1");
		Assert.Equal(-5f, cc.transform.position.x, 0);
		Run("key Right", "key Right", "wait 1");
		Assert.Equal(5f, cc.transform.position.x, 0);
		Run("key Up", "wait 0.3");
		Assert.True(cc.transform.position.y > 2f);
	}

	[Fact]
	public void TouchSwipes()
	{
		Racing(OptionsContainer.Controls.TouchControl);
		Run("swipe down", "wait 1");
		Assert.True(AchievementStats.SpeedDuration > 0.9f);
		Run("swipe left", "wait 1");
		Assert.Equal(-5f, cc.transform.position.x, 0);
		Run("swipe up", "wait 0.3");
		Assert.True(cc.transform.position.y > 2f);
	}

	[Fact]
	public void TapButtons()
	{
		Racing(OptionsContainer.Controls.TouchControlTap);
		Run("tap Boost", "wait 1");
		Assert.True(AchievementStats.SpeedDuration > 0.9f);
		Run("tap Right", "wait 1");
		Assert.Equal(5f, cc.transform.position.x, 0);
		Run("tap Jump", "wait 0.3");
		Assert.True(cc.transform.position.y > 2f);
	}

	[Fact]
	public void SegmentationSteersByTheUsersCentre()
	{
		Racing(OptionsContainer.Controls.SegmentControl, "user 320 240");
		Assert.Contains("Calibrating height", Program.Screen());
		Run("wait 3", "user 480 240", "wait 1");
		Assert.Equal(7.5f, cc.xPos, 1);
		Assert.True(cc.transform.position.x > 6f);
	}

	[Fact]
	public void CameraSteersByTheFace()
	{
		Run("face 0 0");
		Racing(OptionsContainer.Controls.CameraControl);
		Assert.Contains("Calibrating height", Program.Screen());
		Run("face -0.2 0", "wait 1");
		Assert.Equal(-6f, cc.xPos, 1);
		Run("noface");
	}

	[Fact]
	public void TrackChainsStraightAndCurvedPieces()
	{
		Racing();
		cc.GetComponent<BonusShield>().invincibilityTime = 1000f;
		HashSet<string> kinds = new HashSet<string>();
		for (int i = 0; i < 60; i++)
		{
			Run("wait 1");
			foreach (RacePartDescription d in Object.FindObjectsOfType<RacePartDescription>())
				kinds.Add(d.name.Split(' ')[0]);
		}
		Assert.Superset(new HashSet<string> { "Straight", "CurveRight", "CurveLeft" }, kinds);
		Assert.Equal(CharacterControl.ControlState.MainGame, cc.controlState);
		Assert.Equal(0.5f, cc.transform.position.y, 1);
		Assert.True(gs.points > 0);
	}

	[Fact]
	public void StagesAnnouncePointsAndProgress()
	{
		Race();
		Assert.Contains("Stage 1", Run("wait 0.1", "screen"));
		Run("wait 3");
		cc.GetComponent<BonusShield>().invincibilityTime = 1000f;
		Transform bar = GameObject.Find("StageBar").transform;
		Run("wait 6");
		Assert.True(bar.localScale.x > 0f);
		cc.distanceTraveled = 9950f;
		Until(() => AchievementStats.Stage == 2, 20f);
		Assert.Contains("Stage 2\n+1000 points", Program.Screen());
		Assert.True(gs.points >= 1000);
		Assert.Equal(60f, cc.startMaxForwardSpeed);
		Assert.Equal("Stage 2", GameObject.Find("StageText").GetComponent<TextMesh>().text);
		Assert.True(bar.localScale.x < 0.05f);
	}

	// Each pass after the first raises the top speed by 10 until the count reaches the number of stage pieces (4).
	[Fact]
	public void StageSpeedRule()
	{
		Racing();
		GameObject trigger = (GameObject)Build.Get(Object.FindObjectOfType<RaceBuilder>(), "triggerZone");
		List<float> speeds = new List<float>();
		for (int i = 0; i < 5; i++)
		{
			trigger.transform.position = cc.transform.position;
			trigger.SetActive(true);
			StandIn.Step(4);
			speeds.Add(cc.startMaxForwardSpeed);
		}
		Assert.Equal(new[] { 60f, 70f, 80f, 80f, 90f }, speeds);
	}

	[Fact]
	public void CoinsRaiseTheMultiplierWhichDecays()
	{
		Racing();
		Put("Coins", 0f, Ahead(8f), 2f);
		Until(() => gs.points == 1, 3f);
		for (int i = 0; i < 11; i++)
			gs.CollectCoin(1);
		Assert.Equal(2, gs.multiplier);
		string screen = Run("wait 0.1", "screen");
		Assert.Contains(gs.points + "\nX2\n", screen);
		Assert.InRange(float.Parse(GameObject.Find("Speed").GetComponent<TextMesh>().text, System.Globalization.CultureInfo.InvariantCulture), cc.rigidbody.velocity.z - 3f, cc.rigidbody.velocity.z + 3f);
		Run("wait 1.5");
		Assert.Equal(1, gs.multiplier);
		Assert.Contains("X1", Program.Screen());
	}
}
