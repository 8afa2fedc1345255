using UnityEngine;
using Xunit;
using static Harness;

// The menu screens through Play's scenes: init, main menu, options, tutorial, review, achievements menu.
public class MenuTests
{
	// Init, then the main menu (3 s later).
	static void ToMenu()
	{
		Harness.Start("Init");
		// The menu loads 3 s after Init; 3.1 s lands just past that switch.
		Run("wait 3.1");
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so this is false both for a missing object and
	/// for one that is switched off.
	/// </summary>
	static bool Active(string name) { return GameObject.Find(name) != null; }

	[Fact]
	public void InitLoadsOptionsThenMenuAfterThreeSeconds()
	{
		Harness.Start("Init");
		PlayerPrefs.SetFloat("VolumeMusic", 0.25f);
		PlayerPrefs.SetInt("ControlOption", (int)OptionsContainer.Controls.TouchControlTap);
		// 2.9 s stays just short of the 3 s switch; the later 0.2 s crosses it, so both sides of
		// the boundary are checked.
		Run("wait 2.9");
		Assert.Equal("Init", StandIn.SceneName);
		Assert.Equal(OptionsContainer.Controls.TouchControlTap, OptionsContainer.control);
		// A fresh save owns body 0 and not body 1.
		Assert.True(OptionsContainer.bodyOwned[0] && !OptionsContainer.bodyOwned[1]);
		Run("wait 0.2");
		Assert.Equal("Menu", StandIn.SceneName);
		// The saved music volume reaches the AudioSource on the object tagged Music once the menu
		// is up.
		Assert.Equal(0.25f, GameObject.FindWithTag("Music").audio.volume);
		Assert.Contains("Start", Program.Screen());
	}

	[Fact]
	public void EditedSaveResetsProgressHonestSaveIsKept()
	{
		ToMenu();
		OptionsContainer.credits = 700;
		OptionsContainer.upgrTierShield = 2;
		// Saving and then loading is a plain round trip: the 700 credits survive.
		OptionsContainer.SaveOptions();
		OptionsContainer.LoadOptions();
		Assert.Equal(700, OptionsContainer.credits);
		// Money is changed in PlayerPrefs without SaveOptions, so the next load finds the save
		// edited and zeroes credits, shield tier and the stored Money.
		PlayerPrefs.SetInt("Money", 999999);
		OptionsContainer.LoadOptions();
		Assert.Equal(0, OptionsContainer.credits);
		Assert.Equal(0, OptionsContainer.upgrTierShield);
		Assert.Equal(0, PlayerPrefs.GetInt("Money"));
	}

	[Fact]
	public void SegmentControlWithoutSensorFallsBackToKeyboard()
	{
		Harness.Start("Init");
		PlayerPrefs.SetInt("ControlOption", (int)OptionsContainer.Controls.SegmentControl);
		// No "user" command has been issued, so 0.1 s is enough for Segment control to be replaced
		// by keyboard.
		Run("wait 0.1");
		Assert.Equal(OptionsContainer.Controls.KeyboardControl, OptionsContainer.control);
	}

	[Fact]
	public void MainMenuFocusLinksAchievementsAndQuit()
	{
		ToMenu();
		// Hovering over Options gives it focus after two frames, with no click needed.
		StandIn.SetMousePosition(StandIn.ScreenPointOf(GameObject.Find("Options")));
		StandIn.Step(2);
		Assert.True(GameObject.Find("Options").GetComponent<ButtonScript>().hasFocus);
		// Each social button opens one URL, so two clicks make two.
		Run("click Facebook", "click VK");
		Assert.Equal(2, StandIn.OpenedUrls.Count);
		// An achievement counts as earned when its PlayerPrefs key holds 1.
		PlayerPrefs.SetInt("Achievement Reach stage 3", 1);
		Run("click Achievements");
		string screen = Program.Screen();
		Assert.Contains("Reach stage 3 - earned", screen);
		Assert.Contains("Race for 30 seconds - not earned", screen);
		Assert.False(Active("MainMenu"));
		Run("key Escape");
		Assert.True(Active("MainMenu") && !Active("AchievementsWindow"));
		// The shop takes about a second to come in. The camera moving forward past z -6 is checked
		// as its sign.
		Run("click Shop", "wait 1");
		Assert.True(Active("ShopContainer") && !Active("MainMenu"));
		Assert.True(GameObject.Find("MainCamera").transform.position.z > -6f);
		Run("key Escape", "wait 1", "click Start");
		Assert.True(Active("LevelSelection") && !Active("MainMenu"));
		// Quitting before ten minutes of play quits at once and stays in the Menu scene.
		Run("key Escape", "click Quit");
		Assert.True(StandIn.QuitRequested);
		Assert.Equal("Menu", StandIn.SceneName);
	}

	[Theory]
	[InlineData(0, "Review")]
	[InlineData(1, "Menu")]
	public void QuitOffersReviewAfterTenMinutesUnlessAsked(int asked, string scene)
	{
		ToMenu();
		PlayerPrefs.SetInt("AskedForReview", asked);
		// Ten minutes of real time in long frames, game time held (no physics steps to run).
		StandIn.FrameTime = 1f;
		Time.timeScale = 0f;
		Run("wait 600");
		Time.timeScale = 1f;
		StandIn.FrameTime = 1f / 60f;
		Run("click Quit");
		Assert.Equal(scene, StandIn.SceneName);
		Assert.Equal(asked == 1, StandIn.QuitRequested);
	}

	[Fact]
	public void OptionsControlsTutorialFacebookVolumesAndBack()
	{
		ToMenu();
		Run("click Options");
		// The screen ends with the names of the clickable objects in this order.
		Assert.EndsWith("names: Keyboard Touch Tap Segment Camera Tutorial FacebookLogin Back SoundVolume MusicVolume\n", Program.Screen());
		Run("click Keyboard");
		Assert.Equal(OptionsContainer.Controls.KeyboardControl, OptionsContainer.control);
		Run("click Tap");
		Assert.Equal((int)OptionsContainer.Controls.TouchControlTap, PlayerPrefs.GetInt("ControlOption"));
		Run("click Camera");
		Assert.Equal(OptionsContainer.Controls.CameraControl, OptionsContainer.control);
		// A user is placed before Segment is chosen, so the choice is not replaced by keyboard;
		// the tracker then takes user 1.
		Run("user 320 240", "click Segment", "wait 0.1");
		Assert.Equal(OptionsContainer.Controls.SegmentControl, OptionsContainer.control);
		Assert.Equal(1, SegmentationTracker.currentUser);
		Run("click Tutorial");
		// Clicking Tutorial turns it off from its default on and stores 0.
		Assert.Equal(0, PlayerPrefs.GetInt("Tutorial"));
		Assert.Contains("OFF", Program.Screen());
		Run("click FacebookLogin");
		Assert.True(FB.IsLoggedIn);
		Assert.Contains("Log out", Program.Screen());
		Run("click FacebookLogin");
		Assert.False(FB.IsLoggedIn);
		// Dragging the music slider 90 down clamps it at zero, both in the save and on the playing
		// music.
		Run("drag MusicVolume 0 -90");
		Assert.Equal(0f, PlayerPrefs.GetFloat("VolumeMusic"));
		Assert.Equal(0f, GameObject.FindWithTag("Music").audio.volume);
		Run("click SoundVolume");
		// A click on the sound slider gives about half volume, checked to two decimals.
		Assert.Equal(0.5f, OptionsContainer.volSound, 2);
		Run("click Back");
		Assert.True(Active("MainMenu") && !Active("OptionsMenu"));
		Run("click Options", "key Escape");
		Assert.True(Active("MainMenu"));
	}

	[Fact]
	public void TutorialSlidesThenTheRace()
	{
		Harness.Start("Tutorial");
		Run("wait 0.1");
		Assert.Contains("change lane", Program.Screen());
		// The first three slide clicks stay in the Tutorial scene; the fourth starts the race.
		Run("click Slide1", "click Slide2", "click Slide3");
		Assert.Contains("avoid obstacles", Program.Screen());
		Assert.Equal("Tutorial", StandIn.SceneName);
		Run("click Slide4");
		Assert.Equal("Game", StandIn.SceneName);
	}

	[Theory]
	[InlineData("Rate", 1, 1)]
	[InlineData("Later", 0, 0)]
	[InlineData("Never", 1, 0)]
	public void ReviewButtonsQuit(string button, int asked, int urls)
	{
		Harness.Start("Review");
		// Every button quits. Rate stores the ask and opens one URL, Later stores nothing, and
		// Never stores the ask without a URL.
		Run("wait 0.1", "click " + button);
		Assert.True(StandIn.QuitRequested);
		Assert.Equal(asked, PlayerPrefs.GetInt("AskedForReview"));
		Assert.Equal(urls, StandIn.OpenedUrls.Count);
	}
}
