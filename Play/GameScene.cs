using System;
using System.Reflection;
using UnityEngine;

// The Game scene (the race), built in code: blank placeholders, only what the scripts look up or are handed.
public static class GameScene
{
	public const int GuiLayer = 8, RoadLayer = 9, NoRay = 2, Levels = 4;
	public const float PieceLength = 100f, CurveRadius = 60f;
	static Mesh unit;
	static Camera gui;

	// Sets inspector fields by name: F(target, "a", 1, "b", 2).
	static void F(object target, params object[] kv)
	{
		for (int i = 0; i < kv.Length; i += 2)
			global::Build.Set(target, (string)kv[i], kv[i + 1]);
	}

	static GameObject Root(string name, Vector3 pos, int layer, params Type[] types)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.transform.position = pos;
		foreach (Type t in types)
			go.AddComponent(t);
		return go;
	}

	// A child (of a scene object or of a prefab) at a local position, on its parent's layer.
	static GameObject Kid(string name, GameObject parent, Vector3 pos, params Type[] types)
	{
		GameObject go = new GameObject(name);
		go.layer = parent.layer;
		go.transform.parent = parent.transform;
		go.transform.localPosition = pos;
		foreach (Type t in types)
			go.AddComponent(t);
		return go;
	}

	static GameObject Off(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	static GameObject Prefab(string name, string tag, int layer, params Type[] types)
	{
		GameObject go = StandIn.MakePrefab(name);
		go.tag = tag;
		go.layer = layer;
		foreach (Type t in types)
			go.AddComponent(t);
		return go;
	}

	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.center = center;
		b.size = size;
		b.isTrigger = trigger;
		return b;
	}

	// A blank mesh of unit bounds, scaled to the object's size: what renderer.bounds is read from.
	static GameObject Shape(GameObject go, float w, float h)
	{
		if (go.GetComponent<MeshRenderer>() == null)
			go.AddComponent<MeshRenderer>();
		go.AddComponent<MeshFilter>().sharedMesh = unit;
		go.transform.localScale = new Vector3(w, h, 1f);
		return go;
	}

	// GUI objects: (x, y) in units from the GUI camera's centre.
	static GameObject Ui(string name, GameObject parent, float x, float y, params Type[] types)
	{
		return parent == null ? Root(name, new Vector3(x, 500f + y, 0f), GuiLayer, types) : Kid(name, parent, new Vector3(x, y, 0f), types);
	}

	static TextMesh Txt(string name, GameObject parent, float x, float y, string text, params Type[] types)
	{
		TextMesh t = Ui(name, parent, x, y, types).AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	static Transform Button(string name, GameObject parent, float x, float y, float w = 2.5f, float h = 0.8f)
	{
		return Shape(Txt(name, parent, x, y, name).gameObject, w, h).transform;
	}

	static AudioSource Sound(string name, GameObject parent)
	{
		GameObject go = parent == null ? Root(name, Vector3.zero, 0, typeof(AudioSource)) : Kid(name, parent, Vector3.zero, typeof(AudioSource));
		go.audio.clip = new AudioClip();
		return go.audio;
	}

	static ObjectsPool Pool(string name, GameObject parent, int count, params GameObject[] prefabs)
	{
		ObjectsPool p = Kid(name, parent, Vector3.zero, typeof(ObjectsPool)).GetComponent<ObjectsPool>();
		F(p, "poolPrefab", prefabs, "holdPos", new Vector3(0f, -1000f, 0f), "startQuantity", count);
		return p;
	}

	static AnimationCurve Curve(float t1)
	{
		return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(t1, 1f));
	}

	// A track piece on the road layer: start at its origin, end at end; the ground box under it.
	static GameObject Piece(string name, Vector3 end, float turn)
	{
		GameObject go = Prefab(name, "Untagged", RoadLayer, typeof(RacePartDescription));
		RacePartDescription d = go.GetComponent<RacePartDescription>();
		d.startPointTr = Kid("Start", go, Vector3.zero).transform;
		d.endPointTr = Kid("End", go, end).transform;
		d.euler = new Vector3(0f, turn, 0f);
		d.isCircular = turn != 0f;
		Vector3 size = new Vector3(Mathf.Abs(end.x) + 20f, 2f, end.z + 20f);
		Box(go, new Vector3(end.x / 2f, -1f, end.z / 2f), size, false);
		return go;
	}

	// A pickup: its tag is what CharacterControl and BonusMagnet switch on; a free body the magnet pulls.
	static GameObject Pickup(string tag)
	{
		GameObject go = Prefab(tag, tag, NoRay, typeof(Rigidbody), typeof(CoinsForce));
		go.rigidbody.useGravity = false;
		Box(go, Vector3.zero, new Vector3(2f, 3f, 2f), true);
		return go;
	}

	// An obstacle: a trigger tagged zoneTag (the damage) under a root tagged rootTag (what bullets and missiles destroy).
	static GameObject Obstacle(string name, string rootTag, string zoneTag, float height)
	{
		GameObject go = Prefab(name, rootTag, 0);
		Box(Kid("Body", go, Vector3.zero), new Vector3(0f, height / 2f, 0f), new Vector3(4f, height, 2f), true).gameObject.tag = zoneTag;
		return go;
	}

	static GameObject Zone(string name, Type script, float pitch)
	{
		GameObject go = Prefab(name, "Untagged", NoRay);
		GameObject z = Kid("Zone", go, new Vector3(0f, 1f, 0f), script);
		z.transform.localRotation = Quaternion.Euler(pitch, 0f, 0f);
		Box(z, Vector3.zero, new Vector3(4f, 1f, 8f), true);
		return go;
	}

	// One level: its pieces, obstacles and pickups in pools, and its RaceBuilder (added last, so the pools start first).
	static GameObject Level(int n, GameObject parent, GameObject stageTrigger)
	{
		GameObject lv = Kid("Level" + (n + 1), parent, Vector3.zero);
		float r = CurveRadius;
		ObjectsPool[] blocks = {
			Pool("Straights", lv, 3, Piece("Straight", new Vector3(0f, 0f, PieceLength), 0f)),
			Pool("CurvesRight", lv, 2, Piece("CurveRight", new Vector3(r, 0f, r), 90f)),
			Pool("CurvesLeft", lv, 2, Piece("CurveLeft", new Vector3(-r, 0f, r), -90f)),
			Pool("Stage1", lv, 1, Piece("Stage1", new Vector3(0f, 0f, PieceLength), 0f)),
			Pool("Stage2", lv, 1, Piece("Stage2", new Vector3(0f, 0f, PieceLength), 0f)),
			Pool("Stage3", lv, 1, Piece("Stage3", new Vector3(0f, 0f, PieceLength), 0f)),
			Pool("Stage4", lv, 1, Piece("Stage4", new Vector3(0f, 0f, PieceLength), 0f)) };
		Type exsType = typeof(RaceBuilder).GetNestedType("ExtensionsInfo", BindingFlags.NonPublic);
		Array exs = Array.CreateInstance(exsType, blocks.Length);
		int[] weights = { 4, 1, 1 };
		for (int i = 0; i < blocks.Length; i++)
		{
			RaceBuilder.ExtensionInfo[] next = new RaceBuilder.ExtensionInfo[weights.Length];
			for (int j = 0; j < weights.Length; j++)
				next[j] = new RaceBuilder.ExtensionInfo { extensionPool = blocks[j], extensionProbability = weights[j] };
			object e = Activator.CreateInstance(exsType, true);
			exsType.GetField("extensionsInfo").SetValue(e, next);
			exs.SetValue(e, i);
		}
		GameObject single = Obstacle("Block", "DestructableObstacle", "DeathZone", 4f);
		GameObject gate = Prefab("Gate", "Untagged", 0, typeof(GateObstacle));
		foreach (string side in new[] { "Left", "Right" })
		{
			GameObject door = Kid("Door" + side, gate, Vector3.zero);
			door.tag = "DestructableObstacle";
			Box(Kid("Door", door, Vector3.zero), new Vector3(0f, 2f, 0f), new Vector3(6f, 4f, 1f), true).gameObject.tag = "DeathZone";
			F(gate.GetComponent<GateObstacle>(), "door" + side, door.transform);
		}
		GameObject trampoline = Zone("Trampoline", typeof(BoostZone), -30f);
		trampoline.GetComponentInChildren<BoostZone>().boost = 200f;
		GameObject boost = Zone("BoostZone", typeof(BoostZone), 0f);
		boost.GetComponentInChildren<BoostZone>().boost = 100f;
		GameObject life = Zone("LifeZone", typeof(LifeZone), 0f);
		F(life.GetComponentInChildren<LifeZone>(), "healSoundClip", new AudioClip());

		object[] fields = { "swCheckDirecton", true, "blockPools", blocks, "extensionsInfo", exs,
			"startingBlockPools", new[] { blocks[3], blocks[4], blocks[5], blocks[6] }, "triggerZone", stageTrigger,
			"coinsPool", Pool("Coins", lv, 40, Pickup("Coin")), "coins50Pool", Pool("Coins50", lv, 2, Pickup("Coin50")),
			"shieldsPool", Pool("Shields", lv, 2, Pickup("Shield")), "invincibilityPool", Pool("Invincibilities", lv, 2, Pickup("Invincibility")),
			"magnetsPool", Pool("Magnets", lv, 2, Pickup("Magnet")), "weaponsPool", Pool("Weapons", lv, 2, Pickup("Weapon")),
			"slowmoPool", Pool("Slowmos", lv, 2, Pickup("Slowmo")), "doubleMultPool", Pool("Multipliers", lv, 2, Pickup("ScoreMultX2")),
			"singleBlocksPool", Pool("Blocks", lv, 10, single), "doubleBlocksPool", Pool("DoubleBlocks", lv, 6, Obstacle("DoubleBlock", "DestructableObstacle", "DeathZone2", 8f)),
			"bombsPool", Pool("Bombs", lv, 3, Obstacle("Bomb", "Untagged", "DeathZone2", 2f)), "gatesPool", Pool("Gates", lv, 3, gate),
			"trampPool", Pool("Trampolines", lv, 2, trampoline), "boostZonesPool", Pool("BoostZones", lv, 2, boost),
			"lifeZonesPool", Pool("LifeZones", lv, 2, life), "bonusDistance", 10f, "mask", (LayerMask)(1 << RoadLayer) };
		F(lv.AddComponent<RaceBuilder>(), fields);
		return lv;
	}

	public static void Build()
	{
		// The project's physics step, the one BonusSlowmo and PauseMenu restore.
		Time.fixedDeltaTime = 0.01f;
		unit = new Mesh();
		unit.bounds = new Bounds(Vector3.zero, Vector3.one);

		gui = Root("GUICamera", new Vector3(0f, 500f, -10f), 0, typeof(Camera)).camera;
		gui.orthographic = true;
		gui.cullingMask = 1 << GuiLayer;
		gui.depth = 1;

		// The player and what it carries.
		GameObject player = Root("Player", new Vector3(0f, 0.6f, 2f), 0, typeof(Rigidbody), typeof(ParticleSystem), typeof(AirTimer), typeof(GameState),
			typeof(BonusShield), typeof(BonusGun), typeof(BonusSlowmo), typeof(BonusMagnet), typeof(GUISpeedometer), typeof(CharacterControl));
		Box(player, Vector3.zero, new Vector3(2f, 1f, 3f), false);
		Rigidbody body = player.rigidbody;
		GameObject model = Kid("Model", player, Vector3.zero);
		GameObject wheel = Kid("Wheel", model, new Vector3(0f, -0.2f, 0f));
		GameObject shield = Kid("ShieldModel", player, Vector3.zero);
		GameObject invincibility = Kid("InvincibilityModel", player, Vector3.zero);
		GameObject gun = Kid("Gun", player, Vector3.up);
		ParticleEmitter explosion = Kid("Explosion", player, Vector3.zero, typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
		TrailRenderer trail = Kid("Trail", player, Vector3.zero, typeof(TrailRenderer)).GetComponent<TrailRenderer>();
		AudioSource engine = Sound("SFXEngine", player);
		engine.loop = true;
		AudioSource shot = Sound("SFXShot", player);
		GameObject marker = Root("Marker", Vector3.zero, 0);
		ParticleEmitter obstacleExplosion = Root("ObstacleExplosion", Vector3.zero, 0, typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
		AudioSource sfxExplosion = Sound("SFXExplosion", null);
		Sound("sounds", null);
		AudioSource music = Sound("Music", null);
		music.gameObject.tag = "Music";
		music.loop = true;

		Camera main = Root("Main Camera", new Vector3(0f, 5f, -8f), 0, typeof(Camera), typeof(Follower)).camera;
		main.gameObject.tag = "MainCamera";
		main.cullingMask = ~(1 << GuiLayer);
		main.transform.rotation = Quaternion.Euler(15f, 0f, 0f);
		F(main.GetComponent<Follower>(), "target", body, "targetModel", model.transform, "damp", 0.01f);

		// The HUD.
		GameObject hud = Ui("HUD", null, 0f, 0f);
		TextMesh score = Txt("Score", hud, -6f, 4.3f, "0");
		TextMesh mult = Txt("Multiplier", hud, -6f, 3.5f, "X1");
		TextMesh speed = Txt("Speed", hud, 6f, -4.3f, "0");
		GameObject lifeBar = Ui("LifeBar", hud, -7f, 4f, typeof(CircularArc));
		GameObject multBar = Ui("MultiplierBar", hud, -7f, 3.5f, typeof(CircularArc));
		GameObject stageBar = Ui("StageBar", hud, 0f, 4.6f);
		stageBar.transform.localScale = new Vector3(0f, 1f, 1f);
		TextMesh stageText = Txt("StageText", hud, 0f, 4.2f, "Stage 1");
		GameObject newHighscore = Off(Txt("NewHighscore", hud, 0f, 3.6f, "New highscore!").gameObject);
		GameObject flyText = Prefab("FlyingText", "Untagged", GuiLayer, typeof(TextMesh), typeof(FlyingText));
		TextMesh calibration = Txt("Calibration", null, 0f, 1f, "");
		Off(calibration.gameObject);
		TextMesh bonusTxt = Txt("BonusText", null, 0f, 2f, "", typeof(BonusGUIText));
		F(bonusTxt.GetComponent<BonusGUIText>(), "grad", new Gradient(), "txt", bonusTxt);
		Off(bonusTxt.gameObject);
		FullscreenFlashEffect flash = Shape(Ui("Flash", null, 0f, 0f, typeof(FullscreenFlashEffect)), 17f, 10f).GetComponent<FullscreenFlashEffect>();
		flash.flashTime = 0.3f;
		flash.maxAlpha = 0.5f;
		flash.baseColor = Color.red;
		flash.modelFlashGrad = new Gradient();
		Off(flash.gameObject);

		TextMesh counterTxt = Txt("Counter", null, 0f, 0f, "");
		Start321Counter counter = counterTxt.gameObject.AddComponent<Start321Counter>();
		counter.strCounters = new[] { "3", "2", "1", "GO!" };
		counter.textCounter = counterTxt;
		counter.startColor = Color.white;
		counter.fadeColor = Color.clear;
		counter.fadeInTime = 0.2f;
		counter.stayTime = 0.5f;
		counter.fadeOutTime = 0.2f;
		counter.afterFadeTime = 0.1f;
		Off(counterTxt.gameObject);

		// Stages: the trigger RaceBuilder places at each stage piece, and its announcement.
		TextMesh announce = Txt("StageAnnouncement", null, 0f, 1.5f, "", typeof(StageColorifer));
		StageColorifer colorifer = announce.GetComponent<StageColorifer>();
		F(colorifer, "grad", new Gradient(), "txt", announce, "txtStageBar", stageText);
		Off(announce.gameObject);
		GameObject stageTrigger = Root("StageTrigger", Vector3.zero, NoRay, typeof(StageTrigger));
		Box(stageTrigger, new Vector3(0f, 5f, 0f), new Vector3(40f, 10f, 6f), true);
		F(stageTrigger.GetComponent<StageTrigger>(), "stageAnnouncement", announce.gameObject, "stageProgress", stageBar.transform);

		// The track: a RaceBuilder per level, the selector keeps the chosen one.
		GameObject race = Root("Race", Vector3.zero, 0);
		GameObject[] builders = new GameObject[Levels];
		for (int i = 0; i < Levels; i++)
			builders[i] = Level(i, race, stageTrigger);
		F(race.AddComponent<RaceBuilderSelector>(), "raceBuilders", builders);

		// Missiles.
		GameObject launchers = Root("MissileLaunchers", Vector3.zero, 0);
		GameObject missile = Prefab("Missile", "Missile", NoRay, typeof(Rigidbody), typeof(ParticleSystem), typeof(HomingMissile));
		missile.rigidbody.useGravity = false;
		Box(missile, Vector3.zero, new Vector3(1f, 1f, 2f), true);
		HomingMissile hm = missile.GetComponent<HomingMissile>();
		F(hm, "modelPart", Kid("Model", missile, Vector3.zero), "ps", missile.particleSystem, "maxSqrDistance", 40000f);
		hm.mult = 40f;
		hm.maxSpeed = 80f;
		F(launchers.AddComponent<MissileLaunchersManager>(), "launchersPool", Pool("Launchers", launchers, 4, Prefab("MissileLauncher", "Untagged", 0)),
			"missilesPool", Pool("Missiles", launchers, 4, missile));

		// Bullets of the weapon power-up.
		GameObject bullet = Prefab("Bullet", "Untagged", NoRay, typeof(MeshRenderer), typeof(ParticleSystem), typeof(Bullet));
		F(bullet.GetComponent<Bullet>(), "ps", bullet.particleSystem, "meshRender", bullet.GetComponent<MeshRenderer>());
		ObjectsPool bullets = Root("Bullets", Vector3.zero, 0, typeof(ObjectsPool)).GetComponent<ObjectsPool>();
		F(bullets, "poolPrefab", new[] { bullet }, "holdPos", new Vector3(0f, -1000f, 0f), "startQuantity", 5);

		// Tap buttons (shown only for tap control) and the pause button.
		GameObject tap = Ui("TapButtons", null, 0f, 0f, typeof(TapButtonsConfig));
		TapButtonsConfig tc = tap.GetComponent<TapButtonsConfig>();
		tc.guiCam = gui;
		tc.buttonLeft = Button("Left", tap, 0f, -3.5f, 2f, 1.5f);
		tc.buttonRight = Button("Right", tap, 0f, -3.5f, 2f, 1.5f);
		tc.buttonJump = Button("Jump", tap, 0f, -1.5f, 2f, 1.5f);
		tc.buttonBoost = Button("Boost", tap, 0f, -1.5f, 2f, 1.5f);
		tc.buttonPause = Button("TapPause", tap, 0f, 4f, 1f, 1f);
		GameObject pause = Shape(Ui("Pause", null, 7.5f, 4.3f, typeof(IPhonePauseButton)), 1f, 1f);
		F(pause.GetComponent<IPhonePauseButton>(), "guiCam", gui);

		// Pause menu.
		GameObject pauseMenu = Ui("PauseMenu", null, 0f, 0f, typeof(PauseMenu));
		F(pauseMenu.GetComponent<PauseMenu>(), "buttonBack", Button("Back", pauseMenu, 0f, -1f), "buttonContinue", Button("Continue", pauseMenu, 0f, 1f),
			"tapButtonsObj", tap, "guiCam", gui, "startCounter", counter, "startSceneName", "Menu", "iPhonePause", pause.GetComponent<IPhonePauseButton>());
		Off(pauseMenu);

		// Game over, and the earned achievements' slide show.
		GameObject over = Ui("GameOver", null, 0f, 0f, typeof(GameOver));
		Transform back = Button("Back", over, -4f, -3.5f), retry = Button("Retry", over, 0f, -3.5f), share = Button("Share", over, 4f, -3.5f);
		F(over.GetComponent<GameOver>(), "delayedElements", new[] { back.gameObject, retry.gameObject, share.gameObject }, "delayedTime", 1f,
			"shareObj", share.gameObject, "buttonBack", back, "buttonRetry", retry, "buttonShare", share,
			"txtScore", Txt("FinalScore", over, 0f, 2f, ""), "txtMoney", Txt("Credits", over, 0f, 1f, ""), "guiCam", gui, "startSceneName", "Menu",
			"txtNewHighscore", Txt("NewRecord", over, 0f, 3f, "New highscore!").gameObject, "stageColorifer", colorifer,
			"objsToDisable", new[] { hud, pause, tap });
		GameObject achievements = Ui("Achievements", null, 0f, -1.5f, typeof(AchievementManager), typeof(EarnedAchievesGUIManager));
		F(achievements.GetComponent<EarnedAchievesGUIManager>(), "txtTitle", Txt("AchievementEarned", achievements, 0f, 0f, ""), "showTime", 2f);

		// The segmentation view (shown only for segment control).
		GameObject seg = Shape(Ui("SegmentationView", null, 6f, 2f, typeof(SegmentationVisualizer)), 3f, 2f);
		FieldInfo vType = typeof(SegmentationVisualizer).GetField("vType", BindingFlags.Instance | BindingFlags.NonPublic);
		F(seg.GetComponent<SegmentationVisualizer>(), "SegmentationObj", seg, "trCom", Shape(Ui("CoM", seg, 0f, 0f), 0.1f, 0.1f).transform,
			"vType", Enum.Parse(vType.FieldType, "CoM"));

		// The player's inspector fields.
		GameState gs = player.GetComponent<GameState>();
		F(gs, "txtMultiplier", mult, "txtScore", score, "lifeBarArc", lifeBar.GetComponent<CircularArc>(), "multBarArc", multBar.GetComponent<CircularArc>(),
			"newHighScore", newHighscore, "flyingTextPool", Pool("FlyingTexts", hud, 1, flyText));
		F(player.GetComponent<BonusShield>(), "shieldModel", shield, "invincibilityModel", invincibility, "shieldScale", Curve(1f), "invMult", 1.5f);
		F(player.GetComponent<BonusGun>(), "gunModel", gun, "playerRb", body, "bulletsPool", bullets, "obstacleExplosion", obstacleExplosion, "sfxShot", shot);
		F(player.GetComponent<BonusSlowmo>(), "fadeCurve", Curve(0.3f), "fadeTime", 0.3f);
		F(player.GetComponent<BonusMagnet>(), "radius", 3f, "velocityFraction", 0.5f);
		F(player.GetComponent<GUISpeedometer>(), "txtSpeed", speed);
		CharacterControl cc = player.GetComponent<CharacterControl>();
		F(cc, "jumpForce", 10f, "maxXvel", 20f, "collectBonuses", true, "gameState", gs, "marker", marker.transform, "playerModelTransform", model.transform,
			"followerCamera", main.GetComponent<Follower>(), "wheel", wheel.transform, "wheelRadius", 0.4f, "explosionParticles", explosion,
			"startCounter", counter, "startSceneName", "Menu", "flash", flash, "sfxEngine", engine, "gameOverScript", over.GetComponent<GameOver>(),
			"pauseMenuScript", pauseMenu.GetComponent<PauseMenu>(), "stageProgress", stageBar.transform, "trail", trail,
			"bonusCollect", new AudioClip(), "coinCollect", new AudioClip(), "damp", 0.01f, "txtCalibration", calibration, "bonusTextScript", bonusTxt.GetComponent<BonusGUIText>());
		cc.obstacleExplosion = obstacleExplosion;
		cc.sfxExplosion = sfxExplosion;
	}
}
