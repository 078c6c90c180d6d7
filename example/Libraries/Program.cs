// The library example: plays the caller of the GUI libraries' parts that the game's screens don't
// use (DF controls, NGTab, NGImage, RPCarButton), then NGJson, DFMath and DFSecurity, on the engine
// stand-in. A component updates the trees in Update and draws them in OnGUI, as a caller does on
// the engine; every line printed comes from a library callback or result.
using System;
using System.Linq;
using UnityEngine;
using LAYOUT = NG.NGGUI.LAYOUT;

/// <summary>
/// Holds the two trees the example builds. Setting either to null stops it being drawn, and only
/// the DF tree gets an Update call.
/// </summary>
public class LibraryScreen : MonoBehaviour
{
	public DFElement df;
	public NGElement ng;

	void Update()
	{
		if (df != null)
			df.Update();
	}

	void OnGUI()
	{
		// The DF tree is drawn under the matrix DFGUI.Init computed. The matrix goes back to
		// identity before the NG tree, so the DF scaling does not carry over to it.
		GUI.matrix = DFGUI.mat;
		if (df != null)
			df.Draw();
		GUI.matrix = Matrix4x4.identity;
		if (ng != null)
			ng.Draw();
	}
}

public static class Program
{
	/// <summary>
	/// Prefixes the host's frame count, so each callback line shows in which frame the library
	/// fired it.
	/// </summary>
	static void Say(string text) { Console.WriteLine("  frame " + Host.frameCount + ": " + text); }
	static bool Drawn(string what) { return Host.drawList.Any(e => e.what == what); }

	public static void Main()
	{
		LibraryScreen screen = new GameObject("Library screen").AddComponent<LibraryScreen>();
		DFGUI.Init(new Vector2(1280, 800), DFGUI.FixedType.Horizontal);
		Console.WriteLine("DF tree at 1280 x 800, scale " + DFGUI.scale.x);
		Color grey = new Color(0.5f, 0.5f, 0.5f);
		DFElement df = new DFElement(DFGUI.LayOut.LeftTop, new Rect(0, 0, 1280, 800), grey);
		df.Add(new DFButton(DFGUI.LayOut.LeftTop, new Rect(40, 40, 200, 80), "DF/button", e => Say("DFButton clicked")));
		df.Add(new DFToggleButton(DFGUI.LayOut.LeftTop, new Rect(40, 160, 200, 80), "DF/toggle-on", "DF/toggle-off",
			e => Say("DFToggleButton enabled = " + ((DFToggleButton)e).enabled)));
		DFCircleButton wheel = new DFCircleButton(DFGUI.LayOut.Center, new Rect(0, 0, 300, 300), 150, "DF/wheel",
			e => Say("DFCircleButton down"), e => Say("DFCircleButton up"), null);
		wheel.SetChangedAngle(a => Say("DFCircleButton angle " + a.ToString("F1")));
		df.Add(wheel);
		df.Add(new DFText(DFGUI.LayOut.CenterTop, new Rect(0, 20, 400, 40), "DF tree", 24, Color.white));
		df.Add(new DFSprite(DFGUI.LayOut.RightTop, new Rect(40, 40, 100, 100), "DF/sprite-{0}", 4, 10f));
		// Read as three rows of three, the corners are black, the edges grey and the middle white.
		Color[] nine = { Color.black, grey, Color.black, grey, Color.white, grey, Color.black, grey, Color.black };
		df.Add(new DFStretchImage(DFGUI.LayOut.LeftBottom, new Rect(40, 40, 300, 120), nine));
		df.Add(new DFCropElement(DFGUI.LayOut.RightBottom, new Rect(40, 40, 200, 200), new Rect(-50, -50, 400, 400), "DF/map"));
		screen.df = df;
		Host.Step();
		Console.WriteLine("drawn:");
		foreach (DrawEntry e in Host.drawList)
			Console.WriteLine("  " + e);
		Console.WriteLine("tap the button, the toggle twice; the wheel turned a quarter, a half, let go:");
		// Each point is the middle of a control. The button spans 40 to 240 by 40 to 120, giving
		// (140, 80), and the toggle sits 120 lower, giving (140, 200), tapped twice.
		foreach (Vector2 p in new[] { new Vector2(140, 80), new Vector2(140, 200), new Vector2(140, 200) })
		{
			Host.Tap(p.x, p.y);
			Host.Step(2);
		}
		// The wheel is centred on the screen at (640, 400). The finger goes down 100 to its right,
		// moves to 100 below the centre, then to 100 to its left, and lifts there.
		foreach (var (phase, x, y) in new[] { (TouchPhase.Began, 740, 400), (TouchPhase.Moved, 640, 500), (TouchPhase.Moved, 540, 400), (TouchPhase.Ended, 540, 400) })
		{
			Host.Touch(1, phase, x, y);
			Host.Step();
		}
		Host.Step(20);
		// Shows which name the sprite draws after the 20 extra frames, from the first drawn entry
		// matching its pattern.
		Console.WriteLine("  DFSprite now draws " + Host.drawList.First(e => e.what.StartsWith("DF/sprite")).what);

		Console.WriteLine("NGTab of three NGToggleButtons, NGImage blinking, RPCarButton:");
		// Cleared so that from here on only the NG tree is drawn.
		screen.df = null;
		// NGElement lays a root out in the screen size divided by this ratio, so with 1 its design
		// units are the screen's pixels.
		NGG.SetRatio(1);
		NGElement ng = new NGElement(LAYOUT.LayoutLT, new Rect(0, 0, 1280, 800));
		NGTab tab = new NGTab(LAYOUT.LayoutLT, new Rect(40, 40, 600, 80));
		ng.Add(tab);
		NGToggleButton[] tabs = new NGToggleButton[3];
		for (int i = 0; i < 3; i++)
		{
			// The callback gets the tab back from its rect: x is 0, 200 or 400, so x / 200 gives
			// 0, 1 or 2.
			tabs[i] = new NGToggleButton(LAYOUT.LayoutLT, new Rect(200 * i, 0, 180, 80), "NG/tab" + i + "-on", "NG/tab" + i + "-off", e => Say("tab " + e.rect.x / 200 + " clicked"));
			tab.Add(tabs[i]);
		}
		ng.Add(new NGImage(LAYOUT.LayoutLT, new Rect(700, 40, 100, 100), "NG/blink", 0.1f, 0.2f));
		// Add returns the child as an NGElement, so the cast gives back the RPCarButton that Lock
		// is called on later.
		RPCarButton car = (RPCarButton)ng.Add(new RPCarButton(LAYOUT.LayoutLT, new Rect(900, 200, 287, 360), "original-garage/garage-car1",
			e => { Say("RPCarButton clicked"); ((RPCarButton)e).Select(true); }));
		screen.ng = ng;
		foreach (int i in new[] { 2, 1, 1 })
		{
			// A child's position is its parent's plus its own, so tab i spans 40 + 200 i to 220 +
			// 200 i by 40 to 120. Adding 90 and taking y 80 hits its middle, e.g. (330, 80) for
			// tab 1.
			Host.Tap(40 + 200 * i + 90, 80);
			Host.Step();
			Say("tabs " + string.Join(" ", tabs.Select(t => t.IsOn() ? "on" : "off")));
		}
		// One character per frame: x when an NG/blink texture was recorded that frame, a dot when
		// not.
		Console.WriteLine("  NGImage drawn over 18 frames: " + string.Concat(Enumerable.Range(0, 18).Select(i => { Host.Step(); return Drawn("NG/blink") ? "x" : "."; })));
		foreach (bool locked in new[] { true, false })
		{
			car.Lock(locked);
			// The car button covers 900 to 1187 by 200 to 560, so (1043, 380) is about its middle.
			Host.Tap(1043, 380);
			Host.Step();
			Say("RPCarButton locked " + locked + ": lock drawn " + Drawn("original-garage/garage-lock") + ", select frame drawn " + Drawn("original-garage/garage- select frame"));
		}

		NGJson json = new NGJson("[{\"id\": \"kim\", \"score\": 120}, {\"id\": \"lee\", \"score\": 95}]");
		Console.WriteLine("NGJson records " + json.GetCount() + ":");
		for (int i = 0; i < json.GetCount(); i++)
			Console.WriteLine("  id " + json.GetData(i, "id") + ", score " + json.GetData(i, "score"));
		Console.WriteLine("DFMath.GetShuffle(1, 10): " + string.Join(" ", DFMath.GetShuffle(1, 10)));
		Console.WriteLine("DFSecurity.MD5Hash(\"abc\"): " + DFSecurity.MD5Hash("abc"));
	}
}
