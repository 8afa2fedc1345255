/*
 * Drives a race from Init through the menu into the Game scene. It then steers with each control
 * scheme, places pooled obstacles and pickups ahead of the car, and steps frames until their
 * effect shows. Race must run first: it sets the static cc and gs that Put, Ahead, Until and Crash
 * read. Racing adds the wait through the countdown. Until steps one 1/60 s frame at a time and
 * fails the test if its condition has not held by the limit. Some tests reach private fields
 * through Build.Get to set up a state directly.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Harness;

// The race and the achievements earned in it, through Play's scenes from the menu.
public class RaceTests
{
	/// <summary>
	/// Static, so they are reset by every Race call. They must be looked up again after any scene
	/// reload, as the Retry test does.
	/// </summary>
	static CharacterControl cc;
	static GameState gs;

	// Init with the given control, the menu, Start, the first level: the race scene, counting down.
	static void Race(OptionsContainer.Controls control = OptionsContainer.Controls.KeyboardControl, params string[] first)
	{
		Harness.Start("Init");
		// With the tutorial off, clicking the owned first level goes straight to Game instead of
		// the Tutorial scene.
		PlayerPrefs.SetInt("Tutorial", 0);
		PlayerPrefs.SetInt("ControlOption", (int)control);
		// These commands run before the menu appears. An example is "user 320 240", which has to
		// be in place during Init so Segment control is kept.
		Run(first);
		// The 0.5 s lets the level selection come in before its first preview is clicked.
		Run("wait 3.1", "click Start", "wait 0.5", "click levelPreview0");
		Assert.Equal("Game", StandIn.SceneName);
		cc = Object.FindObjectOfType<CharacterControl>();
		gs = cc.GetComponent<GameState>();
	}

	// After the countdown.
	static void Racing(OptionsContainer.Controls control = OptionsContainer.Controls.KeyboardControl, params string[] first)
	{
		Race(control, first);
		// The countdown lasts 3 s; 3.1 s lands just after GO.
		Run("wait 3.1");
		Assert.Equal(CharacterControl.ControlState.MainGame, cc.controlState);
	}

	// An object from the level's pool, placed ahead on the track (the first piece, z < 100, has nothing on it).
	static GameObject Put(string pool, float x, float z, float y = 0f)
	{
		// Tests pass y 2 for pickups and leave ground obstacles at the default y 0.
		return GameObject.Find(pool).GetComponent<ObjectsPool>().Get(new Vector3(x, y, z), Quaternion.identity);
	}

	static float Ahead(float d) { return cc.transform.position.z + d; }

	static void Until(System.Func<bool> done, float seconds)
	{
		// The limit is seconds × 60 frames, so 3 s allows up to 180 steps. The loop stops early
		// once done holds.
		for (int i = 0; i < seconds * 60 && !done(); i++)
			StandIn.Step();
		// The condition is evaluated once more here. Lambdas that record values on each call
		// therefore run one extra time.
		Assert.True(done());
	}

	[Fact]
	public void CountdownThenKeyboardLanesJumpAndBoost()
	{
		Race();
		Assert.Contains("3", Program.Screen());
		Assert.Equal(CharacterControl.ControlState.WarmUp, cc.controlState);
		// 2.5 s into the countdown it reads 1; another 0.6 s passes 3 s and shows GO.
		Assert.Contains("1", Run("wait 2.5", "screen"));
		Assert.Contains("GO!", Run("wait 0.6", "screen"));
		Assert.Equal(CharacterControl.ControlState.MainGame, cc.controlState);
		// Down boosts, and the boost time is counted into SpeedDuration.
		Run("key Down", "wait 1");
		Assert.True(AchievementStats.SpeedDuration > 0.9f);
		Assert.DoesNotContain("GO!", Program.Screen());
		Run("key Left", "wait 1");
		// Lanes sit at x -5, 0 and 5: one Left from the centre reaches -5, then two Rights reach
		// 5.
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
		// A tap on the Score label is too short to count as a swipe, so the car stays in the
		// centre lane.
		Run("tap Score", "wait 1");     // a tap is no swipe
		Assert.Equal(0f, cc.transform.position.x, 0);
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
		// With a user present, the race starts by calibrating height.
		Assert.Contains("Calibrating height", Program.Screen());
		Transform com = GameObject.Find("CoM").transform;
		float x = com.position.x;
		// The 3 s wait passes calibration. Moving the user's centre from x 320 to 480 steers to
		// xPos 7.5, past the keyboard's outer lane at 5, and the CoM object follows.
		Run("wait 3", "user 480 240", "wait 1");
		Assert.Equal(7.5f, cc.xPos, 1);
		Assert.True(cc.transform.position.x > 6f);
		Assert.True(com.position.x > x);
	}

	[Fact]
	public void CameraSteersByTheFace()
	{
		// The face is present before the race starts; noface removes it at the end.
		Run("face 0 0");
		Racing(OptionsContainer.Controls.CameraControl);
		Assert.Contains("Calibrating height", Program.Screen());
		// A face at -0.2 steers to xPos -6.
		Run("face -0.2 0", "wait 1");
		Assert.Equal(-6f, cc.xPos, 1);
		Run("noface");
	}

	[Fact]
	public void TrackChainsStraightAndCurvedPieces()
	{
		Racing();
		// Invincibility keeps obstacles from ending the minute-long run.
		cc.GetComponent<BonusShield>().invincibilityTime = 1000f;
		// A pickup without a body on a piece that goes back stops no track.
		Run("wait 1");
		GameObject pickup = ((LinkedList<RaceBuilder.PooledObject>)Build.Get(Object.FindObjectOfType<RaceBuilder>(), "bonuses")).First.Value.gameObject;
		Object.DestroyImmediate(pickup.rigidbody);
		HashSet<string> kinds = new HashSet<string>();
		// Track pieces are sampled once a second; the first word of each piece's name gives its
		// kind.
		for (int i = 0; i < 60; i++)
		{
			Run("wait 1");
			foreach (RacePartDescription d in Object.FindObjectsOfType<RacePartDescription>())
				kinds.Add(d.name.Split(' ')[0]);
		}
		Assert.Superset(new HashSet<string> { "Straight", "CurveRight", "CurveLeft" }, kinds);
		Assert.Equal(CharacterControl.ControlState.MainGame, cc.controlState);
		// A y of 0.5 shows the car is still resting on the track after all the curves.
		Assert.Equal(0.5f, cc.transform.position.y, 1);
		Assert.True(gs.points > 0);
	}

	[Fact]
	public void StagesAnnouncePointsAndProgress()
	{
		Race();
		Assert.Contains("Stage 1", Run("wait 0.1", "screen"));
		Run("wait 3");
		// Set once the countdown is over, so no obstacle ends the run before the stage boundary.
		cc.GetComponent<BonusShield>().invincibilityTime = 1000f;
		Transform bar = GameObject.Find("StageBar").transform;
		Run("wait 6");
		Assert.True(bar.localScale.x > 0f);
		// Jumping the distance to 9950 brings the stage boundary within reach, so Stage 2 arrives
		// within the 20 s limit.
		cc.distanceTraveled = 9950f;
		Until(() => AchievementStats.Stage == 2, 20f);
		Assert.Contains("Stage 2\n+1000 points", Program.Screen());
		Assert.True(gs.points >= 1000);
		// Stage 2 brings a 1000-point bonus and a top speed of 60, and the stage bar starts again
		// near zero.
		Assert.Equal(60f, cc.startMaxForwardSpeed);
		Assert.Equal("Stage 2", GameObject.Find("StageText").GetComponent<TextMesh>().text);
		Assert.True(bar.localScale.x < 0.05f);
	}

	// Each pass after the first raises the top speed by 10 until the count reaches the number of stage pieces (4).
	[Fact]
	public void StageSpeedRule()
	{
		Racing();
		// The stage trigger is read through Build.Get. It is moved onto the car and switched back
		// on for each pass, and 4 frames give it time to fire.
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
		// One coin 8 units ahead at pickup height gives exactly one point at multiplier 1.
		Put("Coins", 0f, Ahead(8f), 2f);
		Until(() => gs.points == 1, 3f);
		// Twelve coins in all lift the multiplier to 2.
		for (int i = 0; i < 11; i++)
			gs.CollectCoin(1);
		Assert.Equal(2, gs.multiplier);
		string screen = Run("wait 0.1", "screen");
		Assert.Contains(gs.points + "\nX2\n", screen);
		// The speed readout is parsed with the invariant culture and must lie within 3 of the
		// car's forward velocity.
		Assert.InRange(float.Parse(GameObject.Find("Speed").GetComponent<TextMesh>().text, System.Globalization.CultureInfo.InvariantCulture), cc.rigidbody.velocity.z - 3f, cc.rigidbody.velocity.z + 3f);
		// After 1.5 s without coins the multiplier has fallen back to 1.
		Run("wait 1.5");
		Assert.Equal(1, gs.multiplier);
		Assert.Contains("X1", Program.Screen());
	}

	[Fact]
	public void PowerUpsFiftyCoinsDoubleMultiplierAndMagnet()
	{
		Racing();
		Put("Coins50", 0f, Ahead(8f), 2f);
		GameObject x2 = Put("Multipliers", 0f, Ahead(16f), 2f);
		Put("Magnets", 0f, Ahead(24f), 2f);
		// The fifty-coin pickup alone gives 50 points.
		Until(() => gs.points == 50, 3f);
		Assert.Contains("50 coins", Program.Screen());
		int m = gs.multiplier;
		Until(() => !x2.activeSelf, 3f);
		// The multiplier doubles. The lower bound allows for it having decayed by one since it was
		// read.
		Assert.InRange(gs.multiplier, 2 * m - 1, 2 * m);
		Assert.Contains("Multiplier X 2", Program.Screen());
		BonusMagnet magnet = cc.GetComponent<BonusMagnet>();
		Until(() => magnet.swPowerUp, 3f);
		// The coin sits in the x 5 lane while the car stays at x 0, so only the magnet can collect
		// it. Points then stop being a multiple of 50.
		GameObject coin = Put("Coins", 5f, Ahead(20f), 2f);
		Until(() => !coin.activeSelf, 2f);
		Assert.True(gs.points % 50 > 0);
		Assert.Equal(0f, cc.transform.position.x, 0);
		// The magnet has run out after 10 more seconds.
		Run("wait 10");
		Assert.False(magnet.swPowerUp);
	}

	// A hit takes speed / 80 of the structure (twice that for DeathZone2) unless a shield or invincibility takes it.
	[Fact]
	public void DamageWithAndWithoutShield()
	{
		Racing();
		// Three hit points keep one hit from ending the run.
		gs.hp = gs.startHp = 3f;
		BonusShield shield = cc.GetComponent<BonusShield>();
		GameObject block = Put("Blocks", 0f, Ahead(15f));
		float speed = 0f;
		// The speed is recorded on every frame before the hit, so it holds the last speed before
		// impact. At 40 units/s the loss is 40 / 80 = 0.5.
		Until(() => { if (gs.hp == 3f) speed = cc.rigidbody.velocity.magnitude; return gs.hp < 3f; }, 3f);
		Assert.InRange(gs.hp, 2.99f - speed / 80f, 3.01f - speed / 80f);
		Assert.False(block.activeSelf);
		// The life bar's arc angle scales with hp: 135 at full, and 90 at 2 of 3.
		Assert.Equal(135f * gs.hp / 3f, GameObject.Find("LifeBar").GetComponent<CircularArc>().angle, 2);
		float hp = gs.hp;
		Put("Shields", 0f, Ahead(6f), 2f);
		block = Put("DoubleBlocks", 0f, Ahead(20f));
		// Taking the shield gives one collision to absorb. The double block uses it up without
		// costing hp.
		Until(() => shield.remainingCollisions == 1, 2f);
		Until(() => !block.activeSelf, 3f);
		Assert.Equal(hp, gs.hp);
		Assert.Equal(0, shield.remainingCollisions);
		Put("Invincibilities", 0f, Ahead(6f), 2f);
		block = Put("Bombs", 0f, Ahead(20f));
		Until(() => shield.invincibilityTime > 0f, 2f);
		Until(() => !block.activeSelf, 3f);
		Assert.Equal(hp, gs.hp);
		// Waits for invincibility to run out, so the next double block lands a real hit.
		Until(() => shield.invincibilityTime <= 0f, 3f);
		block = Put("DoubleBlocks", 0f, Ahead(5f));
		Until(() => { if (gs.hp == hp) speed = cc.rigidbody.velocity.magnitude; return gs.hp < hp; }, 2f);
		Assert.InRange(gs.hp, hp - 0.02f - 2f * speed / 80f, hp + 0.02f - 2f * speed / 80f);
	}

	[Fact]
	public void WeaponBulletsDestroyObstaclesAhead()
	{
		Racing();
		// The weapon pickup starts firing bullets.
		Put("Weapons", 0f, Ahead(8f), 2f);
		Until(() => Object.FindObjectOfType<Bullet>() != null, 3f);
		GameObject block = Put("Blocks", 0f, Ahead(40f));
		// The bullets destroy a block 40 units ahead while the car is still more than 10 short of
		// it. hp stays at its starting 1 and one destroyed obstacle is counted.
		Until(() => !block.activeSelf, 1f);
		Assert.Equal(1f, gs.hp);
		Assert.Equal(1, AchievementStats.ObstaclesDestroyed);
		Assert.True(cc.transform.position.z < block.transform.position.z - 10f);
	}

	[Fact]
	public void SlowMotionThenNormalSpeed()
	{
		Racing();
		Put("Slowmos", 0f, Ahead(8f), 2f);
		// The pickup sets timeScale to the slow-motion power, and later it returns to 1.
		Until(() => Time.timeScale == OptionsContainer.slowmoPower, 5f);
		Assert.Contains("Slow motion", Program.Screen());
		Until(() => Time.timeScale == 1f, 5f);
	}

	[Fact]
	public void GatesLifeAndBoostZonesAndTrampolines()
	{
		Racing();
		gs.hp = gs.startHp = 3f;
		// The car moves to the x 5 lane before the gate, so it meets the gate's right door. That
		// door is removed and the left door stays.
		Run("key Right");
		GameObject gate = Put("Gates", 0f, Ahead(20f));
		gate.GetComponent<GateObstacle>().SetDoorsPositions(1f, 1f);
		Until(() => gs.hp < 3f, 3f);
		Assert.False(gate.transform.Find("DoorRight").gameObject.activeSelf);
		Assert.True(gate.transform.Find("DoorLeft").gameObject.activeSelf);
		float hp = gs.hp;
		// The life zone sits in the car's lane and heals, which is counted into HpHealed.
		Put("LifeZones", 5f, Ahead(10f));
		Until(() => gs.hp > hp, 2f);
		Assert.True(AchievementStats.HpHealed > 0f);
		Run("wait 1");
		float speed = cc.rigidbody.velocity.z;
		Put("BoostZones", 5f, Ahead(5f));
		// The boost zone must raise forward speed by more than 3 within a second.
		Until(() => cc.rigidbody.velocity.z > speed + 3f, 1f);
		Run("wait 1");
		Put("Trampolines", 5f, Ahead(10f));
		// The trampoline throws the car above 3. It then waits for the landing below 0.6, and the
		// air time must exceed a second.
		Until(() => cc.transform.position.y > 3f, 2f);
		Until(() => cc.transform.position.y < 0.6f, 5f);
		Run("wait 0.1");
		Assert.True(AchievementStats.AirTime > 1f);
	}

	[Fact]
	public void MissileLauncherFiresAHomingMissile()
	{
		Racing();
		gs.hp = gs.startHp = 3f;
		// A launcher 13 units to the side and 130 ahead fires a homing missile. Its hit takes
		// exactly 1 hp, from 3 to 2.
		Object.FindObjectOfType<MissileLaunchersManager>().SpawnMissileLauncher(new Vector3(13f, 2f, Ahead(130f)), Quaternion.identity);
		HomingMissile missile = null;
		Until(() => (missile = Object.FindObjectOfType<HomingMissile>()) != null, 3f);
		Until(() => gs.hp < 3f, 5f);
		Assert.Equal(2f, gs.hp);
		Assert.True(missile.isDestroyed);
		// Once far behind it goes back to its pool, and the next launcher fires it again with its trail.
		Until(() => !missile.gameObject.activeSelf, 3f);
		// A second launcher takes the same missile from the pool again, with its particle emission
		// back on.
		Object.FindObjectOfType<MissileLaunchersManager>().SpawnMissileLauncher(new Vector3(13f, 2f, Ahead(130f)), Quaternion.identity);
		Until(() => missile.gameObject.activeSelf, 3f);
		Assert.True(missile.particleSystem.enableEmission);
	}

	[Fact]
	public void OriginShiftPast4000MovesEverythingTogether()
	{
		Racing();
		Run("wait 3");
		MissileLaunchersManager launchers = Object.FindObjectOfType<MissileLaunchersManager>();
		// A launcher is placed 300 ahead so it is among the objects whose offsets must survive the
		// shift.
		launchers.SpawnMissileLauncher(new Vector3(13f, 2f, Ahead(300f)), Quaternion.identity);
		// Carry the whole world out to 4200 units the way the shift carries it back.
		Vector3 d = new Vector3(0f, 0f, 4200f);
		Object.FindObjectOfType<RaceBuilder>().Translate(d);
		launchers.Translate(d);
		CurrentPartDescription.Translate(d);
		cc.transform.position += d;
		Camera.main.transform.position += d;
		List<Transform> things = new List<Transform>();
		// The car's own colliders are left out, because offsets are measured from the car.
		foreach (Collider c in Object.FindObjectsOfType<Collider>())
			if (c.attachedRigidbody != cc.rigidbody)
				things.Add(c.transform);
		things.Add(Camera.main.transform);
		things.Add(GameObject.Find("MissileLauncher 0").transform);
		Dictionary<Transform, Vector3> before = new Dictionary<Transform, Vector3>();
		foreach (Transform t in things)
			before[t] = t.position - cc.transform.position;
		Vector3 start = CurrentPartDescription.startPoint - cc.transform.position;
		// A single frame must bring the car back near x 0, z 0 and keep every offset, and the
		// current piece's start point, within 1 unit.
		StandIn.Step();
		Assert.True(new Vector2(cc.transform.position.x, cc.transform.position.z).magnitude < 1f);
		foreach (Transform t in things)
			Assert.True((t.position - cc.transform.position - before[t]).magnitude < 1f, t.name);
		Assert.True((CurrentPartDescription.startPoint - cc.transform.position - start).magnitude < 1f);
		// After the shift the race goes on with the car still on the track.
		Run("wait 2");
		Assert.Equal(CharacterControl.ControlState.MainGame, cc.controlState);
		Assert.Equal(0.5f, cc.transform.position.y, 1);
	}

	[Fact]
	public void PauseByEscapeOrButtonThenContinueOrBack()
	{
		Racing();
		StandIn.FrameTime = 1f / 1000f;     // a fast display: most frames have no physics step
		Run("key Escape");
		StandIn.FrameTime = 1f / 60f;
		// Pause sets timeScale to 0, so the car does not move during the 1 s wait.
		Assert.Equal(CharacterControl.ControlState.Pause, cc.controlState);
		Assert.Equal(0f, Time.timeScale);
		Vector3 p = cc.transform.position;
		Assert.Contains("Continue", Run("wait 1", "screen"));
		Assert.Equal(p, cc.transform.position);
		Run("click Continue");
		// Continue starts a new countdown. The state stays Pause until it ends 3 s later.
		Assert.NotNull(GameObject.Find("Counter"));
		Assert.DoesNotContain("Continue", Program.Screen());
		Assert.Equal(CharacterControl.ControlState.Pause, cc.controlState);
		Run("wait 3.1");
		Assert.Equal(CharacterControl.ControlState.MainGame, cc.controlState);
		Assert.Equal(1f, Time.timeScale);
		Run("wait 0.5", "click Pause");
		Assert.Equal(CharacterControl.ControlState.Pause, cc.controlState);
		// Back returns to the menu with timeScale restored to 1.
		Run("click Back");
		Assert.Equal("Menu", StandIn.SceneName);
		Assert.Equal(1f, Time.timeScale);
	}

	static void Crash()
	{
		// hp just above zero makes any hit end the run. The block is placed in the car's own lane,
		// 6 units ahead.
		gs.hp = 0.01f;
		Put("Blocks", cc.transform.position.x, Ahead(6f));
		Until(() => cc.controlState == CharacterControl.ControlState.GameOver, 2f);
	}

	[Fact]
	public void GameOverTurnsPointsIntoCreditsAndHighscore()
	{
		Racing();
		OptionsContainer.credits = 1000;
		gs.points = 257;
		Crash();
		// 257 points add 25 credits to the 1000, and both the credits and the highscore are saved.
		Assert.Equal(1025, OptionsContainer.credits);
		Assert.Equal(1025, PlayerPrefs.GetInt("Money"));
		Assert.Equal(257, PlayerPrefs.GetInt("Highscore"));
		string screen = Run("wait 0.1", "screen");
		// The screen first shows the old credits and no Retry button. After 5 s it has counted up
		// to 1,025 and offers Retry.
		Assert.Contains("257\n1,000\nNew highscore!", screen);
		Assert.DoesNotContain("Retry", screen);
		Assert.DoesNotContain("X1", screen);
		Assert.Contains("1,025\nNew highscore!", Run("wait 5", "screen"));
		Assert.Contains("Retry", Program.Screen());
	}

	[Fact]
	public void FacebookScoreShareRetryAndBack()
	{
		Racing();
		gs.points = 300;
		Crash();
		Assert.False(FB.IsLoggedIn);
		// The Share button appears after a second. The first click logs in and the second posts
		// nothing yet, removing the button.
		Run("wait 1.1", "click Share");
		Assert.True(FB.IsLoggedIn);
		Assert.Equal(0, FB.Score);
		Run("click Share");
		Assert.Null(GameObject.Find("Share"));
		Run("click Retry");
		Assert.Equal("Game", StandIn.SceneName);
		// Retry reloads the scene, so the car and its state are looked up again.
		cc = Object.FindObjectOfType<CharacterControl>();
		gs = cc.GetComponent<GameState>();
		Assert.Equal(CharacterControl.ControlState.WarmUp, cc.controlState);
		Run("wait 3.1");
		gs.points = 200;
		Crash();
		// The second run's 200 points are posted. Being below 300, they are no new highscore.
		Assert.Equal(200, FB.Score);
		Assert.DoesNotContain("New highscore!", Program.Screen());
		Run("wait 1.1", "click Back");
		Assert.Equal("Menu", StandIn.SceneName);
	}

	[Fact]
	public void AchievementsEarnedWhileRacingShownAtGameOver()
	{
		Racing();
		BonusShield shield = cc.GetComponent<BonusShield>();
		shield.invincibilityTime = 1000f;
		// The count starts once the race is under way: 28 s are not enough and 31 s earn the
		// achievement.
		Run("wait 28");
		Assert.Equal(0, PlayerPrefs.GetInt("Achievement Race for 30 seconds"));
		Run("wait 3");
		Assert.Equal(1, PlayerPrefs.GetInt("Achievement Race for 30 seconds"));
		shield.invincibilityTime = 0f;
		Crash();
		Assert.Contains("Race for 30 seconds", Run("wait 0.1", "screen"));
		int n = Object.FindObjectOfType<AchievementManager>().collectedAchievements.Count;
		// The wait allows two seconds for each collected achievement plus half a second, after
		// which none is still shown.
		Run("wait " + (2 * n + 0.5f));
		Assert.Null(GameObject.Find("AchievementEarned"));
		Assert.True(PlayerPrefs.GetFloat("TotalTotalGameTime") > 30f);
	}
}
