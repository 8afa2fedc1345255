/*
 * Drives the shop and the level selection in the Menu scene. ToMenu sets the credits and saves
 * them, so LoadOptions' md5 check accepts them later. Tests then click through windows and check
 * credits, owned items, PlayerPrefs and the screen. Shop and Levels look up the managers on each
 * call instead of keeping them. Priced joins the shop's price thread before reading a price.
 * Private fields are read through Build.Get.
 */
using UnityEngine;
using Xunit;
using static Harness;

// The shop and the level selection through Play's Menu scene.
public class ShopTests
{
	// Init, then the main menu with the given credits (saved, so the md5 check keeps them).
	static void ToMenu(int credits)
	{
		Harness.Start("Init");
		Run("wait 3.1");
		OptionsContainer.credits = credits;
		// Without this save, the next LoadOptions would find the credits edited and reset them to
		// zero.
		OptionsContainer.SaveOptions();
	}

	static bool Active(string name) { return GameObject.Find(name) != null; }
	static ShopManager Shop() { return (ShopManager)Object.FindObjectOfType(typeof(ShopManager)); }
	static LevelSelectionMenu Levels() { return (LevelSelectionMenu)Object.FindObjectOfType(typeof(LevelSelectionMenu)); }
	// The shop fetches a pack's price on a thread; wait for it, then let Update show it.
	static void Priced()
	{
		((System.Threading.Thread)Build.Get(Shop(), "retrieveCostThread")).Join();
		StandIn.Step();
	}

	/// <summary>
	/// A local x of 0 means the preview is centred.
	/// </summary>
	static float X(int preview) { return GameObject.Find("levelPreview" + preview).transform.localPosition.x; }

	[Fact]
	public void ShopBrowseBuyBodySelectAndBack()
	{
		ToMenu(10000);
		Run("click Shop");
		// The shop opens on the equipped Rookie body. Right shows the Racer at 5,000.
		Assert.Contains("Rookie", Program.Screen());
		Assert.True(Active("Equipped"));
		Run("click Right");
		string screen = Program.Screen();
		Assert.Contains("Racer", screen);
		Assert.Contains("5,000", screen);
		Run("click Buy");
		Assert.True(Active("ConfirmBuyWindow"));
		Run("click Yes");
		Assert.False(Active("ConfirmBuyWindow"));
		// Buying takes 5,000 of the 10,000 credits and equips the Racer at once.
		Assert.Equal(5000, OptionsContainer.credits);
		Assert.True(OptionsContainer.bodyOwned[1]);
		Assert.Equal("Racer", OptionsContainer.body.GetComponent<BolidePartDescription>().name);
		Assert.Contains("5,000", Program.Screen());
		Run("click Left");
		Assert.True(Active("Select"));
		// Going back to the owned Rookie offers Select, which equips it and stores body 0.
		Run("click Select");
		Assert.Equal("Rookie", OptionsContainer.body.GetComponent<BolidePartDescription>().name);
		Assert.Equal(0, PlayerPrefs.GetInt("Body"));
		Assert.True(Active("Equipped") && !Active("Select"));
		Run("click Back");
		Assert.True(Active("MainMenu") && !Active("ShopContainer"));
		Assert.False(Shop().shopActive);
	}

	[Fact]
	public void LevelsDragThenStartOwnedLevelWithTutorial()
	{
		ToMenu(0);
		Run("click Start");
		// Only the current preview and its neighbour show at first.
		Assert.True(Active("levelPreview0") && Active("levelPreview1") && !Active("levelPreview2"));
		Run("drag levelPreview0 -300", "wait 2");
		Assert.True(Active("levelPreview2"));
		// A far drag to the right springs back so preview 0 is centred again.
		Run("drag txtSelectLevel 2000", "wait 2");
		Assert.Equal(0f, X(0), 3);
		Run("click levelPreview0");
		// With the tutorial still on, an owned level opens the Tutorial scene and records level 0.
		Assert.Equal("Tutorial", StandIn.SceneName);
		Assert.Equal(0, OptionsContainer.raceBuilderNum);
	}

	// Each kind: No charges nothing and hands control back; Yes charges the cost, grants the item and
	// the save still passes the md5 check.
	[Theory]
	[InlineData(0, 5000)]
	[InlineData(1, 3000)]
	[InlineData(2, 1000)]
	[InlineData(3, 20000)]
	public void ConfirmWindowKinds(int kind, int cost)
	{
		ToMenu(50000);
		string[] open = {
			"click Right",
			"click Wheels|click Right",
			"click Upgrades",
			"click levelPreview1",
		};
		Run(kind == 3 ? "click Start" : "click Shop");
		Run(open[kind].Split('|'));
		if (kind < 3)
			Run("click Buy");
		ConfirmBuyWindow c = (ConfirmBuyWindow)Object.FindObjectOfType(typeof(ConfirmBuyWindow));
		Assert.Equal(kind, c.type);
		Assert.Equal(cost, c.cost);
		// The shop buttons, or the level controls, are off while the window is open, and No turns
		// them back on.
		Assert.False(kind == 3 ? Levels().controlsOn : Shop().buttonsActive);
		Run("click No");
		Assert.False(Active("ConfirmBuyWindow"));
		Assert.True(kind == 3 ? Levels().controlsOn : Shop().buttonsActive);
		Assert.Equal(50000, OptionsContainer.credits);
		Run(kind == 3 ? "click levelPreview1" : "click Buy", "click Yes");
		Assert.Equal(50000 - cost, OptionsContainer.credits);
		switch (kind)
		{
			case 0: Assert.True(OptionsContainer.bodyOwned[1]); break;
			case 1: Assert.True(OptionsContainer.wheelOwned[1]); Assert.Equal(1, PlayerPrefs.GetInt("Wheel")); break;
			// After the first shield tier the next tier's price, 3,000, is shown.
			case 2: Assert.Equal(1, OptionsContainer.upgrTierShield); Assert.Contains("3,000", Program.Screen()); break;
			case 3: Assert.Equal(1, PlayerPrefs.GetInt("level1")); Assert.Equal("Tutorial", StandIn.SceneName); Assert.Equal(1, OptionsContainer.raceBuilderNum); break;
		}
		// Loading again checks that the purchase left the save passing the md5 check.
		OptionsContainer.LoadOptions();
		Assert.Equal(50000 - cost, OptionsContainer.credits);
	}

	[Fact]
	public void NotEnoughMoneyOpensNoConfirmAndFades()
	{
		// 4000 credits are short of both the Racer and level 1. The warnings open no confirm
		// window and leave the shop buttons on.
		ToMenu(4000);
		Run("click Shop", "click Right", "click Buy");
		Assert.True(Active("NotEnoughMoney") && !Active("ConfirmBuyWindow"));
		Assert.True(Shop().buttonsActive);
		Run("wait 2");
		// The shop warning is gone after 2 s and the level one after 1 s, with no credits spent.
		Assert.False(Active("NotEnoughMoney"));
		Run("key Escape", "click Start", "click levelPreview1");
		Assert.True(Active("LevelNotEnoughMoney") && !Active("ConfirmBuyWindow"));
		Run("wait 1");
		Assert.False(Active("LevelNotEnoughMoney"));
		Assert.Equal(4000, OptionsContainer.credits);
		Assert.Equal(0, PlayerPrefs.GetInt("level1"));
	}

	[Fact]
	public void EscapeDropsTheBrowsedPartsAndLeavesTheShop()
	{
		ToMenu(0);
		// Two Rights browse to the Tank without buying it.
		Run("click Shop", "click Right", "click Right");
		Assert.Contains("Tank", Program.Screen());
		Run("key Escape");
		Assert.True(Active("MainMenu") && !Active("ShopContainer"));
		Run("wait 1", "click Shop");
		string screen = Program.Screen();
		Assert.Contains("Rookie", screen);
		Assert.DoesNotContain("Tank", screen);
		// Leaving with Escape drops the browsed body, and the shop reopens on the equipped Rookie.
		Assert.Equal("Rookie", OptionsContainer.body.GetComponent<BolidePartDescription>().name);
	}

	[Fact]
	public void BuyCreditsWindowWithTheUnpaidStore()
	{
		ToMenu(0);
		Run("click Shop", "click BuyCredits");
		Assert.True(Active("BuyCreditsWindow"));
		Run("click Right");
		Assert.Contains("Rookie", Program.Screen());
		// No pack is marked paid, so Buy300 adds no credits and shows no consumption warning.
		Run("click Buy300", "wait 1");
		Assert.Equal(0, OptionsContainer.credits);
		Assert.False(Active("ConsumptionWarning"));
		Run("click Cancel");
		Assert.False(Active("BuyCreditsWindow"));
		Assert.True(Shop().buttonsActive);
		Run("click BuyCredits", "key Escape");
		Assert.True(Active("ShopContainer") && !Active("BuyCreditsWindow"));
		Run("click Credits", "click Buy");
		Priced();
		Assert.Equal(0, OptionsContainer.credits);
		// The price fetch fails without a paid product, and the page shows an error.
		Assert.Contains("error", Program.Screen());
	}

	[Fact]
	public void PaidCreditPackAddsCreditsUnderTheConsumptionWarning()
	{
		ToMenu(0);
		// Prices are listed, and the 300 pack is marked paid, before the window opens.
		Program.ListPrices();
		com.unity3d.player.UnityPlayerActivity.MarkPaid("coins_pack_300");
		Run("click Shop", "click BuyCredits");
		Assert.Contains("$0.99\n300,000 credits\n$1.99\n500,000 credits\n$2.99", Program.Screen());
		Assert.Contains(" Buy100 price100 Buy300 ", Program.Screen());
		Run("click Cancel", "click Credits", "click Right");
		Priced();
		string screen = Program.Screen();
		Assert.Contains("300,000 credits pack", screen);
		Assert.Contains("$1.99", screen);
		// The purchase adds 300,000 credits and shows the consumption warning. After 1.5 s the
		// warning is gone and the credits are saved.
		Run("click Buy");
		Assert.Equal(300000, OptionsContainer.credits);
		Assert.True(Active("ConsumptionWarning"));
		Assert.Equal("300,000", GameObject.Find("txtMoney").GetComponent<TextMesh>().text);
		Run("wait 1.5");
		Assert.False(Active("ConsumptionWarning"));
		Assert.Equal(300000, PlayerPrefs.GetInt("Money"));
	}

	// The visible window is [lb, rb): the current preview and one each side; the ends stop at zeroPos.
	[Fact]
	public void LevelWindowBounds()
	{
		ToMenu(0);
		// A drag to the right at the first preview goes nowhere.
		Run("click Start", "drag levelPreview0 200");
		Assert.Equal(0f, X(0), 3);
		// A 2000-pixel drag to the left runs to preview 3, leaving preview 2 shown and previews 0
		// and 1 hidden.
		Run("drag levelPreview0 -2000", "wait 3");
		Assert.Equal(3, (int)Build.Get(Levels(), "currentPreview"));
		Assert.Equal(2, (int)Build.Get(Levels(), "lb"));
		Assert.Equal(4, (int)Build.Get(Levels(), "rb"));
		Assert.Equal(0f, X(3), 3);
		Assert.True(Active("levelPreview2") && !Active("levelPreview1") && !Active("levelPreview0"));
	}

	[Fact]
	public void FlungPreviewsGlideThenStop()
	{
		ToMenu(0);
		Run("click Start");
		StandIn.SetMousePosition(StandIn.ScreenPointOf(GameObject.Find("levelPreview0")));
		StandIn.Step();
		// Press, move 60 pixels left, release: a fling made by hand one frame at a time.
		StandIn.SetMouseButton(0, true);
		StandIn.Step();
		StandIn.SetMousePosition(StandIn.ScreenPointOf(GameObject.Find("levelPreview0")) + new Vector2(-60, 0));
		StandIn.Step();
		StandIn.SetMouseButton(0, false);
		StandIn.Step();
		float released = X(0);
		StandIn.Step(5);
		// The previews keep moving after the release.
		Assert.True(X(0) < released - 0.1f);
		Run("wait 3");
		// After 3 s they have stopped, and 5 more frames do not move them.
		float stopped = Levels().transform.Find("levelPreview1").localPosition.x;
		StandIn.Step(5);
		Assert.Equal(stopped, Levels().transform.Find("levelPreview1").localPosition.x);
	}

	[Fact]
	public void OwnedLevelSkipsTheTutorialWhenItIsOffAndEscapeGoesBack()
	{
		ToMenu(0);
		// With the tutorial off, an owned level goes straight to Game. Escape from the selection
		// returns to the main menu.
		OptionsContainer.showTutorial = false;
		Run("click Start", "key Escape");
		Assert.True(Active("MainMenu") && !Active("LevelSelection"));
		Run("click Start", "click levelPreview0");
		Assert.Equal("Game", StandIn.SceneName);
	}
}
