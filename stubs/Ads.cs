// Stand-in for the outside ad SDK: prints what would show. After removeAds no ad shows, on later
// starts too (the SDK keeps that in its own PlayerPrefs key).
using UnityEngine;

public class ConsoliAds
{
	public static ConsoliAds Instance = new ConsoliAds();
	public string bundleIdentifier = "";

	public string RateUsURL() => "market://details?id=" + bundleIdentifier;
	public string MoreFunURL() => "market://search?q=pub:" + bundleIdentifier;
}

public static class ConsoliPELDERIXUtills
{
	const string AdsRemoved = "ConsoliAds.AdsRemoved";

	public static void showBanner() => Show("banner");
	public static void showAd(int id) => Show("interstitial " + id);
	public static void logScreen(string screen) => Debug.Log("[screen] " + screen);
	public static void removeAds() => PlayerPrefs.SetInt(AdsRemoved, 1);

	static void Show(string ad)
	{
		if (PlayerPrefs.GetInt(AdsRemoved) == 0)
			Debug.Log("[ad] " + ad);
	}
}

public static class PELDERIXLoopmeAds
{
	/// <summary>This network has nothing to show here.</summary>
	public static bool showLoopmeAd() => false;
}
