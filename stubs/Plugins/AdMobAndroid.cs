// Stand-in for the AdMob Android plug-in (ad service): no ads are served; each call prints and the
// banner's and the interstitial's states are kept for the host and the tests to read.
using UnityEngine;

public enum AdMobAndroidAd
{
	phone320x50
}

public enum AdMobAdPlacement
{
	BottomCenter
}

public class AdMobAndroid
{
	public static bool initialised;
	public static bool bannerCreated;
	public static bool bannerHidden;
	public static bool interstitialRequested;
	public static int interstitialsShown;

	public static void init(string publisherId)
	{
		Debug.Log("AdMob init " + publisherId);
		initialised = true;
	}

	public static void createBanner(string unitId, AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		Debug.Log("AdMob createBanner " + type + " " + placement);
		bannerCreated = true;
		bannerHidden = false;
	}

	public static void hideBanner(bool hide)
	{
		Debug.Log("AdMob hideBanner " + hide);
		bannerHidden = hide;
	}

	public static void requestInterstital(string unitId)
	{
		Debug.Log("AdMob requestInterstital");
		interstitialRequested = true;
	}

	// Ready once requested; showing it uses the request up.
	public static bool isInterstitalReady()
	{
		return interstitialRequested;
	}

	public static void displayInterstital()
	{
		Debug.Log("AdMob displayInterstital");
		interstitialRequested = false;
		interstitialsShown++;
	}
}
