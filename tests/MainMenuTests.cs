using UnityEngine;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void MainMenuShowsItsButtonsAndVersion()
	{
		Play.Fresh();
		Host.Step(3);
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
