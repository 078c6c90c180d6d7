/*
 * Runs the main menu on a fresh install: no banner image is drawn, yet a tap at a fixed point
 * opens the link read from the banner file; the menu shows its buttons and version, and Escape
 * quits.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void MainMenuShowsItsButtonsAndVersion()
	{
		Play.Fresh();
		Host.Step();
		Assert.DoesNotContain(Host.drawList, e => e.what.Contains("buttonBanner"));
		string log = Play.Out(() =>
		{
			Host.Tap(113 + 108, 327 + 41);
			Host.Step(3);
		});
		Assert.Contains("OpenURL " + File.ReadAllText(Path.Combine(Play.Root, "stubs/www/www.game-studio.example/RP3D/buttonBannerURL_android.txt")).Trim(), log);
		Assert.Equal(MainGUI.GUIMode.MAIN_MENU, Play.Gui.GetMode());
		Assert.NotNull(Play.Drawn("Main/original-main-back"));
		Assert.NotNull(Play.Drawn("Main/original-main-ranking"));
		Assert.NotNull(Play.Drawn("Main/original-main-credit"));
		Assert.NotNull(Play.Drawn("\"Ver. 1.0.1\""));
		Host.Key(KeyCode.Escape);
		Host.Step();
		Assert.True(Host.quit);
		Assert.Empty(Host.exceptions);
	}
}
