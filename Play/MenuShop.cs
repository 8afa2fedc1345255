using System;
using System.Reflection;
using UnityEngine;

// The Menu scene's shop and level selection, built in code.
public static class MenuShop
{
	static Camera gui;
	static ShopManager shop;
	static LevelSelectionMenu levels;

	// An object at screen point (x, y) in pixels, d units in front of the GUI camera, on its layer.
	static GameObject Ui(string name, Transform parent, float x, float y, float d = 10f)
	{
		GameObject go = new GameObject(name);
		for (int l = 0; l < 32; l++)
			if ((gui.cullingMask & (1 << l)) != 0) { go.layer = l; break; }
		go.transform.parent = parent;
		Ray r = gui.ScreenPointToRay(new Vector3(x, y, 0));
		go.transform.position = r.origin + r.direction * d;
		return go;
	}

	// World units of one pixel at depth d.
	static float Px(float d = 10f)
	{
		Ray a = gui.ScreenPointToRay(new Vector3(0, 0, 0)), b = gui.ScreenPointToRay(new Vector3(100, 0, 0));
		return (b.origin + b.direction * d - a.origin - a.direction * d).magnitude / 100f;
	}

	static GameObject Off(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	static TextMesh Text(string name, Transform parent, float x, float y, string text, float d = 10f)
	{
		TextMesh t = Ui(name, parent, x, y, d).AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	// A clickable button: a box of w x h pixels with its label, growing a little under the pointer.
	static Transform Button(string name, Transform parent, float x, float y, float w, float h, string label, float d = 10f, bool focus = true)
	{
		GameObject go = Text(name, parent, x, y, label, d).gameObject;
		go.AddComponent<BoxCollider>().size = new Vector3(w, h, 1f) * Px(d);
		if (!focus)
			return go.transform;
		ButtonScript b = go.AddComponent<ButtonScript>();
		Build.Set(b, "visualPart", go);
		Build.Set(b, "nonFocusedSize", 1f);
		Build.Set(b, "focusedSize", 1.1f);
		Build.Set(b, "switchTime", 0.1f);
		return go.transform;
	}

	static Material Mat(string name)
	{
		Material m = new Material(Shader.Find("Diffuse"));
		m.name = name;
		return m;
	}

	// The yes / no window shared by the shop (types 0-2) and the level selection (type 3). Made
	// after both, so it runs after them in a frame and its click does not reach them too.
	static void ConfirmWindow()
	{
		if (shop == null || levels == null)
			return;
		GameObject w = Off(Ui("ConfirmBuyWindow", null, 400, 240, 5f));
		Text("txtConfirm", w.transform, 400, 320, "Buy it?", 5f);
		ConfirmBuyWindow c = w.AddComponent<ConfirmBuyWindow>();
		Build.Set(c, "camGui", gui);
		Build.Set(c, "buttonYes", Button("Yes", w.transform, 300, 90, 120, 60, "Yes", 5f).GetComponent<ButtonScript>());
		Build.Set(c, "buttonNo", Button("No", w.transform, 500, 90, 120, 60, "No", 5f).GetComponent<ButtonScript>());
		Build.Set(c, "shopManager", shop);
		Build.Set(c, "levelSelectMenu", levels);
		Build.Set(shop, "confirmWindowObj", w);
		Build.Set(levels, "confirmBuyScript", c);
	}

	// Builds the shop and its windows in the Menu scene; returns its ShopManager.
	public static ShopManager BuildShop(Camera camGui, Transform mainCam)
	{
		gui = camGui;
		shop = new GameObject("ShopManager").AddComponent<ShopManager>();
		Transform c = Ui("ShopContainer", null, 400, 240).transform;
		Build.Set(shop, "camGui", camGui);
		Build.Set(shop, "mainMenu", GameObject.Find("MainMenu"));
		Build.Set(shop, "shopContainer", c.gameObject);

		// The 3D previews, in front of the main camera.
		GameObject holder = new GameObject("ModelHolder");
		holder.transform.position = mainCam.TransformPoint(new Vector3(0, 0, 6));
		holder.transform.parent = c;
		Transform body = new GameObject("BodyHolder").transform, wheel = new GameObject("WheelHolder").transform;
		body.parent = wheel.parent = holder.transform;
		body.localPosition = wheel.localPosition = Vector3.zero;
		Transform upgr = new GameObject("UpgradeHolder").transform;
		upgr.parent = c;
		upgr.position = holder.transform.position;
		GameObject creditsModel = new GameObject("CreditsModel");
		creditsModel.transform.parent = c;
		creditsModel.transform.position = holder.transform.position;
		Build.Set(shop, "modelHolder", holder);
		Build.Set(shop, "bodyParentTransform", body);
		Build.Set(shop, "wheelParentTransform", wheel);
		Build.Set(shop, "upgrHolderTransform", upgr);
		Build.Set(shop, "creditsModel", creditsModel);

		// Money box, highscore and the part's name.
		Transform box = Ui("CreditsBox", c, 680, 440).transform;
		Build.Set(shop, "creditsBoxTransform", box);
		Build.Set(shop, "creditsShowPos", box.localPosition);
		Build.Set(shop, "creditsHidePos", box.localPosition + new Vector3(0, 200, 0) * Px());
		Text("txtMoneyLabel", box, 590, 440, "Credits:");
		Build.Set(shop, "txtMoney", Text("txtMoney", box, 660, 440, ""));
		Build.Set(shop, "buttonBuyCreds", Button("BuyCredits", box, 760, 440, 60, 50, "+"));
		Text("txtHighscoreLabel", c, 220, 440, "Highscore:");
		Build.Set(shop, "txtHighscore", Text("txtHighscore", c, 300, 440, ""));
		Build.Set(shop, "txtPartIndex", Text("txtPartIndex", c, 400, 380, ""));
		Build.Set(shop, "cursor", Ui("Cursor", c, 250, 40).transform);

		// Buttons: back, browse, tabs.
		Build.Set(shop, "buttonBack", Button("Back", c, 60, 440, 100, 60, "Back"));
		Build.Set(shop, "buttonLeft", Button("Left", c, 60, 260, 80, 120, "<"));
		Build.Set(shop, "buttonRight", Button("Right", c, 740, 260, 80, 120, ">"));
		Material on = Mat("TabOn"), off = Mat("TabOff");
		Build.Set(shop, "matEnabled", on);
		Build.Set(shop, "matDisabled", off);
		string[] tabs = { "Bodies", "Wheels", "Upgrades", "Credits" };
		string[] fields = { "Body", "Wheel", "Upgrade", "Creds" };
		for (int i = 0; i < 4; i++)
		{
			Transform t = Button(tabs[i], c, 220 + 120 * i, 40, 110, 50, tabs[i], 10f, false);
			t.renderer.sharedMaterials = new Material[] { off };
			Build.Set(shop, "button" + fields[i], t);
			Build.Set(shop, "render" + fields[i], t.renderer);
		}

		// The stats bars of the browsed parts; hidden on the upgrades tab.
		GameObject stats = Ui("Stats", c, 150, 160);
		Build.Set(shop, "objsDisableOnUpgrades", new GameObject[] { stats });
		string[] bars = { "Acceleration", "Live" };
		for (int i = 0; i < 2; i++)
		{
			Text("txt" + bars[i], stats.transform, 100, 180 - 40 * i, bars[i]);
			Build.Set(shop, "total" + bars[i], Ui("total" + bars[i], stats.transform, 160, 180 - 40 * i).transform);
			Transform delta = Ui("delta" + bars[i], stats.transform, 220, 180 - 40 * i).transform;
			Ui("deltaBar" + bars[i], delta, 220, 180 - 40 * i).AddComponent<MeshRenderer>();
			Build.Set(shop, "delta" + bars[i], delta);
		}

		// Upgrades: the window, the bar of tiers, the description.
		Build.Set(shop, "upgradesWindowObj", Ui("UpgradesWindow", c, 400, 240));
		GameObject barObj = Ui("UpgradeBar", c, 150, 160);
		MeshRenderer[] tiers = new MeshRenderer[4];
		for (int i = 0; i < 4; i++)
			tiers[i] = Ui("Tier" + i, barObj.transform, 100 + 30 * i, 160).AddComponent<MeshRenderer>();
		UpgradeBar bar = barObj.AddComponent<UpgradeBar>();
		Build.Set(bar, "bars", tiers);
		Build.Set(bar, "startColor", Color.yellow);
		Build.Set(bar, "endColor", Color.red);
		Build.Set(bar, "inactiveColor", Color.grey);
		Build.Set(shop, "upgradeBar", bar);
		Build.Set(shop, "buttonDescription", Button("Description", c, 660, 160, 100, 50, "?"));
		GameObject descr = Ui("BonusDescription", c, 400, 300);
		Build.Set(shop, "bonusDescriptionObj", descr);
		Build.Set(shop, "txtUpgradeDescription", Text("txtUpgradeDescription", descr.transform, 400, 300, ""));

		// The buy / select / equipped windows and the warnings.
		GameObject price = Ui("PriceBuyWindow", c, 400, 120);
		Build.Set(shop, "priceBuyWindow", price);
		Build.Set(shop, "txtPrice", Text("txtPrice", price.transform, 400, 170, ""));
		Build.Set(shop, "buttonBuy", Button("Buy", price.transform, 400, 110, 140, 60, "Buy"));
		GameObject select = Ui("SelectWindow", c, 400, 120);
		Build.Set(shop, "selectWindow", select);
		Build.Set(shop, "buttonSelect", Button("Select", select.transform, 400, 110, 140, 60, "Select"));
		Build.Set(shop, "emptyWindow", Text("Equipped", c, 400, 120, "Equipped").gameObject);
		Build.Set(shop, "emptyWindowUpgrades", Text("FullyUpgraded", c, 400, 120, "Fully upgraded").gameObject);
		Build.Set(shop, "notEnoughMoneyObj", Off(Text("NotEnoughMoney", c, 400, 220, "Not enough money").gameObject));
		GameObject warn = Off(Ui("ConsumptionWarning", c, 400, 240, 4f));
		Text("txtProcessing", warn.transform, 400, 200, "Processing purchase...", 4f);
		ConsumptionWarning cw = warn.AddComponent<ConsumptionWarning>();
		Build.Set(cw, "rotatingPart", Ui("Spinner", warn.transform, 400, 260, 4f).transform);
		Build.Set(cw, "rotationSpeed", 180f);
		shop.consumptionObj = cw;

		// The buy-credits window: three packs from the store and Cancel; none over a shop button.
		GameObject credits = Off(Ui("BuyCreditsWindow", c, 400, 240, 5f));
		Text("txtBuyCredits", credits.transform, 400, 380, "Buy credits", 5f);
		BuyCreditsWindow bw = credits.AddComponent<BuyCreditsWindow>();
		Build.Set(bw, "camGui", camGui);
		Build.Set(bw, "shopManager", shop);
		string[] packs = { "100", "300", "500" };
		for (int i = 0; i < 3; i++)
		{
			Build.Set(bw, "buttonBuy" + packs[i], Button("Buy" + packs[i], credits.transform, 250 + 150 * i, 240, 130, 60, packs[i] + ",000 credits", 5f).gameObject);
			Build.Set(bw, "price" + packs[i], Text("price" + packs[i], credits.transform, 250 + 150 * i, 190, "", 5f));
		}
		Build.Set(bw, "buttonCancel", Button("Cancel", credits.transform, 400, 320, 130, 50, "Cancel", 5f).gameObject);
		Build.Set(shop, "buyCreditsWindowObj", credits);

		ConfirmWindow();
		return shop;
	}

	// Builds the level selection window (inactive until Start is pressed); returns its root.
	public static GameObject BuildLevelSelection(Camera camGui, Transform mainCam, GameObject mainMenu)
	{
		gui = camGui;
		float px = Px();
		GameObject root = Off(Ui("LevelSelection", null, 400, 260));
		Text("txtSelectLevel", root.transform, 400, 440, "Select level");
		GameObject prefab = StandIn.MakePrefab("levelPreview");
		prefab.layer = root.layer;
		prefab.AddComponent<BoxCollider>().size = new Vector3(220, 220, 1) * px;
		string[] children = { "txtLevel", "txtDescription", "preview", "txtPrice" };
		for (int i = 0; i < 4; i++)
		{
			GameObject ch = new GameObject(children[i]);
			ch.layer = root.layer;
			ch.transform.parent = prefab.transform;
			ch.transform.localPosition = new Vector3(0, 80 - 50 * i, 0) * px;
			if (i == 2)
				ch.AddComponent<MeshRenderer>().material = Mat("Preview");
			else
				ch.AddComponent<TextMesh>();
		}

		levels = root.AddComponent<LevelSelectionMenu>();
		Type lp = typeof(LevelSelectionMenu).GetNestedType("LevelProperties", BindingFlags.NonPublic);
		int[] costs = { 0, 20000, 50000, 100000 };
		string[] about = { "Easy", "Medium", "Hard", "Expert" };
		Array props = Array.CreateInstance(lp, costs.Length);
		for (int i = 0; i < costs.Length; i++)
		{
			object p = Activator.CreateInstance(lp);
			lp.GetField("levelName").SetValue(p, "Level " + (i + 1));
			lp.GetField("levelDescription").SetValue(p, about[i]);
			lp.GetField("cost").SetValue(p, costs[i]);
			props.SetValue(p, i);
		}
		Build.Set(levels, "levelProperties", props);
		Build.Set(levels, "camGui", camGui);
		Build.Set(levels, "levelPreviewPrefab", prefab);
		Build.Set(levels, "zeroPos", Vector3.zero);
		Build.Set(levels, "deltaPos", new Vector3(260, 0, 0) * px);
		Build.Set(levels, "maxVisiblePreviews", 3);
		Build.Set(levels, "speedDropRate", 5000f * px);
		Build.Set(levels, "startSceneName", "Tutorial");
		Build.Set(levels, "startSkipTutorial", "Game");
		Build.Set(levels, "notEnoughMoneyObj", Off(Text("LevelNotEnoughMoney", root.transform, 400, 110, "Not enough money").gameObject));
		Build.Set(levels, "mainMenu", mainMenu);
		Build.Set(levels, "startManagerScript", UnityEngine.Object.FindObjectOfType(typeof(StartManager)));
		Build.Set(levels, "disabledColor", Color.grey);
		Build.Set(levels, "buttonBack", Button("Back", root.transform, 60, 440, 100, 60, "Back"));

		ConfirmWindow();
		return root;
	}
}
