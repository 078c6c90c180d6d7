/*
 * Exercises the game's service components through Play and Host: remote config, banner and
 * interstitial ads, the purchase that removes ads, downloaded menu images, fuel counting, network
 * requests and asset bundles. Each test starts from Play.Fresh or Bare and then advances frames
 * with Host.Step so coroutines and downloads can finish before anything is asserted. Results are
 * read from drawn sprites, PlayerPrefs, printed output and the messages Receiver collects. Www
 * builds a throwaway web root so a test decides which config file, if any, the config download
 * finds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Records the messages the services send to their object.
public class Receiver : MonoBehaviour
{
	/// <summary>
	/// Messages are appended in arrival order, so comparing the whole list checks both which
	/// callbacks fired and how many times.
	/// </summary>
	public List<object> got = new List<object>();

	/// <summary>
	/// Adds a string marker so a config notice can be told apart from a bundle result in the same
	/// list.
	/// </summary>
	void LoadedConfig()
	{
		got.Add("config");
	}

	/// <summary>
	/// Stores the bool as it arrives, so a loaded bundle shows up as true and a missing one as
	/// false.
	/// </summary>
	void Loaded(bool ok)
	{
		got.Add(ok);
	}
}

public class ServiceTests
{
	// A www root holding only this config file, or nothing.
	public static string Www(string config = null)
	{
		// A new GUID per call gives each test its own root, so files written by one test never
		// reach another; the N format leaves only hex digits.
		string root = Path.Combine(Path.GetTempPath(), "parking-tests", Guid.NewGuid().ToString("N"));
		// The folder is created even without a config, so Www() yields a root where the config
		// lookup finds no file, the case the failed-download checks rely on.
		string dir = Path.Combine(root, "www.parking-config.example", "RP3D");
		Directory.CreateDirectory(dir);
		if (config != null)
			File.WriteAllText(Path.Combine(dir, "config.txt"), config);
		return root;
	}

	// A fresh install with no scene objects but an empty "Main Camera".
	public static GameObject Bare(string www = null)
	{
		Play.Fresh("stage0", www);
		Host.Reset();
		return new GameObject("Main Camera");
	}

	// The start button's picture is animated: tap its place.
	static void TapStart()
	{
		Host.Tap(1023, 434);
		// The extra frame lets the tap be handled before the caller checks the next screen.
		Host.Step();
	}

	[Theory]
	[InlineData("yes", true)]
	[InlineData("no", false)]
	public void RemoteConfigDecidesTheBanner(string show, bool banner)
	{
		// Three frames give the download time to finish before both the parsed ratio and the
		// banner flag are checked.
		Play.Fresh("stage0", Www("[AdMob]\nShowBanner=" + show + "\nFullBannerRatio=30\n"));
		Host.Step(3);
		Assert.Equal(30, Play.Camera.GetComponent<Config>().GetInt("AdMob", "FullBannerRatio"));
		Assert.Equal(banner, AdMobAndroid.bannerCreated);
	}

	[Fact]
	public void ConfigRulesAndAFailedDownloadStillReports()
	{
		// The text mixes LF and CRLF endings, '#' lines, a line without '=', an empty value and a
		// value holding '=', to pin down the rules: split at the first '=' only, and skip comment
		// and bare lines.
		GameObject go = Bare(Www("# top\n[A]\r\nk=v\r\n#c=1\nbare\nempty=\n\n[B]\nk=w=x\nn=7\n"));
		Config config = go.AddComponent<Config>();
		Receiver r = go.AddComponent<Receiver>();
		Host.Step(2);
		Assert.Equal("v", config.GetValue("A", "k"));
		Assert.Equal("w=x", config.GetValue("B", "k"));
		Assert.Null(config.GetValue("A", "#c"));
		Assert.Null(config.GetValue("A", "bare"));
		// GetInt falls back to 0 for an ignored line, an empty value and a missing key alike.
		Assert.Equal(0, config.GetInt("A", "bare"));
		Assert.Equal(0, config.GetInt("A", "empty"));
		Assert.Equal(0, config.GetInt("B", "missing"));
		Assert.Equal(7, config.GetInt("B", "n"));
		Assert.Equal(new object[] { "config" }, r.got);
		// With no config file, the receiver must still get exactly one config message.
		go = Bare(Www());
		go.AddComponent<Config>();
		r = go.AddComponent<Receiver>();
		Host.Step(2);
		Assert.Equal(new object[] { "config" }, r.got);
	}

	[Fact]
	public void AdsShowAndHideAndPurchaseRemovesThemForGood()
	{
		Play.Fresh();
		Host.Step(3);
		Assert.True(AdMobAndroid.bannerCreated && !AdMobAndroid.bannerHidden);
		Play.Game.RequestInterstital();
		// Clearing the flag right after the request means nothing is shown for twenty frames; once
		// it is set again the ad appears within ten.
		AdMobAndroid.interstitialRequested = false;
		Host.Step(20);
		Assert.Equal(0, AdMobAndroid.interstitialsShown);
		AdMobAndroid.interstitialRequested = true;
		Host.Step(10);
		Assert.Equal(1, AdMobAndroid.interstitialsShown);
		// The purchase saves RemoveAd as 1 and hides the banner, and after the scene reloads a
		// full-screen ad request leaves the banner hidden and the count at one.
		Play.Game.PurchaseSuccessful();
		Host.Step();
		Assert.Equal(1, PlayerPrefs.GetInt("RemoveAd"));
		Assert.True(AdMobAndroid.bannerHidden);
		Host.LoadScene("stage0");
		Host.Step(3);
		Play.Game.ShowAdMobFull();
		Host.Step(10);
		Assert.True(AdMobAndroid.bannerHidden);
		Assert.Equal(1, AdMobAndroid.interstitialsShown);
	}

	[Fact]
	public void DownloadsShowNoticeBannersBalloonOnceAndOpenTheBannerAddress()
	{
		const string url = "http://www.game-studio.example/rp3d/";
		Play.Fresh();
		Host.Step(4);
		Assert.NotNull(Play.Drawn(url + "notice_android.png"));
		Assert.NotNull(Play.Drawn(url + "buttonBanner_android.png"));
		Assert.NotNull(Play.Drawn("Main/trigger_balloon_001"));
		// The first-start flag and main-menu mode are set before reloading, so the banner button
		// comes back but the balloon does not.
		Play.SetStatic(typeof(GameController), "bFirstStart", true);
		Play.SetStatic(typeof(MainGUI), "staticMode", MainGUI.GUIMode.MAIN_MENU);
		Host.LoadScene("stage0");
		Host.Step(4);
		Assert.NotNull(Play.Drawn(url + "buttonBanner_android.png"));
		Assert.Null(Play.Drawn("Main/trigger_balloon_001"));
		TapStart();
		Play.Tap("Theme/theme_01_001");
		Host.Tap(186, 164);
		Host.Step(4);
		Assert.Equal(MainGUI.GUIMode.READY, Play.Gui.GetMode());
		// Play.Out returns the text printed while the action runs, which is how the OpenURL call
		// is observed.
		string printed = Play.Out(() =>
		{
			Play.Tap(url + "banner_android.png");
			Host.Step();
		});
		Assert.Contains("OpenURL https://www.game-studio.example/event", printed);
	}

	[Fact]
	public void FuelIsFullOnFreshInstallAndItsShopButtonOpensTheShop()
	{
		Play.Fresh();
		// Saved before the first frame, so the 7 bought units are added to the 5 of a fresh
		// install.
		PlayerPrefs.SetInt("CashOilCount", 7);
		Host.Step(3);
		Assert.Equal(5 + 7, Play.Camera.GetComponent<OilManager>().GetTotalCount());
		TapStart();
		// useOil is static, so it is restored in finally even if the tap throws, keeping later
		// tests unaffected.
		RP3D.useOil = true;
		try
		{
			Play.Tap("Theme/theme_01_001");
		}
		finally
		{
			RP3D.useOil = false;
		}
		Host.Step();
		Assert.NotNull(Play.Drawn("Main/original-oilbar-oilbar"));
		Assert.NotNull(Play.Drawn("Game/num7"));
		Play.Tap("Main/original-oilbar-Plus button");
		Assert.Equal(MainGUI.GUIMode.SHOP, Play.Gui.GetMode());
	}

	[Theory]
	[InlineData(100, 2, 2)]
	[InlineData(400, 1, 3)]
	[InlineData(86400, 4, 5)]
	public void FuelGainsOneEvery180SecondsUpToFive(int secondsAgo, int saved, int count)
	{
		Play.Fresh();
		// Worked cases: 100 s is under one 180 s period, so 2 stays 2; 400 s covers two periods,
		// giving 1 + 2 = 3; a day would exceed five, so the count stops at 5.
		DateTime t = DateTime.Now.AddSeconds(-secondsAgo);
		int[] parts = { t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second, saved };
		string[] keys = { "LastYear", "LastMonth", "LastDay", "LastHour", "LastMinute", "LastSecond", "OilCount" };
		for (int i = 0; i < keys.Length; i++)
			PlayerPrefs.SetInt(keys[i], parts[i]);
		Host.Step();
		Assert.Equal(count, Play.Camera.GetComponent<OilManager>().GetTotalCount());
		// The recovered count is also written back to OilCount.
		Assert.Equal(count, PlayerPrefs.GetInt("OilCount"));
	}

	[Fact]
	public void GameNetworkSendsItsRequestsAndHandsTheAnswers()
	{
		GameNetwork net = Bare().AddComponent<GameNetwork>();
		List<string> got = new List<string>();
		// Passing got.Add collects the answers in arrival order; the first four must read OK and
		// the fifth must carry rank data.
		string sent = Play.Out(() =>
		{
			net.PlayLog("me", got.Add);
			net.CreateID("me", "p&w=1 2", got.Add);
			net.LogIn("k&pw=m", "pw", got.Add);
			net.SetScore("me", 100, got.Add);
			net.GetRank("me", got.Add);
			Host.Step();
		});
		const string api = "Send : http://game-api.example/api/";
		Assert.Contains(api + "Log/PlayLog.aspx?id=me&gc=1\n", sent);
		// Ids and passwords are URL-encoded, '&' as %26, '=' as %3D and space as %20, so each
		// stays a single query value.
		Assert.Contains(api + "acc/CreateID.aspx?id=me&pw=p%26w%3D1%202\n", sent);
		Assert.Contains(api + "acc/LogIn.aspx?id=k%26pw%3Dm&pw=pw\n", sent);
		Assert.Contains(api + "score/SetScore.aspx?id=me&gc=1&sc=100\n", sent);
		Assert.Contains(api + "score/GetRank.aspx?id=me&gc=1\n", sent);
		Assert.Equal(new[] { "OK", "OK", "OK", "OK" }, got.GetRange(0, 4).ConvertAll(s => s.Trim()));
		Assert.Contains("\"rank\": 1", got[4]);
	}

	[Fact]
	public void GameNetworkTestFlagAndAnErrorHandsNull()
	{
		GameNetwork net = Bare(Www()).AddComponent<GameNetwork>();
		// With isTest set, SetScore appends st=D; the empty root gives no answer, yet the callback
		// still runs once, with null.
		net.isTest = true;
		List<string> got = new List<string>();
		string sent = Play.Out(() =>
		{
			net.SetScore("me", 7, got.Add);
			Host.Step();
		});
		Assert.Contains("score/SetScore.aspx?id=me&gc=1&sc=7&st=D\n", sent);
		Assert.Equal(new string[] { null }, got);
	}

	[Fact]
	public void AssetBundleDownloadsChecksLoadsAndDeletes()
	{
		GameObject go = Bare();
		AssetBundleManager bundles = go.AddComponent<AssetBundleManager>();
		Receiver r = go.AddComponent<Receiver>();
		// Clearing the static loaded-bundle name keeps a name left by another test from affecting
		// this one.
		Play.SetStatic(typeof(AssetBundleManager), "LoadedAssetBundleName", "");
		string error = "none";
		bundles.StartCoroutine(bundles.DownloadScenes("stage1", e => error = e));
		// The ratio reads 0 before the first frame and -1 once the download is done, and the
		// callback is handed null for no error.
		Assert.Equal(0f, bundles.GetDownloadRatio());
		Host.Step();
		Assert.Null(error);
		Assert.Equal(-1f, bundles.GetDownloadRatio());
		// The saved file must match the served bundle byte for byte.
		Assert.Equal(File.ReadAllBytes(Path.Combine(Play.Root, "stubs/www/bundles.example/scenes/stage1.unity3d")),
			File.ReadAllBytes(Path.Combine(Host.DataPath, "stage1.unity3d")));
		Assert.True(bundles.ExistFile("stage1.unity3d"));
		bundles.StartCoroutine(bundles.LoadAssetBundle("stage1"));
		Host.Step();
		Assert.Equal(new object[] { true }, r.got);
		bundles.Delete("stage1");
		Assert.False(bundles.ExistFile("stage1.unity3d"));
	}

	[Fact]
	public void AssetBundleMissingReportsNotLoaded()
	{
		GameObject go = Bare();
		AssetBundleManager bundles = go.AddComponent<AssetBundleManager>();
		Receiver r = go.AddComponent<Receiver>();
		// stage9 has no bundle, so the receiver gets Loaded(false) exactly once.
		bundles.StartCoroutine(bundles.LoadAssetBundle("stage9"));
		Host.Step();
		Assert.Equal(new object[] { false }, r.got);
	}
}
