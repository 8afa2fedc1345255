/*
 * Builds the Init, Menu, Tutorial and Review scenes in code. At creates each object on its
 * parent's layer, Text, Button, Cam and Slider build on it, and Build.Set hands the game's
 * components their field values by name. Init makes the part and bonus catalogues, the store and
 * the trackers, and names Menu as the next scene. Menu puts every window under one GUI root on
 * GameScene.GuiLayer, far off at x = 1000 and seen only by an orthographic GUI camera, while the
 * main camera leaves that layer out; the managers are wired to these shared cameras and the main
 * menu.
 */
using System;
using UnityEngine;

// The Init, Menu, Tutorial and Review scenes, built in code with blank placeholders.
public static class Scenes
{
	// An object at local (x, y) under parent, on the parent's layer.
	static GameObject At(string name, Transform parent, float x, float y, params Type[] types)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			// The layer is copied once, when the object is made, so only children made after a
			// parent's layer changes pick up the new one.
			go.layer = parent.gameObject.layer;
			go.transform.parent = parent;
		}
		// Set after parenting, so (x, y) is relative: the Start button at (0, 2.4) under the GUI
		// root at x 1000 sits at world (1000, 2.4, 0).
		go.transform.localPosition = new Vector3(x, y, 0f);
		foreach (Type t in types)
			go.AddComponent(t);
		return go;
	}

	static TextMesh Text(string name, Transform parent, float x, float y, string text)
	{
		TextMesh t = At(name, parent, x, y, typeof(TextMesh)).GetComponent<TextMesh>();
		t.text = text;
		return t;
	}

	// A menu button: a box collider the GUI camera's ray hits, its label as the part that grows on focus.
	static ButtonScript Button(string name, Transform parent, float x, float y, string label)
	{
		// The label child has a renderer and the button a collider, so Program lists only the
		// button by name.
		GameObject go = At(name, parent, x, y, typeof(BoxCollider), typeof(ButtonScript));
		go.GetComponent<BoxCollider>().size = new Vector3(3f, 0.9f, 0.2f);
		ButtonScript b = go.GetComponent<ButtonScript>();
		Build.Set(b, "visualPart", Text(name + "Label", go.transform, 0f, 0f, label).gameObject);
		Build.Set(b, "nonFocusedSize", 1f);
		Build.Set(b, "focusedSize", 1.2f);
		Build.Set(b, "switchTime", 0.2f);
		return b;
	}

	static Camera Cam(string name, Vector3 pos, bool gui)
	{
		Camera c = At(name, null, 0f, 0f, typeof(Camera)).GetComponent<Camera>();
		c.transform.position = pos;
		if (gui)
		{
			c.orthographic = true;
			// Orthographic size 5 shows ten units of height, which holds the buttons from y 2.4
			// down to y -4.
			c.orthographicSize = 5f;
			c.cullingMask = 1 << GameScene.GuiLayer;
			// Depth 1 draws this camera after cameras of lower depth, and Program takes the
			// deepest enabled camera as the front one.
			c.depth = 1;
		}
		else
		{
			// The tag lets Camera.main find it; its mask leaves out the GUI layer so the menus are
			// not drawn by both cameras.
			c.gameObject.tag = "MainCamera";
			c.cullingMask = ~(1 << GameScene.GuiLayer);
		}
		return c;
	}

	static GameObject Part(string name, int structure, int acceleration, int cost)
	{
		GameObject p = StandIn.MakePrefab(name);
		p.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		p.AddComponent<MeshRenderer>();
		BolidePartDescription d = p.AddComponent<BolidePartDescription>();
		d.structure = structure;
		d.acceleration = acceleration;
		d.cost = cost;
		d.name = name;
		return p;
	}

	// The init scene and the objects it keeps for the later scenes.
	public static void Init()
	{
		Build.Set(At("InitScene", null, 0f, 0f, typeof(InitScene)).GetComponent<InitScene>(), "nextScene", "Menu");

		BolidePartsContainer bpc = At("BolidePartsContainer", null, 0f, 0f, typeof(BolidePartsContainer)).GetComponent<BolidePartsContainer>();
		// bodyOrder and wheelOrder index these arrays, here in their own order.
		bpc.bodyParts = new[] { Part("Rookie", 1, 0, 0), Part("Racer", 2, 1, 5000), Part("Tank", 4, 1, 20000) };
		bpc.wheelParts = new[] { Part("Basic", 0, 0, 0), Part("Sport", 0, 1, 3000), Part("Turbo", 1, 2, 15000) };
		bpc.bodyOrder = new[] { 0, 1, 2 };
		bpc.wheelOrder = new[] { 0, 1, 2 };

		BonusesContainer bc = At("BonusesContainer", null, 0f, 0f, typeof(BonusesContainer)).GetComponent<BonusesContainer>();
		// All three bonus arrays take their length from BonusesContainer.bonusName, so they line
		// up by index with it.
		int n = BonusesContainer.bonusName.Length;
		bc.bonus = new GameObject[n];
		bc.bonusShortDescr = new string[n];
		bc.bonusDescription = new string[n];
		for (int i = 0; i < n; i++)
		{
			bc.bonus[i] = StandIn.MakePrefab(BonusesContainer.bonusName[i]);
			bc.bonus[i].AddComponent<MeshFilter>().sharedMesh = new Mesh();
			bc.bonus[i].AddComponent<MeshRenderer>();
			bc.bonusShortDescr[i] = BonusesContainer.bonusName[i];
			bc.bonusDescription[i] = BonusesContainer.bonusName[i] + ": better with each tier";
		}
		bc.upgrTiersCosts = new[] { 1000, 3000, 9000, 27000 };

		At("FacebookCommunication", null, 0f, 0f, typeof(FacebookCommunication));

		InAppBilling iab = At("GoogleIABManager", null, 0f, 0f, typeof(InAppBilling)).GetComponent<InAppBilling>();
		Build.Set(iab, "key", "");
		// The three pack ids match the prices Program.ListPrices registers.
		Build.Set(iab, "coinsPackId", "coins_pack");
		Build.Set(iab, "coinsPackId300", "coins_pack_300");
		Build.Set(iab, "coinsPackId500", "coins_pack_500");

		// SegmentationTracker keeps its object; the face tracker rides along with it.
		FaceTracker ft = At("Trackers", null, 0f, 0f, typeof(SegmentationTracker), typeof(FaceTracker)).GetComponent<FaceTracker>();
		Build.Set(ft, "asmEsr", new TextAsset());
		Build.Set(ft, "haar", new TextAsset());
	}

	public static void Menu()
	{
		Camera camGui = Cam("GUICamera", new Vector3(1000f, 0f, -10f), true);
		// camPos is both the camera's start and defaultMainCamPos, so the default the manager is
		// given is where the camera actually begins.
		Vector3 camPos = new Vector3(0f, 3f, -10f);
		Transform mainCam = Cam("MainCamera", camPos, false).transform;
		At("Statistics", null, 0f, 0f, typeof(StatisticsViewManager));
		GameObject music = At("Music", null, 0f, 0f, typeof(AudioSource));
		music.tag = "Music";
		music.audio.loop = true;

		GameObject gui = At("GUI", null, 0f, 0f);
		// Set before any child is made, so At gives every menu object this layer.
		gui.layer = GameScene.GuiLayer;
		// The GUI camera sits at x 1000 too, at z -10, looking along +z at this root.
		gui.transform.position = new Vector3(1000f, 0f, 0f);

		GameObject mainMenu = At("MainMenu", gui.transform, 0f, 0f);
		StartManager sm = At("StartManager", null, 0f, 0f, typeof(StartManager)).GetComponent<StartManager>();
		Build.Set(sm, "mainMenu", mainMenu);
		Build.Set(sm, "buttonStart", Button("Start", mainMenu.transform, 0f, 2.4f, "Start"));
		Build.Set(sm, "buttonOptions", Button("Options", mainMenu.transform, 0f, 1.2f, "Options"));
		Build.Set(sm, "buttonShop", Button("Shop", mainMenu.transform, 0f, 0f, "Shop"));
		Build.Set(sm, "buttonAchievements", Button("Achievements", mainMenu.transform, 0f, -1.2f, "Achievements"));
		Build.Set(sm, "buttonQuit", Button("Quit", mainMenu.transform, 0f, -2.4f, "Quit"));
		Build.Set(sm, "buttonLinkFB", Button("Facebook", mainMenu.transform, -6f, -4f, "Facebook"));
		Build.Set(sm, "buttonLinkVK", Button("VK", mainMenu.transform, 6f, -4f, "VK"));
		Build.Set(sm, "camGui", camGui);
		Build.Set(sm, "mainCam", mainCam);
		Build.Set(sm, "defaultMainCamPos", camPos);
		Build.Set(sm, "shopMainCamPos", new Vector3(0f, 1.5f, -5f));
		Build.Set(sm, "achievementsCamPos", new Vector3(0f, 6f, -10f));
		Build.Set(sm, "colorFocused", Color.yellow);

		// Options: control schemes, tutorial switch, Facebook log in / out, Back, volume sliders.
		GameObject optionsMenu = At("OptionsMenu", gui.transform, 0f, 0f);
		OptionsManager om = At("OptionsManager", null, 0f, 0f, typeof(OptionsManager)).GetComponent<OptionsManager>();
		Build.Set(om, "optionsMenu", optionsMenu);
		Build.Set(om, "mainMenu", mainMenu);
		Build.Set(om, "camGui", camGui);
		Build.Set(om, "activeCol", Color.green);
		Build.Set(om, "disabledCol", Color.gray);
		string[] controls = { "Keyboard", "Touch", "Tap", "Segment", "Camera" };
		string[] fields = { "controlKeyboard", "controlTouch", "controlTouchTap", "controlSegment", "controlCamera" };
		// controls and fields are parallel arrays; the buttons go down the left side at y 2.4,
		// 1.2, 0, -1.2 and -2.4.
		for (int i = 0; i < controls.Length; i++)
			Build.Set(om, fields[i], Button(controls[i], optionsMenu.transform, -5f, 2.4f - 1.2f * i, controls[i]));
		Build.Set(om, "tutorialSwitch", Button("Tutorial", optionsMenu.transform, 0f, 2.4f, "ON"));
		ButtonScript fb = Button("FacebookLogin", optionsMenu.transform, 0f, 0f, "Log in");
		Build.Set(om, "fbLogin", fb);
		// The button object has no TextMesh of its own, so this finds its label.
		Build.Set(om, "txtFBstate", fb.GetComponentInChildren<TextMesh>());
		Build.Set(om, "buttonBack", Button("Back", optionsMenu.transform, 0f, -3.6f, "Back"));
		Build.Set(sm, "optManagerGO", om.gameObject);
		Build.Set(sm, "optManager", om);
		Slider("SoundVolume", optionsMenu.transform, 4.5f, camGui, "Sound");
		Slider("MusicVolume", optionsMenu.transform, 6.5f, camGui, "Music");

		// Achievements: the list and Back, shown from the main menu.
		GameObject achWindow = At("AchievementsWindow", gui.transform, 0f, 0f);
		AchievementsMenu am = At("AchievementsMenu", null, 0f, 0f, typeof(AchievementsMenu)).GetComponent<AchievementsMenu>();
		Build.Set(am, "achievementsMenu", achWindow);
		Build.Set(am, "mainMenu", mainMenu);
		Build.Set(am, "camGui", camGui);
		Build.Set(am, "buttonBack", Button("Back", achWindow.transform, 0f, -4f, "Back"));
		Build.Set(am, "txtList", Text("AchievementsList", achWindow.transform, 0f, 3.5f, ""));
		// Hidden until AchievementsMenu.Show switches it on.
		achWindow.SetActive(false);
		Build.Set(sm, "achievementsMenu", am);

		// MenuShop builds the shop and the stage selection on the same cameras; the stage window
		// also gets the main menu.
		Build.Set(sm, "shopManager", MenuShop.BuildShop(camGui, mainCam));
		Build.Set(sm, "stageSelectWindow", MenuShop.BuildLevelSelection(camGui, mainCam, mainMenu));
	}

	// A vertical volume slider: the box the pointer hits and its bar, scaled to the volume.
	static void Slider(string name, Transform parent, float x, Camera camGui, string option)
	{
		GameObject s = At(name, parent, x, 0f, typeof(MeshFilter), typeof(MeshRenderer));
		// Unit bounds give the otherwise empty mesh a size, so after scaling the renderer's box is
		// 0.5 by 4 units for the pointer to hit.
		s.GetComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, Vector3.one) };
		s.transform.localScale = new Vector3(0.5f, 4f, 1f);
		VolumeControl v = s.AddComponent<VolumeControl>();
		Build.Set(v, "bar", At(name + "Bar", s.transform, 0f, 0f).transform);
		Build.Set(v, "guiCam", camGui);
		// VolumeOption is a non-public nested enum reached by reflection; option must name one of
		// its members, or Enum.Parse throws ArgumentException.
		Build.Set(v, "opt", Enum.Parse(typeof(VolumeControl).GetNestedType("VolumeOption", System.Reflection.BindingFlags.NonPublic), option));
	}

	public static void Tutorial()
	{
		Cam("MainCamera", new Vector3(0f, 0f, -10f), false);
		string[] texts = {
			"Swipe left or right (or press Left / Right) to change lane",
			"Swipe up (or press Up) to jump",
			"Swipe down (or press Down) to boost",
			"Collect coins and bonuses, avoid obstacles",
		};
		GameObject[] slides = new GameObject[texts.Length];
		for (int i = 0; i < texts.Length; i++)
		{
			// Each slide starts hidden; Tutorial gets them in text order.
			slides[i] = Text("Slide" + (i + 1), null, 0f, 0f, texts[i]).gameObject;
			slides[i].SetActive(false);
		}
		Tutorial t = At("Tutorial", null, 0f, 0f, typeof(Tutorial)).GetComponent<Tutorial>();
		Build.Set(t, "slides", slides);
		Build.Set(t, "nextScene", "Game");
	}

	public static void Review()
	{
		Cam("MainCamera", new Vector3(0f, 0f, -10f), false);
		Text("ReviewQuestion", null, 0f, 2f, "Do you like the game? Please rate it!");
		string[] names = { "Rate", "Later", "Never" };
		for (int i = 0; i < names.Length; i++)
		{
			// Buttons stand at x -4, 0 and 4; the index i, 0 for Rate up to 2 for Never, is passed
			// as button.
			GameObject b = At(names[i], null, -4f + 4f * i, -1f, typeof(BoxCollider), typeof(ReviewButton));
			b.GetComponent<BoxCollider>().size = new Vector3(3f, 1f, 0.2f);
			Build.Set(b.GetComponent<ReviewButton>(), "button", i);
			Text(names[i] + "Label", b.transform, 0f, 0f, names[i]);
		}
	}
}
