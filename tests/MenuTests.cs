/*
 * Walks the menu screens of the full game. Each test starts a fresh install through Play.Fresh or
 * Play.IntoStage, sometimes seeding PlayerPrefs first, then taps what the last frame drew and
 * checks the GUI mode and draw list. Cases cover ads on start, saved stage records, pause,
 * ranking, credit, wheel, gear stick and the update popup, whose config each case writes to its
 * own temporary folder.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Three frames bring up the main menu, then a tap at a fixed point that the tests below expect
	/// to open the theme screen.
	/// </summary>
	static void Start()
	{
		Host.Step(3);
		Host.Tap(1023, 434);
		Host.Step();
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(1, false)]
	public void StartOpensThemeWithAdsUnlessRemovedAndBackReturns(int removeAd, bool ads)
	{
		Play.Fresh();
		// RemoveAd is set after Fresh and before any frame: 0 lets AdMob start, 1 keeps it off.
		PlayerPrefs.SetInt("RemoveAd", removeAd);
		Start();
		Assert.Equal(MainGUI.GUIMode.THEME, Play.Gui.GetMode());
		Assert.Equal(ads, AdMobAndroid.initialised);
		Host.Step();
		Assert.NotNull(Play.Drawn("Theme/theme_01_001"));
		Play.Tap("Main/back");
		Assert.Equal(MainGUI.GUIMode.MAIN_MENU, Play.Gui.GetMode());
	}

	[Fact]
	public void ThemeOpensStageSelectWithSavedRecordsAndBackReturns()
	{
		Play.Fresh();
		// Stage 3 of city1 gets award 2 and a lap time of 6543 hundredths.
		PlayerPrefs.SetInt("city1Award 3", 2);
		PlayerPrefs.SetInt("city1Lap Time 3", 6543);
		Start();
		Play.Tap("Theme/theme_01_001");
		Assert.Equal(MainGUI.GUIMode.MENU, Play.Gui.GetMode());
		Host.Step();
		// All 20 stages draw a trophy and 19 show none; two entries after stage 3's trophy02 come
		// its number and the eight digits of 01:05.43, with 10 as separator.
		Assert.Equal(20, Host.drawList.Count(e => e.what.StartsWith("Stage/original-stage-trophy0")));
		Assert.Equal(19, Host.drawList.Count(e => e.what == "Stage/original-stage-trophy00"));
		int i = Host.drawList.FindIndex(e => e.what == "Stage/original-stage-trophy02");
		Assert.Equal("Stage/num-3", Host.drawList[i + 2].what);
		Assert.Equal(new[] { 0, 1, 10, 0, 5, 10, 4, 3 }.Select(n => "Stage/timenum-" + n),
			Host.drawList.Skip(i + 3).Take(8).Select(e => e.what));
		Play.Tap("Main/back");
		Assert.Equal(MainGUI.GUIMode.THEME, Play.Gui.GetMode());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void PauseResumesRestartsAndGoesBackToStageSelect()
	{
		Play.IntoStage(1);
		Assert.Equal(MainGUI.GUIMode.PLAY, Play.Gui.GetMode());
		Assert.Equal(1167, Play.Drawn("Game/PlayBtMenu").rect.x);
		Play.Tap("Game/PlayBtMenu");
		// Pausing sets timeScale to 0; resume restores 1 and hides the panel, and restart returns
		// to READY with time running.
		Assert.Equal(0f, Time.timeScale);
		Play.Tap("Game/PlayBtResume");
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Play.Drawn("Game/PlayBtResume"));
		Play.Tap("Game/PlayBtMenu");
		Play.Tap("Game/PlayBtRestart");
		Assert.Equal(MainGUI.GUIMode.READY, Play.Gui.GetMode());
		Assert.Equal(1f, Time.timeScale);
		Host.Step(100);
		Play.Tap("Game/PlayBtMenu");
		Play.Tap("Game/PlayBtStage");
		Host.Step(2);
		Assert.Equal("stage0", Application.loadedLevelName);
		Assert.Equal(MainGUI.GUIMode.MENU, Play.Gui.GetMode());
		Assert.NotNull(Play.Drawn("Stage/original-stage-back"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void RankingShowsLevelAndTrophiesAndGoesBack()
	{
		Play.Fresh();
		// Five stages with 3 trophies each give the 15 shown.
		for (int n = 1; n <= 5; n++)
			PlayerPrefs.SetInt("city1Award " + n, 3);
		Host.Step(3);
		Play.Tap("Main/original-main-ranking");
		Assert.Equal(MainGUI.GUIMode.RANK, Play.Gui.GetMode());
		Host.Step();
		Assert.NotNull(Play.Drawn("level/levelShield_09"));
		Assert.NotNull(Play.Drawn("\"15\""));
		Play.Tap("Main/back");
		Assert.Equal(MainGUI.GUIMode.MAIN_MENU, Play.Gui.GetMode());
		// IntoStage starts a fresh install, so the in-game ranking shows 0 trophies and goes back
		// to play.
		Play.IntoStage(1);
		Play.Tap("play/play_levelSield_11");
		Assert.Equal(MainGUI.GUIMode.RANK_GAME, Play.Gui.GetMode());
		Host.Step();
		Assert.NotNull(Play.Drawn("level/levelShield_11"));
		Assert.NotNull(Play.Drawn("\"0\""));
		Play.Tap("Main/back");
		Assert.Equal(MainGUI.GUIMode.PLAY, Play.Gui.GetMode());
	}

	[Fact]
	public void CreditShowsPictureAndTapReturns()
	{
		Play.Fresh();
		Host.Step(3);
		Play.Tap("Main/original-main-credit");
		Assert.Equal(MainGUI.GUIMode.CREDIT, Play.Gui.GetMode());
		Host.Step();
		Assert.NotNull(Play.Drawn("Main/original-credit"));
		Host.Tap(900, 100);
		Host.Step();
		Assert.Equal(MainGUI.GUIMode.MAIN_MENU, Play.Gui.GetMode());
	}

	[Fact]
	public void WheelSpringsBackToZeroAfterRelease()
	{
		Play.IntoStage(1);
		// Finger 2 moves 200 right and 200 down from its press, turning the wheel about 90
		// degrees; ten frames after release the drawn angle and the game's steering are both 0.
		Host.Touch(2, TouchPhase.Began, 189, 407);
		Host.Step();
		Host.Touch(2, TouchPhase.Moved, 389, 607);
		Host.Step();
		Assert.InRange(Play.Drawn("Game/Handle").angle, 85f, 95f);
		Host.Touch(2, TouchPhase.Ended, 389, 607);
		Host.Step(10);
		Assert.Equal(0f, Play.Drawn("Game/Handle").angle);
		Assert.Equal(0f, Play.Game.GetAngleHandler());
	}

	[Fact]
	public void GearStickDraggedUpSwitchesToRAndDownToD()
	{
		Play.IntoStage(1);
		// A press on the stick's centre without moving leaves gear D.
		Rect stick = Play.Drawn("Game/PlayGearStick").rect;
		float x = stick.x + stick.width / 2;
		Host.Touch(3, TouchPhase.Began, x, stick.y + stick.height / 2);
		Host.Step();
		Host.Touch(3, TouchPhase.Ended, x, stick.y + stick.height / 2);
		Host.Step();
		Assert.True(Play.Game.GetGearD());
		Host.Touch(3, TouchPhase.Began, x, stick.y + stick.height / 2);
		Host.Step();
		// Dragging to 120 above the stick's top switches to R; the rect is read again before
		// dragging 200 below its top back to D.
		Host.Touch(3, TouchPhase.Moved, x, stick.y - 120);
		Host.Step();
		Host.Touch(3, TouchPhase.Ended, x, stick.y - 120);
		Host.Step();
		Assert.False(Play.Game.GetGearD());
		Assert.NotNull(Play.Drawn("Game/gearR"));
		stick = Play.Drawn("Game/PlayGearStick").rect;
		Host.Touch(3, TouchPhase.Began, x, stick.y + stick.height / 2);
		Host.Step();
		Host.Touch(3, TouchPhase.Moved, x, stick.y + 200);
		Host.Step();
		Host.Touch(3, TouchPhase.Ended, x, stick.y + 200);
		Host.Step();
		Assert.True(Play.Game.GetGearD());
	}

	[Theory]
	[InlineData("1.0.2", "0", "updatenow/UpdateBar_newversion_001")]
	[InlineData("1.0.2", "1", "updatenow/UpdateBar_newstage_001")]
	[InlineData("1.0.1", "0", null)]
	public void UpdatePopupOnlyWhenVersionsDiffer(string version, string stage, string bar)
	{
		// Each case writes its own config under a new temporary root, used as the www root for
		// this fresh install.
		string root = Path.Combine(Path.GetTempPath(), "parking-tests", Guid.NewGuid().ToString("N"));
		string dir = Path.Combine(root, "www.parking-config.example", "RP3D");
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "config.txt"), "[Update]\nversionAndroid=" + version + "\nstage=" + stage + "\n");
		Play.Fresh("stage0", root);
		Host.Step(4);
		// A version equal to the 1.0.1 the menu shows keeps the main menu; otherwise the popup
		// appears, its bar chosen by the stage flag.
		if (bar == null)
		{
			Assert.Equal(MainGUI.GUIMode.MAIN_MENU, Play.Gui.GetMode());
			return;
		}
		Assert.Equal(MainGUI.GUIMode.MAIN_UPDATE, Play.Gui.GetMode());
		Assert.NotNull(Play.Drawn(bar));
		// OK opens a market link; X closes the popup, and the bar is gone on the next frame.
		Assert.Contains("OpenURL market://", Play.Out(() => Play.Tap("updatenow/UpdateBttn_OK_001")));
		Play.Tap("updatenow/UpdateBttn_X_001");
		Assert.Equal(MainGUI.GUIMode.MAIN_MENU, Play.Gui.GetMode());
		Host.Step();
		Assert.Null(Play.Drawn(bar));
	}
}
