/*
 * Static wrapper over the AdMobAndroid plugin for one banner and one interstitial ad unit. Static
 * flags make initialisation and banner creation happen once per app run.
 */
using UnityEngine;

public class AdMobManager : MonoBehaviour {

    static bool init = false;
    static bool created = false;

	private static string id = "YOUR_ADMOB_BANNER_ID";
	private static string fullID = "YOUR_ADMOB_INTERSTITIAL_ID";

    /// <summary>
    /// Repeated calls are ignored once the static init flag is set.
    /// </summary>
    public static void Init ()
    {
        if (init)
            return;
		
        AdMobAndroid.init(id);

		init = true;
    }

    public static void CreateBanner ()
    {
        AdMobAndroid.createBanner(id, AdMobAndroidAd.phone320x50, AdMobAdPlacement.BottomCenter);
    }

    public static void Show()
    {
        // The first call creates the banner. Later calls pass false to hideBanner, which unhides
        // the banner already created.
        if (!created)
        {
            CreateBanner();
            created = true;
        }
        else
        {
            AdMobAndroid.hideBanner(false);
        }
    }

    public static void Hide()
    {
        AdMobAndroid.hideBanner(true);
    }
	
	public static void RequestInterstitial ()
	{
		AdMobAndroid.requestInterstital(fullID);
	}
	
	public static bool isInterstitialReady ()
	{
		return AdMobAndroid.isInterstitalReady();
	}
	
	public static void DisplayInterstitial ()
	{
		AdMobAndroid.displayInterstital();
	}
}
