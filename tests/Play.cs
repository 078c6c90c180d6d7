// Test helper: a fresh game on the engine stand-in with the Player's scenes, its own data folder,
// the server stand-in files, and the game's static state set as on a fresh install.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public static readonly string Root = FindRoot();

	static string FindRoot()
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Parking.slnx")))
			dir = Path.GetDirectoryName(dir);
		return dir;
	}

	public static void SetStatic(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
	}

	public static T Get<T>(object target, string field)
	{
		return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
	}

	// A fresh install: empty data folder, first start, no ads yet. Loads the scene without running a frame.
	public static void Fresh(string scene = "stage0", string wwwRoot = null)
	{
		Host.Reset();
		Host.DataPath = Path.Combine(Path.GetTempPath(), "parking-tests", Guid.NewGuid().ToString("N"));
		Host.WwwRoot = wwwRoot ?? Path.Combine(Root, "stubs", "www");
		SetStatic(typeof(GameController), "bFirstStart", true);
		SetStatic(typeof(GameController), "enableLifeCash", false);
		SetStatic(typeof(GameController), "lifeCash", 10);
		SetStatic(typeof(MainGUI), "staticMode", MainGUI.GUIMode.MAIN_MENU);
		SetStatic(typeof(MainGUI), "showUpdatePopup", false);
		SetStatic(typeof(AdMobManager), "init", false);
		SetStatic(typeof(AdMobManager), "created", false);
		SetStatic(typeof(RP3D), "carIndex", 1);
		AdMobAndroid.initialised = AdMobAndroid.bannerCreated = AdMobAndroid.bannerHidden = AdMobAndroid.interstitialRequested = false;
		AdMobAndroid.interstitialsShown = 0;
		Scenes.Register();
		Host.LoadScene(scene);
	}

	public static GameObject Camera { get { return GameObject.Find("Main Camera"); } }
	public static MainGUI Gui { get { return Camera.GetComponent<MainGUI>(); } }
	public static GameController Game { get { return Camera.GetComponent<GameController>(); } }
	public static GameObject Car { get { return GameObject.Find("DorvotroCar1"); } }

	// What the game prints while run runs.
	public static string Out(Action run)
	{
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try
		{
			run();
		}
		finally
		{
			Console.SetOut(old);
		}
		return w.ToString();
	}

	public static DrawEntry Drawn(string what)
	{
		return Host.drawList.FirstOrDefault(e => e.what == what);
	}

	// Taps the middle of what the last frame drew under that name, and runs that frame.
	public static void Tap(string what)
	{
		DrawEntry e = Drawn(what);
		Assert.True(e != null, what + " is not drawn");
		Host.Tap(e.rect.x + e.rect.width / 2, e.rect.y + e.rect.height / 2);
		Host.Step();
	}

	// From the main menu into stage N, through the theme and stage screens, up to play.
	public static void IntoStage(int stage)
	{
		Fresh();
		Host.Step(3);
		Tap(Host.drawList.First(e => e.what.StartsWith("Main/Start/")).what);
		Tap("Theme/theme_01_001");
		Host.Tap(136 + 126 * ((stage - 1) % 8) + 50, 114 + 138 * ((stage - 1) / 8) + 50);
		Host.Step(2);
		Host.Step(100);
	}
}
