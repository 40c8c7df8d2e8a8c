/// <summary>
/// Holds shared strings for scene names, tags and stored-data keys, plus the Vehicle enum. The
/// fields are static but not readonly, so any code can reassign them at runtime.
/// </summary>
public static class GameConstants
{
	#region Scene Names
	/// <summary>
	/// Must match scene names in the build.
	/// </summary>
	public static string MainMenuScene = "MainMenu";
	public static string GamePlayScene = "Gameplay";
	#endregion Scene Names

	#region Tags
	public static string MapTag = "MapCanvas";
	#endregion Tags

	#region save data
	/// <summary>
	/// Where these strings serve as keys for stored values, changing one leaves data saved under
	/// the old key unreachable.
	/// </summary>
	public static string RateUsCounter = "RateUsCounter";
	public static string UserHasRatedBefore = "UserRated";
	public static string PlayerTag = "Player";
	public static string LevelSelected = "LevelSelected";
	public static string BunnyHop = "bunnyhop";
	public static string BackFlip360 = "backflip360";
	public static string BikeRiderTag = "Rider";
	public static string Sound = "Sound";
	public static string Music = "Music";
	public static string MapCamera = "MapCamera";
	public static string VehicleSelected = "VehicleSelected";
	public static string LevelsUnlocked = "LevelsUnlocked";
	public static string VehiclesUnlocked = "VehiclesUnlocked";
	public static string RemoveAds = "RemoveAds";
	public static string RateUs = "RateUs";
	public static string PointsTag = "Points";
	public static string CutSceneCamera = "CutSceneCamera";
	public static string PrisonersTag = "Prisoners";
	/// <summary>
	/// SmallBus and BigBus take the default underlying values 0 and 1.
	/// </summary>
	public enum Vehicle { SmallBus, BigBus }
	public static string XP = "XP";
	public static string BusNumber = "BUS";
	#endregion save data

}
