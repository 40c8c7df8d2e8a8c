// The part of the engine's scene files and build settings: the scenes Splash, MainMenu and Gameplay,
// built in code with every object the scripts reference, and fields set as an inspector would.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

/// <summary>
/// Builders for the scenes, keyed by name in Engine.Scenes. Engine.Load runs a builder with its
/// building flag set, so no Awake or OnEnable fires until the whole scene exists and its roots are
/// woken.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// This must run before the first Engine.Load, which looks the name up in Engine.Scenes and
	/// throws KeyNotFoundException for a name never registered. The bundle identifier goes on a
	/// static singleton, so it outlives scene loads and feeds both URL builders.
	/// </summary>
	public static void Register()
	{
		Engine.Scenes["Splash"] = () => Make<GameSplash>("Splash").videoName = "intro.mp4";
		Engine.Scenes["MainMenu"] = BuildMainMenu;
		Engine.Scenes["Gameplay"] = BuildGameplay;
		ConsoliAds.Instance.bundleIdentifier = "com.pelderix.prisonbus";
	}

	/// <summary>
	/// A new object starts at the world origin, and SetParent keeps its world position, so under a
	/// moved parent it gets the opposite local offset. For example, a child made under Level2,
	/// which sits at x 1000, gets local x -1000. Parenting comes before SetActive so that
	/// activeInHierarchy already reflects the parent when the state changes.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent?.transform);
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// AddComponent asks the engine to enable a behaviour, which it skips while building, so Awake
	/// runs only when Load wakes the finished scene.
	/// </summary>
	static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() => Make(name, parent, active).AddComponent<T>();

	static void BuildMainMenu()
	{
		MainMenu menu = Make<MainMenu>("MainMenu");
		menu.policies = new MainMenu.PrivacyPolicies();
		Screens screens = menu.allScreens = new Screens { MAINMENU = new Screens.Main { settings = new Screens.Main.SettingsClass() } };
		GameObject canvas = screens.MainCanvas = Make("MainCanvas");
		// One dialog object is held by both the menu's field and the settings' field, so showing
		// it through either shows the same dialog.
		screens.MAINMENU.rateUsDialogObj = screens.MAINMENU.settings.RateUsDialog = Make("RateUsDialog", canvas, false);
		screens.MAINMENU.aboutUsDialogObj = Make("AboutUsDialog", canvas, false);
		Screens.Main.SettingsClass settings = screens.MAINMENU.settings;
		settings.RemoveAds = Make("RemoveAds", canvas);
		settings.Settings = Make("Settings", canvas, false);
		settings.musicSlider = Make<Slider>("MusicSlider", settings.Settings);
		settings.soundSlider = Make<Slider>("SoundSlider", settings.Settings);

		Screens.Level levels = screens.LEVELSELECTION = new Screens.Level { levelSelectionObj = Make("LevelSelection", canvas, false) };
		levels.levels = Make("Levels", levels.levelSelectionObj);
		for (int i = 1; i <= 10; i++)
			Make("Lock", Make<Button>("Level" + i, levels.levels).gameObject);
		levels.UnlockAllLevels = Make("UnlockAllLevels", levels.levelSelectionObj);

		// VehicleSelection and LoadingScreen are hidden roots outside the canvas. Of the four
		// vehicle bodies below, only Vehicle1 starts active.
		GameObject selection = Make("VehicleSelection", null, false);
		Screens.Vehicle vehicles = screens.VEHICLESELECTION = new Screens.Vehicle { vehicleSelectionObj = selection, Vehicles = Make("Vehicles", selection) };
		for (int i = 1; i <= 4; i++)
			Make("Vehicle" + i, vehicles.Vehicles, i == 1);
		// Costs go by vehicle index, and only the free first vehicle starts unlocked.
		vehicles.vehicleManager = new[] { 0, 12000, 15000, 20000 }
			.Select(cost => new Screens.Vehicle.VehicleManager { cost = cost, isUnlocked = cost == 0 }).ToArray();
		vehicles.unlockVehicle = Make("UnlockVehicle", selection);
		vehicles.unlockAllVehicle = Make("UnlockAllVehicles", selection);
		vehicles.PreviousVehicleButton = Make("PreviousVehicle", selection);
		vehicles.NextVehicleButton = Make("NextVehicle", selection);
		vehicles.vehicleCostText = Make<Text>("VehicleCost", selection);
		screens.loadingScreenObj = Make("LoadingScreen", null, false);

		menu.InAppSheet = Make("InAppSheet", null, false);
		menu.pelderixInApp = Make<PELDERIXInAppPurchases>("InAppPurchases");
		// Each full product ID is the prefix plus a suffix. restorePurchases answers these SKUs in
		// this order, and only an ID placed in Owned is answered as bought.
		menu.pelderixInApp.SKUS = new[] { "removeads", "unlockalllevels", "unlockallvehicles" }
			.Select(id => new PELDERIXInAppPurchases.SKU { ID = "com.pelderix.prisonbus." + id }).ToArray();
		menu.soundManager = Make<MainMenuSoundManager>("MenuSound");
		// Both audio sources are children of MenuSound, so they wake and hide with it.
		menu.soundManager.MusicSource = Make<AudioSource>("MenuMusic", menu.soundManager.gameObject);
		menu.soundManager.SoundSource = Make<AudioSource>("MenuSounds", menu.soundManager.gameObject);
	}

	static void BuildGameplay()
	{
		Gameplay game = Make<Gameplay>("Gameplay");
		game.dialogs = new Dialogs
		{
			PauseMenu = Make("PauseMenu", null, false),
			levelComplete = Make("LevelComplete", null, false),
			levelFailed = Make("LevelFailed", null, false),
			loadingScreen = Make("LoadingScreen", null, false),
			levelObjective = Make("LevelObjective", null, false),
		};
		game.objectiveText = Make<Text>("ObjectiveText", game.dialogs.levelObjective);
		game.GameplayButtons = Make("GameplayButtons");
		game.GameObjectsToHide = new[] { Make("Map"), Make("Controls") };
		game.SirenON = new Sprite { name = "SirenOn" };
		game.SirenOFF = new Sprite { name = "SirenOff" };
		game.Siren = Make<Image>("Siren", game.GameplayButtons).gameObject;
		game.Siren.GetComponent<Image>().sprite = game.SirenON;

		// Ten levels of three checkpoints; only Level2 is timed, short enough to fail.
		game.levels = new Level[10];
		for (int i = 0; i < 10; i++)
		{
			GameObject level = Make("Level" + (i + 1));
			level.transform.position = new Vector3(i * 1000, 0, 0);
			GameObject checkPoints = Make("Checkpoints", level);
			for (int c = 1; c <= 3; c++)
			{
				Checkpoint checkpoint = Make<Checkpoint>("Checkpoint" + c, checkPoints);
				checkpoint.transform.localPosition = new Vector3(0, 0, c * 100);
				Make("Area", checkpoint.gameObject);
				Make("Marker", checkpoint.gameObject);
			}
			game.levels[i] = new Level { levelObject = level, startingLocation = Make("Start", level).transform, checkPoints = checkPoints, levelTime = i == 1 ? 10 : -100 };
		}

		// The bus prefab, kept under an inactive holder; Gameplay spawns a copy of it.
		Bus bus = Make<Bus>("Bus", Make("Prefabs", null, false));
		// Because the holder is inactive, the prefab is never woken or updated and GameObject.Find
		// skips it. The copy from Instantiate has no parent and keeps its own active flag, so it
		// is live and woken at once.
		GameObject prefab = bus.gameObject;
		prefab.AddComponent<RCC_CarControllerV3>();
		prefab.AddComponent<Rigidbody>();
		BusSelection body = prefab.AddComponent<BusSelection>();
		Make("CameraTarget", prefab);
		// The enter command in Program finds this object by the name Collider, which matches only
		// an active spawned copy.
		Make<Collider>("Collider", prefab);
		body.Bus12 = Make("Bus12", prefab);
		body.Bus1Mesh = Make("Bus1Mesh", body.Bus12);
		body.Bus2Mesh = Make("Bus2Mesh", body.Bus12);
		body.Bus12Tires = Make("Bus12Tires", prefab);
		body.Bus34 = Make("Bus34", prefab);
		body.Bus3Mesh = Make("Bus3Mesh", body.Bus34);
		body.Bus4Mesh = Make("Bus4Mesh", body.Bus34);
		body.Bus34Tires = Make("Bus34Tires", prefab);
		// Entering prisoners are numbered 1 and 2, exiting ones 3 and 4.
		bus.EnteringPrisoners = Prisoners("EnteringPrisoners", prefab, 1);
		bus.ExitingPrisoners = Prisoners("ExitingPrisoners", prefab, 3);
		bus.CutSceneCamera = Make("CutSceneCamera", prefab, false).transform;
		// All four entries are the same prefab, so every vehicle index spawns the same bus
		// hierarchy.
		game.Vehicles = new[] { prefab, prefab, prefab, prefab };

		SoundManager sound = Make<SoundManager>("SoundManager");
		sound.MusicAudioSource = Make<AudioSource>("Music", sound.gameObject);
		sound.SirenAudioSource = Make<AudioSource>("SirenSound", sound.gameObject);
		// PlayMusic indexes this array: 0 is Menu, 1 Drive, 2 Failed, 3 Complete.
		sound.MusicClips = new[] { "Menu", "Drive", "Failed", "Complete" }.Select(clip => new AudioClip { name = clip }).ToArray();

		SmoothFollow follow = Make<SmoothFollow>("Camera");
		// The damping fields are non-public, so they are set by reflection, as an inspector would.
		// A renamed field makes GetField return null and SetValue throw.
		foreach (string damping in new[] { "rotationDamping", "heightDamping" })
			typeof(SmoothFollow).GetField(damping, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(follow, 3f);

		DoorManager gate = Make<DoorManager>("Gate");
		gate.DoorLeft = Make<Animator>("DoorLeft", gate.gameObject);
		gate.DoorRight = Make<Animator>("DoorRight", gate.gameObject);
		gate.DoorLeft.enabled = gate.DoorRight.enabled = false;

		GameObject banner = Make<DisableAnimation>("Banner").gameObject;
		banner.AddComponent<Text>().text = "Take the prisoners to every checkpoint";
		banner.AddComponent<Animator>();
	}

	/// <summary>
	/// Makes two prisoners, numbered first and first + 1, at local x equal to that number and z -2.
	/// PrisonerReset records that pose on Awake, which for a spawned copy runs after the pose has
	/// been copied.
	/// </summary>
	static Transform Prisoners(string name, GameObject bus, int first)
	{
		GameObject group = Make(name, bus);
		for (int i = first; i < first + 2; i++)
		{
			GameObject prisoner = Make<Prisoner>("Prisoner" + i, group).gameObject;
			prisoner.transform.localPosition = new Vector3(i, 0, -2);
			prisoner.AddComponent<PrisonerReset>();
		}
		return group.transform;
	}
}
