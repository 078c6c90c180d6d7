/*
 * Checks the two GUI libraries and their helpers without a scene. Element trees are built by hand,
 * run through a Caller component's Update and OnGUI, and judged by the rectangles, angles and
 * names Host records in its draw list and by which callbacks fire. Start fixes the screen at 1280
 * by 800 with ratio 1, so DF trees laid out on a 640 by 400 design draw at twice their size. The
 * theories pin down the layout functions and how numbers and times split into digit images.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NG;
using UnityEngine;
using Xunit;
using LAYOUT = NG.NGGUI.LAYOUT;

public class LibraryTests
{
	// The libraries' caller: a component that runs them from Update and OnGUI.
	class Caller : MonoBehaviour
	{
		/// <summary>
		/// Either action may be null; that callback is then skipped.
		/// </summary>
		public Action update, gui;
		void Update() { if (update != null) update(); }
		void OnGUI() { if (gui != null) gui(); }
	}

	/// <summary>
	/// Resets the host first, then sets the screen before the ratio, which comes from its height:
	/// 800 / 800 gives 1.
	/// </summary>
	static Caller Start(Action gui, Action update = null)
	{
		Host.Reset();
		Screen.width = 1280;
		Screen.height = 800;
		NGG.SetRatio(Screen.height / 800f);
		Caller c = new GameObject("caller").AddComponent<Caller>();
		c.gui = gui;
		c.update = update;
		return c;
	}

	static DrawEntry Drawn(string what)
	{
		return Host.drawList.FirstOrDefault(e => e.what == what);
	}

	/// <summary>
	/// Sends finger 1 in the given phase and runs one frame so the tree sees it.
	/// </summary>
	static void Touch(TouchPhase phase, float x, float y)
	{
		Host.Touch(1, phase, x, y);
		Host.Step();
	}

	[Fact]
	public void DfTreeAnswersTouchesAndDrawsScaled()
	{
		List<string> log = new List<string>();
		List<float> angles = new List<float>();
		DFElement root = new DFElement(DFGUI.LayOut.LeftTop, new Rect(0, 0, 640, 400), "root");
		root.Add(new DFButton(DFGUI.LayOut.RightBottom, new Rect(10, 10, 100, 50), "btn", e => log.Add("click")));
		root.Add(new DFToggleButton(DFGUI.LayOut.LeftTop, new Rect(10, 10, 100, 50), "on", "off", e => log.Add("toggle " + ((DFToggleButton)e).enabled)));
		DFCircleButton wheel = new DFCircleButton(DFGUI.LayOut.Center, new Rect(0, 0, 200, 200), 100, "wheel", e => log.Add("down"), e => log.Add("up"), null);
		wheel.SetChangedAngle(angles.Add);
		root.Add(wheel);
		root.Add(new DFText(DFGUI.LayOut.CenterTop, new Rect(0, 0, 100, 20), "hi"));
		root.Add(new DFSprite(DFGUI.LayOut.LeftCenter, new Rect(0, 0, 50, 50), "s{0}", 4, 10));
		root.Add(new DFStretchImage(DFGUI.LayOut.RightTop, new Rect(0, 0, 100, 60), Enumerable.Repeat(Color.white, 9).ToArray()));
		Caller c = Start(() => { GUI.matrix = DFGUI.mat; root.Draw(); }, () => root.Update());
		// A 640 by 400 design on a 1280 wide screen, fixed horizontally, gives a scale of 2.
		DFGUI.Init(new Vector2(640, 400), DFGUI.FixedType.Horizontal);
		Minimap map = c.gameObject.AddComponent<Minimap>();
		map.rect = new Rect(20, 10, 100, 100);
		map.rtCrop = new Rect(0, 0, 650, 680);
		map.txBGMinimap = (Texture)Resources.Load("map");
		map.txAcc = (Texture)Resources.Load("me");
		map.Create();
		root.Add(map.GetElement());
		GameObject car = new GameObject("DorvotroCar");
		car.transform.position = new Vector3(5, 0, 0);
		car.transform.rotation = Quaternion.Euler(0, 30, 0);
		Host.Step();
		// The RightBottom button sits 10 in from the corner: 640 - 10 - 100 = 530 and 400 - 10 -
		// 50 = 340, doubled to (1060, 680, 200, 100); the CenterTop text is at (640 - 100) / 2 =
		// 270, doubled to 540.
		Assert.Equal(new Rect(1060, 680, 200, 100), Drawn("btn").rect);
		Assert.Equal(new Rect(540, 0, 200, 40), Drawn("\"hi\"").rect);
		// The stretch image draws nine 1x1 pieces over 1080 to 1280 and 0 to 120, with corner rows
		// and columns 2 wide, one design unit doubled.
		List<DrawEntry> nine = Host.drawList.Where(e => e.what == "texture 1x1").ToList();
		Assert.Equal(9, nine.Count);
		Assert.Equal("1080 1082 1278 0 2 118", string.Join(" ", nine.Select(e => e.rect.x).Distinct().Concat(nine.Select(e => e.rect.y).Distinct())));
		Assert.Equal(new[] { 1280f, 120f }, new[] { nine.Max(e => e.rect.x + e.rect.width), nine.Max(e => e.rect.y + e.rect.height) });
		// The map is drawn at twice the crop size, 650 by 680, and the player marker turns with
		// the car's yaw of 30.
		Assert.Equal(new Rect(-60, -80, 1300, 1360), Drawn("map").rect);
		Assert.Equal(new Rect(560, 570, 60, 60), Drawn("me").rect);
		Assert.Equal(30, Drawn("me").angle, 1);
		string frame = Host.drawList.First(e => e.what.StartsWith("s")).what;
		// (120, 70) falls in the toggle, at (20, 20, 200, 100) on screen, and (1160, 730) in the
		// button; meanwhile the sprite moves on to another frame.
		Host.Tap(120, 70);
		Host.Step(2);
		Assert.NotNull(Drawn("off"));
		Host.Tap(1160, 730);
		Host.Step(2);
		Assert.NotEqual(frame, Host.drawList.First(e => e.what.StartsWith("s")).what);
		// The wheel's centre is the screen centre (640, 400): starting right of it and moving
		// below it turns it 90 degrees, and ten frames after release it is back at 0.
		Touch(TouchPhase.Began, 740, 400);
		Touch(TouchPhase.Moved, 640, 500);
		Assert.Equal(90, angles.Last(), 0);
		Assert.Equal(90, Drawn("wheel").angle, 0);
		Touch(TouchPhase.Ended, 640, 500);
		Host.Step(10);
		Assert.Equal(0, angles.Last());
		// Callbacks fire in tap order, with the toggle reporting its new state, off.
		Assert.Equal(new[] { "toggle False", "click", "down", "up" }, log);

		// Removing one child keeps its siblings' subtrees; a moved parent takes its children along;
		// a removed minimap place takes its marker.
		DFElement panel = root.Add(new DFElement(DFGUI.LayOut.LeftTop, new Rect(20, 250, 100, 100), "panel"));
		panel.Add(new DFButton(DFGUI.LayOut.LeftTop, new Rect(10, 10, 50, 20), "panel btn", e => log.Add("panel click")));
		DFElement crop = root.Add(new DFCropElement(DFGUI.LayOut.LeftTop, new Rect(200, 300, 50, 50), new Rect(0, 0, 50, 50), "crop"));
		map.txQuest = (Texture)Resources.Load("quest");
		map.AddPlace(new Vector2(), "Parking 1");
		map.AddPlace(new Vector2(), "Parking 2");
		new GameObject("Parking 1").transform.position = new Vector3(100, 0, 100);
		new GameObject("Parking 2").transform.position = new Vector3(-100, 0, -100);
		Host.Step();
		// Markers are drawn in the order places were added, so the last quest rect belongs to
		// Parking 2, and after removing Parking 1 it is the only one left.
		Rect place2 = Host.drawList.Last(e => e.what == "quest").rect;
		root.Remove(crop);
		panel.SetRect(new Rect(70, 250, 100, 100));
		map.RemovePlace("Parking 1");
		Host.Step(2);
		Assert.Null(Drawn("crop"));
		// The panel moved 50 right, so its button is at (20 + 50 + 10, 250 + 10) = (80, 260),
		// doubled to (160, 520, 100, 40).
		Assert.Equal(new Rect(160, 520, 100, 40), Drawn("panel btn").rect);
		Host.Tap(210, 540);
		Host.Step(2);
		Assert.Equal("panel click", log.Last());
		Assert.Equal(new[] { place2 }, Host.drawList.Where(e => e.what == "quest").Select(e => e.rect));
		// A place whose object is gone stops nothing.
		map.AddPlace(new Vector2(), "Gone");
		Host.Step();
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void NgTreeLaysOutAndButtonsTabImageAndCarAnswerClicks()
	{
		List<string> log = new List<string>();
		// The 400 by 400 frame is centred on the 1280 by 800 screen at (440, 200), and its
		// children are placed inside it.
		NGElement frame = new NGElement(LAYOUT.LayoutCC, new Rect(0, 0, 400, 400));
		frame.Add(new StageButton(LAYOUT.LayoutRB, new Rect(10, 10, 0, 0), "stage", e => log.Add("stage " + ((StageButton)e).GetIndex()), 7));
		frame.Add(new NGLabel(LAYOUT.LayoutCT, new Rect(0, 150, 100, 20), "hi", new GUIStyle()));
		NGTab tab = new NGTab(LAYOUT.LayoutLT, new Rect(0, 0, 300, 100));
		frame.Add(tab);
		NGToggleButton[] tabs = Enumerable.Range(0, 3).Select(i => new NGToggleButton(LAYOUT.LayoutLT, new Rect(100 * i, 0, 90, 90), "on" + i, "off" + i)).ToArray();
		foreach (NGToggleButton t in tabs)
			tab.Add(t);
		frame.Add(new NGImage(LAYOUT.LayoutLT, new Rect(0, 200, 0, 0), "blink", 0.1f, 0.1f));
		RPCarButton car = new RPCarButton(LAYOUT.LayoutLT, new Rect(900, 100, 287, 360), "car", e => log.Add("car"));
		NGSpriteButton start = new NGSpriteButton(LAYOUT.LayoutLT, new Rect(0, 0, 50, 50), e => log.Add("sprite"), "sp{0}", 3, 10);
		Start(() => { frame.Draw(); car.Draw(); start.Draw(); }, () => start.Update(Time.deltaTime));
		car.Lock(true);
		Host.Step();
		// The zero-size stage button is drawn 100 by 100, 10 in from the frame's bottom right: 440
		// + 400 - 10 - 100 = 730 and 200 + 400 - 10 - 100 = 490; the label is centred at 590, 150
		// down at 350.
		Assert.Equal(new Rect(730, 490, 100, 100), Drawn("stage").rect);
		Assert.Equal(new Rect(590, 350, 100, 20), Drawn("\"hi\"").rect);
		Assert.NotNull(Drawn("original-garage/garage-lock"));
		// (585, 245) hits the second toggle, 540 to 630 across; the tab turns it on and the others
		// off, each drawn under its on or off name.
		Host.Tap(585, 245);
		Host.Step();
		Assert.Equal(new[] { false, true, false }, tabs.Select(t => t.IsOn()));
		Assert.NotNull(Drawn("on1"));
		Assert.NotNull(Drawn("off0"));
		bool[] shown = Enumerable.Range(0, 6).Select(i => { Host.Step(); return Drawn("blink") != null; }).ToArray();
		Assert.Contains(true, shown);
		Assert.Contains(false, shown);
		Assert.NotNull(Drawn("sp2"));
		// Taps hit the stage button, the locked car, then the sprite button; the locked car logs
		// nothing, and after unlocking the same tap logs car and the lock image goes.
		foreach (Vector2 p in new[] { new Vector2(780, 540), new Vector2(1000, 200), new Vector2(25, 25) })
		{
			Host.Tap(p.x, p.y);
			Host.Step();
		}
		car.Lock(false);
		Host.Tap(1000, 200);
		Host.Step();
		Assert.Null(Drawn("original-garage/garage-lock"));
		Assert.Equal(new[] { "stage 7", "sprite", "car" }, log);

		// Labels sharing a style each scale their own copy once.
		NGG.SetRatio(2);
		GUIStyle shared = new GUIStyle { fontSize = 10 };
		NGLabel[] labels = { new NGLabel(LAYOUT.LayoutLT, new Rect(), "a", shared), new NGLabel(LAYOUT.LayoutLT, new Rect(), "b", shared) };
		// Each label scales its own style copy in gs, 10 × 2 = 20, and the shared style stays 10.
		Assert.Equal(new[] { 20, 20, 10 }, labels.Select(l => Play.Get<GUIStyle>(l, "gs").fontSize).Append(shared.fontSize));
		// The ratio is static, so it is put back to 1 for later tests.
		NGG.SetRatio(1);
	}

	[Fact]
	public void UtilitiesShuffleHashAndReadJson()
	{
		// Shuffling 1 to 10 returns each number exactly once.
		Assert.Equal(Enumerable.Range(1, 10), DFMath.GetShuffle(1, 10).OrderBy(n => n));
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", DFSecurity.MD5Hash("abc"));
		NGJson json = new NGJson("[{\"id\": \"kim\", \"score\": 120}, {\"id\": \"lee\", \"score\": 95}]");
		Assert.Equal(2, json.GetCount());
		Assert.Equal("lee 95", json.GetData(1, "id") + " " + json.GetData(1, "score"));
		// A missing key reads as an empty string.
		Assert.Equal("", json.GetData(0, "rank"));
		// The key id is matched whole, not inside userid, and a comma within a quoted value stays
		// part of it.
		json = new NGJson("[{\"userid\": \"x1\", \"id\": \"kim\", \"name\": \"Kim, Lee\"}]");
		Assert.Equal("kim / Kim, Lee", json.GetData(0, "id") + " / " + json.GetData(0, "name"));
	}

	/// <summary>
	/// The offset counts inward from the anchored edge and is added after centring: in a 1000 by
	/// 800 area CT gives (1000 - 100) / 2 + 10 = 460, RT 1000 - 100 - 10 = 890, and CC's y (800 -
	/// 50) / 2 + 20 = 395.
	/// </summary>
	[Theory]
	[InlineData(LAYOUT.LayoutLT, 10, 20)]
	[InlineData(LAYOUT.LayoutCT, 460, 20)]
	[InlineData(LAYOUT.LayoutRT, 890, 20)]
	[InlineData(LAYOUT.LayoutCC, 460, 395)]
	[InlineData(LAYOUT.LayoutLB, 10, 730)]
	[InlineData(LAYOUT.LayoutCB, 460, 730)]
	[InlineData(LAYOUT.LayoutRB, 890, 730)]
	public void NgLayoutPlacesInArea(LAYOUT layout, float x, float y)
	{
		NGRect r = NGGUI.Layout(layout, new NGRect(10, 20, 100, 50), new NGSize(1000, 800));
		Assert.Equal(new[] { x, y, 100, 50 }, new[] { r.x, r.y, r.width, r.height });
	}

	/// <summary>
	/// The same rule inside a parent, with its corner added: Center gives 100 + 450 + 10 = 560 and
	/// 200 + 375 + 20 = 595, RightBottom 990 and 930.
	/// </summary>
	[Theory]
	[InlineData(DFGUI.LayOut.LeftTop, 110, 220)]
	[InlineData(DFGUI.LayOut.LeftCenter, 110, 595)]
	[InlineData(DFGUI.LayOut.LeftBottom, 110, 930)]
	[InlineData(DFGUI.LayOut.CenterTop, 560, 220)]
	[InlineData(DFGUI.LayOut.Center, 560, 595)]
	[InlineData(DFGUI.LayOut.CenterBottom, 560, 930)]
	[InlineData(DFGUI.LayOut.RightTop, 990, 220)]
	[InlineData(DFGUI.LayOut.RightCenter, 990, 595)]
	[InlineData(DFGUI.LayOut.RightBottom, 990, 930)]
	public void DfInParentPlacesInParent(DFGUI.LayOut layout, float x, float y)
	{
		Assert.Equal(new Rect(x, y, 100, 50), DFGUI.InParent(layout, new Rect(10, 20, 100, 50), new Rect(100, 200, 1000, 800)));
	}

	/// <summary>
	/// Times are in hundredths, shown as minutes, seconds and hundredths with digit 10 between
	/// groups: 6543 is 1 min 05.43 s, d0 d1 d10 d0 d5 d10 d4 d3. Digits step 90 apart, and a
	/// reversed number ends at the right: 40 puts d4 at 810 and d0 at 900.
	/// </summary>
	[Theory]
	[InlineData(907, false, 6543, "d9@0 d0@90 d7@180", "d0 d1 d10 d0 d5 d10 d4 d3")]
	[InlineData(40, true, 599999, "d4@810 d0@900", "d9 d9 d10 d5 d9 d10 d9 d9")]
	public void NumberAndTimeDrawTheirDigits(int number, bool reverse, int centis, string digits, string time)
	{
		NGNum num = new NGNum(LAYOUT.LayoutLT, new Rect(0, 0, 1000, 100), "d{0}", number, -10, reverse);
		NGTime clock = new NGTime(LAYOUT.LayoutLT, new Rect(0, 200, 0, 0), "d{0}", centis);
		NGGTime gclock = new NGGTime("d", new NGSize(18, 33), new NGSize(6, 23), new Rect(-6, 8, 14, 23));
		Start(() => { num.Draw(); clock.Draw(); gclock.Draw(LAYOUT.LayoutLT, new Rect(0, 400, 18, 33), centis);
			gclock.Draw(LAYOUT.LayoutLT, new Rect(0, 600, 18, 33), centis + 100 * 60 * 100); });
		Host.Step();
		Func<float, IEnumerable<DrawEntry>> row = y => Host.drawList.Where(e => e.rect.y >= y && e.rect.y < y + 100).OrderBy(e => e.rect.x);
		Assert.Equal(digits, string.Join(" ", row(0).Select(e => e.what + "@" + e.rect.x)));
		Assert.Equal(time, string.Join(" ", row(200).Select(e => e.what)));
		Assert.Equal(time, string.Join(" ", row(400).Select(e => e.what)));
		// NGGTime advances 18 per digit and 6 per separator, drawing each separator 6 to the left:
		// the second minute digit ends at 36, the separator sits at 30 and the seconds start at
		// 42.
		Assert.Equal("0 18 30 42 60 72 84 102", string.Join(" ", row(400).Select(e => e.rect.x)));
		// 100 minutes more: NGGTime has no digit for the tens of minutes past 9.
		Assert.Equal(time.Substring(3), string.Join(" ", row(600).Select(e => e.what)));
	}
}
