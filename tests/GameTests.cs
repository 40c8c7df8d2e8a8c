/*
 * Drives the game's scenes through xUnit: each test loads a scene with Engine.Load, feeds it text
 * commands through Program.Command, and then checks objects found by name, PlayerPrefs values and
 * the lines written to Console. The constructor resets the shared static state before every test,
 * and the Menu and Play helpers bring a scene to a known starting point. Parallel runs are turned
 * off for the assembly because the tests share PlayerPrefs, static fields and the redirected
 * Console output.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the example's scenes and types the commands a player would, then reads the
/// objects, PlayerPrefs and printed lines.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Holds everything written to Console since this test's constructor ran. Assertions search its
	/// text for tagged lines such as "[ad] ..." or "[open] ...".
	/// </summary>
	readonly StringWriter printed = new StringWriter();

	/// <summary>
	/// xUnit builds a new instance for each test, so this reset runs before every test.
	/// </summary>
	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		// With no owned IDs, each purchase reports "Canceled" until a test adds IDs to Owned.
		PELDERIXInAppPurchases.Owned.Clear();
		// This static flag would otherwise carry over from the previous test.
		Bus.prisonersSeated = false;
		System.Console.SetOut(printed);
		Scenes.Register();
	}

	/// <summary>
	/// Commands run strictly in order, so a "wait" only affects the commands that follow it.
	/// </summary>
	static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Program.Command(command);
	}

	static GameObject Find(string name) => GameObject.Find(name);
	/// <summary>
	/// This relies on GameObject.Find returning null for an object that is missing or inactive.
	/// </summary>
	static bool Active(string name) => GameObject.Find(name) != null;

	/// <summary>
	/// Runs one Engine.Frame after loading and before looking up the MainMenu component.
	/// </summary>
	static MainMenu Menu()
	{
		Engine.Load("MainMenu");
		Engine.Frame();
		return Object.FindObjectOfType<MainMenu>();
	}

	/// <summary>
	/// Writes both indices before loading, because the loaded scene reads them. For example, level
	/// 0 with vehicle 0 shows Level1 and Bus1Mesh. The 1.1 s wait lets the objective dialog appear
	/// so that it can then be hidden.
	/// </summary>
	static Gameplay Play(int level, int vehicle)
	{
		PlayerPrefs.SetInt(GameConstants.LevelSelected, level);
		PlayerPrefs.SetInt(GameConstants.VehicleSelected, vehicle);
		Engine.Load("Gameplay");
		Do("wait 1.1", "Gameplay HideObjectiveDialog");
		return Object.FindObjectOfType<Gameplay>();
	}

	/// <summary>
	/// Each 3 s wait lets a checkpoint's scene finish and reveal the next checkpoint. The final 5 s
	/// lets the completion screen appear.
	/// </summary>
	static void ReachAllCheckpoints() => Do("enter Checkpoint1", "wait 3", "enter Checkpoint2", "wait 3", "enter Checkpoint3", "wait 3", "wait 5");

	/// <summary>Browses every vehicle from LevelSelected on; true when any shows the lock panel.</summary>
	static bool AnyVehicleLocked()
	{
		// Checks the first vehicle and the three reached by NextVehicle, four in all. The |= keeps
		// the result true once any of them is locked.
		Do("MainMenu LevelSelected 0");
		bool locked = Active("UnlockVehicle");
		for (int i = 1; i < 4; i++)
		{
			Do("MainMenu NextVehicle");
			locked |= Active("UnlockVehicle");
		}
		return locked;
	}

	[Fact]
	public void SplashPlaysTheMovieAndLoadsTheMenu()
	{
		Engine.Load("Splash");
		// After 0.2 s, the movie line has been printed and the menu scene is active.
		Do("wait 0.2");
		Assert.Contains("[movie] intro.mp4", printed.ToString());
		Assert.True(Active("MainMenu"));
	}

	[Fact]
	public void MenuOpeningAppliesTheStoredState()
	{
		PlayerPrefs.SetInt(GameConstants.RemoveAds, 1);
		PlayerPrefs.SetInt(GameConstants.LevelsUnlocked, 3);
		PlayerPrefs.SetFloat(GameConstants.Music, 0.5f);
		MainMenu menu = Menu();
		Do("wait 2.1", "MainMenu PlayGame");
		Assert.Contains("[ad] banner", printed.ToString());
		Assert.False(Active("RemoveAds") || menu.allScreens.VEHICLESELECTION.unlockVehicle.activeSelf);
		Assert.True(Active("UnlockAllLevels"));
		Transform levels = Find("Levels").transform;
		// With LevelsUnlocked at 3, levels 0 to 2 are open. Child 2 hides its lock and stays
		// interactable, while child 3 keeps its lock.
		Assert.False(levels.GetChild(2).GetChild(0).gameObject.activeSelf);
		Assert.True(levels.GetChild(3).GetChild(0).gameObject.activeSelf);
		Assert.True(levels.GetChild(2).GetComponent<Button>().interactable);
		Assert.False(levels.GetChild(3).GetComponent<Button>().interactable);
		Assert.Equal(0.5f, Find("MenuMusic").GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void RateUsPromptsOnEveryThirdVisitUntilRated()
	{
		bool[] shown = new bool[6];
		for (int visit = 0; visit < 6; visit++)
		{
			Menu();
			Do("wait 1.1");
			// Only the third visit prompts. Rating on that visit keeps visits four to six from
			// prompting again.
			shown[visit] = Active("RateUsDialog");
			if (shown[visit])
				Do("MainMenu RateUs");
		}
		Assert.Equal(new[] { false, false, true, false, false, false }, shown);
	}

	[Fact]
	public void MenuDialogsAndLinks()
	{
		Menu();
		// RateUs stores 1 under RateUs. Each dialog command toggles its dialog: the first call
		// opens it and the second, at 145, closes it.
		Do("MainMenu RateUs", "MainMenu MoreApps", "MainMenu PrivacyPolicy", "MainMenu AboutUsDialog", "MainMenu RateUsDialog");
		Assert.Contains("[open] market://details?id=com.pelderix.prisonbus", printed.ToString());
		Assert.Contains("[open] market://search?q=pub:com.pelderix.prisonbus", printed.ToString());
		Assert.Contains("[open] http://studio-a.example/privacy/", printed.ToString());
		Assert.Equal(1, PlayerPrefs.GetInt(GameConstants.RateUs));
		Assert.True(Active("AboutUsDialog") && Active("RateUsDialog"));
		Do("MainMenu AboutUsDialog", "MainMenu RateUsDialog");
		Assert.False(Active("AboutUsDialog") || Active("RateUsDialog"));
	}

	[Theory]
	[InlineData("com.vg.prisonbus", "[open] http://studio-c.example/privacy/")]
	[InlineData("org.other.prisonbus", null)]
	public void PrivacyLinkIsChosenByBundleId(string bundle, string opened)
	{
		Menu();
		// Set after Menu(), just before the command that reads it. A bundle id that matches no
		// case opens nothing.
		ConsoliAds.Instance.bundleIdentifier = bundle;
		Do("MainMenu PrivacyPolicy");
		// Takes the first "[open]" line, or null when none exists. TrimEnd removes the '\r' left
		// behind when a "\r\n" newline is split on '\n'.
		Assert.Equal(opened, printed.ToString().Split('\n').FirstOrDefault(line => line.StartsWith("[open]"))?.TrimEnd());
	}

	[Fact]
	public void SettingsShowStoreAndApplyVolumes()
	{
		PlayerPrefs.SetFloat(GameConstants.Music, 0.4f);
		Menu();
		Do("MainMenu SettingsClicked");
		Assert.Equal(0.4f, Find("MusicSlider").GetComponent<Slider>().value);
		// Sound has no stored value, so its slider shows the default of 1.
		Assert.Equal(1f, Find("SoundSlider").GetComponent<Slider>().value);
		// toggleMusic stores and applies the slider's value. The first toggleSound switches sound
		// to 0, and the second, at 173, switches it back to 1.
		Do("MusicSlider SetValueWithoutNotify 0.7", "MainMenu toggleMusic", "MainMenu toggleSound");
		Assert.Equal(0.7f, PlayerPrefs.GetFloat(GameConstants.Music));
		Assert.Equal(0.7f, Find("MenuMusic").GetComponent<AudioSource>().volume);
		Assert.Equal(0f, PlayerPrefs.GetFloat(GameConstants.Sound, 1));
		Assert.Equal(0f, Find("MenuSounds").GetComponent<AudioSource>().volume);
		Do("MainMenu toggleSound", "MainMenu HideSettings");
		Assert.Equal(1f, Find("MenuSounds").GetComponent<AudioSource>().volume);
		Assert.False(Active("Settings"));
	}

	[Fact]
	public void LevelSelectionOpensVehicleSelectionAndGoesBack()
	{
		Menu();
		Do("MainMenu PlayGame", "MainMenu LevelSelected 4");
		Assert.Equal(4, PlayerPrefs.GetInt(GameConstants.LevelSelected));
		Assert.True(Active("VehicleSelection"));
		Assert.False(Active("MainCanvas"));
		Do("MainMenu BackToLevelSelection");
		Assert.True(Active("LevelSelection"));
		Assert.False(Active("VehicleSelection"));
		Do("MainMenu Back");
		Assert.False(Active("LevelSelection"));
		// Going back from level selection prints interstitial 1.
		Assert.Contains("[ad] interstitial 1", printed.ToString());
	}

	[Fact]
	public void BrowsingVehiclesShowsLockCostAndArrows()
	{
		Menu();
		Do("MainMenu LevelSelected 0", "MainMenu PreviousVehicle");
		// At the first vehicle, the previous arrow is hidden.
		Assert.False(Active("PreviousVehicle"));
		Do("MainMenu NextVehicle", "MainMenu NextVehicle", "MainMenu NextVehicle", "MainMenu NextVehicle");
		Assert.True(Active("Vehicle4") && Active("UnlockVehicle"));
		Assert.False(Active("Vehicle3") || Active("NextVehicle"));
		// At the last vehicle, the next arrow is hidden and the cost shows. The vehicle before it
		// costs 15,000.
		Assert.Equal("20,000 Coins", Find("VehicleCost").GetComponent<Text>().text);
		Do("MainMenu PreviousVehicle");
		Assert.Equal("15,000 Coins", Find("VehicleCost").GetComponent<Text>().text);
		Assert.True(Active("NextVehicle"));
	}

	[Fact]
	public void VehicleSelectedLoadsGameplayWithTheShownBus()
	{
		Menu();
		// Reopening vehicle selection starts again at the first vehicle, so one NextVehicle shows
		// Vehicle2.
		Do("MainMenu LevelSelected 0", "MainMenu NextVehicle", "MainMenu NextVehicle", "MainMenu NextVehicle", "MainMenu BackToLevelSelection");
		Do("MainMenu LevelSelected 2", "MainMenu NextVehicle");
		Assert.True(Active("Vehicle2"));
		Assert.False(Active("Vehicle4"));
		Do("MainMenu VehicleSelected");
		// Vehicle names count from 1 and the stored index from 0. So Vehicle2 stores 1, which
		// loads Bus2Mesh, and level 2 loads Level3.
		Assert.Equal(1, PlayerPrefs.GetInt(GameConstants.VehicleSelected));
		Assert.True(Active("LoadingScreen"));
		Do("wait 0.2");
		Assert.True(Active("Level3") && Active("Bus2Mesh"));
	}

	[Fact]
	public void PurchasesAreCanceledUnlessOwned()
	{
		MainMenu menu = Menu();
		// Nothing is owned here, so the purchase is canceled and RemoveAds stays visible.
		Do("MainMenu InAppButtonClicked 0");
		Assert.Contains("Remove Ads InApp Canceled", printed.ToString());
		Assert.True(Active("RemoveAds"));
		Assert.False(Active("InAppSheet"));
		PELDERIXInAppPurchases.Owned.Add(menu.pelderixInApp.SKUS[0].ID);
		// Owning SKU 0 and restoring stores RemoveAds. From then on, not a single "[ad]" line
		// appears, even for Back, which elsewhere prints an interstitial.
		Do("MainMenu RestorePurchases", "MainMenu Back");
		Assert.Contains("Unlock All(Levels) InApp Canceled", printed.ToString());
		Assert.False(Active("RemoveAds"));
		Assert.Equal(1, PlayerPrefs.GetInt(GameConstants.RemoveAds));
		Assert.DoesNotContain("[ad]", printed.ToString());
	}

	[Fact]
	public void UnlockAllPurchasesHoldNowAndAfterARestart()
	{
		MainMenu menu = Menu();
		foreach (PELDERIXInAppPurchases.SKU sku in menu.pelderixInApp.SKUS)
			PELDERIXInAppPurchases.Owned.Add(sku.ID);
		// With every SKU owned, buttons 1 and 2 unlock all 10 levels and every vehicle.
		Do("MainMenu InAppButtonClicked 1", "MainMenu InAppButtonClicked 2");
		Assert.Equal(10, PlayerPrefs.GetInt(GameConstants.LevelsUnlocked));
		Assert.False(AnyVehicleLocked());
		// Reloading the menu rebuilds it from PlayerPrefs, which shows that the unlocks persist.
		menu = Menu();
		Assert.False(AnyVehicleLocked());
		Assert.False(menu.allScreens.VEHICLESELECTION.unlockAllVehicle.activeSelf || menu.allScreens.LEVELSELECTION.UnlockAllLevels.activeSelf);
	}

	[Fact]
	public void EscapeInTheMenuShowsAnAd()
	{
		Menu();
		Do("key Escape");
		Assert.Contains("[ad] interstitial 1", printed.ToString());
	}

	[Theory]
	[InlineData(1, 12.5f)]
	[InlineData(2, 18f)]
	public void GameplayOpensTheChosenLevelWithTheChosenBus(int vehicle, float distance)
	{
		PlayerPrefs.SetInt(GameConstants.LevelSelected, 4);
		PlayerPrefs.SetInt(GameConstants.VehicleSelected, vehicle);
		Engine.Load("Gameplay");
		Do("wait 1.1");
		// While the objective dialog is open, time is almost stopped.
		Assert.True(Active("LevelObjective") && Time.timeScale < 0.001f);
		Do("Gameplay HideObjectiveDialog", "wait 2.1");
		Assert.Contains("[ad] banner", printed.ToString());
		Assert.True(Active("Level5") && Active("Checkpoint1") && Active("Bus" + (vehicle + 1) + "Mesh"));
		Assert.False(Active("Level1") || Active("Checkpoint2"));
		// Only vehicle index 2 and up has Bus34 and a siren.
		Assert.Equal(vehicle >= 2, Active("Bus34"));
		Assert.Equal(vehicle >= 2, Active("Siren"));
		Gameplay game = Object.FindObjectOfType<Gameplay>();
		Transform bus = game.CurrentBus.transform;
		Assert.Equal(game.levels[4].startingLocation.position, bus.position);
		Vector3 offset = Find("Camera").transform.position - bus.GetChild(0).position;
		// Measures the camera's distance from the bus's first child in the horizontal plane only,
		// ignoring height, to three decimal places. Vehicle 1 gives 12.5 and vehicle 2 gives 18.
		Assert.Equal(distance, System.Math.Sqrt(offset.x * offset.x + offset.z * offset.z), 3);
	}

	[Fact]
	public void CheckpointsBoardThenDropPrisonersAndRevealTheNext()
	{
		Play(0, 0);
		Do("enter Checkpoint1");
		// Entering a checkpoint slows time to 0.9, makes the bus kinematic and starts the cut
		// scene.
		Assert.Equal(0.9f, Time.timeScale);
		Assert.True(Active("CutSceneCamera") && Active("Prisoner1") && Active("Area"));
		Assert.False(Active("Marker") || Active("Prisoner3"));
		Bus bus = Object.FindObjectOfType<Bus>();
		Assert.True(bus.GetComponent<Rigidbody>().isKinematic);
		// Moving the first prisoner away shows that, at 298, its position is set again to (1, 0,
		// -2) rather than left as it was.
		bus.EnteringPrisoners.GetChild(0).localPosition = new Vector3(5, 0, 5);
		Do("wait 3");
		Assert.False(Active("Checkpoint1") || Active("CutSceneCamera") || Active("Prisoner1") || bus.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(new Vector3(1, 0, -2), bus.EnteringPrisoners.GetChild(0).localPosition);
		Assert.True(Active("Checkpoint2"));
		Assert.Equal(1, Time.timeScale);
		Do("enter Checkpoint2");
		// Checkpoint2 seats a different group: Prisoner3 appears and Prisoner1 is gone.
		Assert.True(Active("Prisoner3"));
		Assert.False(Active("Prisoner1"));
	}

	[Fact]
	public void CompletingTheLevelUnlocksTheNextAndNextLevelLoadsIt()
	{
		Play(0, 0);
		ReachAllCheckpoints();
		Assert.True(Active("LevelComplete"));
		Assert.False(Active("GameplayButtons"));
		// Finishing level 0 raises LevelsUnlocked to 2.
		Assert.Equal(2, PlayerPrefs.GetInt(GameConstants.LevelsUnlocked));
		Assert.Equal("Complete", Find("Music").GetComponent<AudioSource>().clip.name);
		Assert.Contains("[ad] interstitial 3", printed.ToString());
		Do("Gameplay NextLevelClicked", "wait 1.5");
		Assert.True(Active("Level2"));
		PlayerPrefs.SetInt(GameConstants.LevelsUnlocked, 10);
		Play(9, 0);
		ReachAllCheckpoints();
		// At the last level the count stays at 10, and NextLevel loads Level10 again.
		Assert.Equal(10, PlayerPrefs.GetInt(GameConstants.LevelsUnlocked));
		Do("Gameplay NextLevelClicked", "wait 1.5");
		Assert.True(Active("Level10") && Active("Bus(Clone)"));
	}

	[Fact]
	public void ReplayingAnEarlierLevelUnlocksNothing()
	{
		PlayerPrefs.SetInt(GameConstants.LevelsUnlocked, 3);
		Play(0, 0);
		ReachAllCheckpoints();
		Assert.True(Active("LevelComplete"));
		// Finishing an earlier level never lowers or raises a higher stored count.
		Assert.Equal(3, PlayerPrefs.GetInt(GameConstants.LevelsUnlocked));
	}

	[Fact]
	public void SuccessWinsOverFailureInTheSameFrame()
	{
		Gameplay game = Play(1, 0);
		game.levelFailed = true;
		// When success and failure are both set, only completion shows.
		game.levels[1].objectiveCompleted = true;
		Do("wait 5");
		Assert.True(Active("LevelComplete"));
		Assert.False(Active("LevelFailed"));
	}

	[Fact]
	public void OnlyATimedLevelFailsAndOnlyOnFullSpeedTime()
	{
		Play(0, 0);
		Do("wait 12");
		Assert.False(Active("LevelFailed"));
		Play(1, 0);
		// Time spent paused does not count toward the limit. The level fails only after resuming
		// and waiting 15 s.
		Do("Gameplay PauseButtonPressed", "wait 12", "Gameplay ResumeButtonPressed");
		Assert.False(Active("LevelFailed"));
		Do("wait 15");
		Assert.True(Active("LevelFailed"));
		Assert.Equal("Failed", Find("Music").GetComponent<AudioSource>().clip.name);
	}

	[Fact]
	public void PauseHidesTheControlsUntilResume()
	{
		Play(0, 0);
		Do("Gameplay PauseButtonPressed");
		Assert.True(Active("PauseMenu"));
		Assert.False(Active("Map") || Active("GameplayButtons"));
		// Pausing prints interstitial 3 and hides the map and buttons.
		Assert.Contains("[ad] interstitial 3", printed.ToString());
		Do("Gameplay ResumeButtonPressed");
		Assert.True(Active("Map"));
		Assert.False(Active("PauseMenu"));
	}

	[Fact]
	public void RestartAndHomeShowLoadingThenLoad()
	{
		Gameplay game = Play(0, 0);
		Do("enter Checkpoint1", "wait 3", "Gameplay RestartClicked");
		Assert.True(Active("LoadingScreen"));
		Do("wait 1.3");
		// After restarting, the scene holds a new Gameplay instance. Its Checkpoint1 seats
		// Prisoner1 again.
		Assert.NotSame(game, Object.FindObjectOfType<Gameplay>());
		Do("enter Checkpoint1");
		Assert.True(Active("Prisoner1"));
		Do("Gameplay PauseButtonPressed", "Gameplay HomeClicked", "wait 1.5");
		Assert.True(Active("MainMenu"));
	}

	[Fact]
	public void SirenSwapsTheSpriteAndMutes()
	{
		Play(0, 2);
		Do("Gameplay SirenPressed");
		// Each press toggles the sprite and the mute together.
		Assert.Equal("SirenOff", Find("Siren").GetComponent<Image>().sprite.name);
		Assert.True(Find("SirenSound").GetComponent<AudioSource>().mute);
		Do("Gameplay SirenPressed");
		Assert.Equal("SirenOn", Find("Siren").GetComponent<Image>().sprite.name);
		Assert.False(Find("SirenSound").GetComponent<AudioSource>().mute);
	}

	[Fact]
	public void GateOpensOnlyForTheBusCollider()
	{
		Play(0, 0);
		// A collider that doesn't belong to the bus leaves the doors shut. Entering the gate with
		// the bus, at 406, enables both door animators.
		Find("Gate").SendMessage("OnTriggerEnter", Find("Map").AddComponent<Collider>());
		Assert.False(Find("DoorLeft").GetComponent<Animator>().enabled);
		Do("enter Gate");
		Assert.True(Find("DoorLeft").GetComponent<Animator>().enabled && Find("DoorRight").GetComponent<Animator>().enabled);
	}

	[Fact]
	public void AnimationEventDisablesTheBannerAnimator()
	{
		Play(0, 0);
		// Calls the animation-event method directly and checks that it turns off the Banner's
		// Animator.
		Do("Banner DisableMeAnim");
		Assert.False(Find("Banner").GetComponent<Animator>().enabled);
	}

	[Fact]
	public void GameplayRateUsOpensTheStore()
	{
		Play(0, 0);
		// The gameplay RateUs opens the same store link as the menu's RateUs.
		Do("Gameplay RateUs");
		Assert.Contains("[open] market://details?id=com.pelderix.prisonbus", printed.ToString());
	}
}
