using System;
using System.IO;
using System.Linq;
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
		foreach (var (what, mode) in new[] { ("Main/Start/", MainGUI.GUIMode.THEME), ("Main/original-main-ranking", MainGUI.GUIMode.RANK), ("Main/original-main-credit", MainGUI.GUIMode.CREDIT) })
		{
			Play.Tap(Host.drawList.First(e => e.what.StartsWith(what)).what);
			Assert.Equal(mode, Play.Gui.GetMode());
			Play.Gui.SetMode(MainGUI.GUIMode.MAIN_MENU);
			Host.Step();
		}
		Host.Key(KeyCode.Escape);
		Host.Step();
		Assert.True(Host.quit);
		Assert.Empty(Host.exceptions);
	}
}
