/*
 * Theme and stage selection menu. Start fetches the GameController and MainGUI on the same object
 * and builds the theme frame. Picking the easy theme sets the game mode and builds a stage grid
 * from saved awards and lap times, which ShowStage then draws. Clicking a stage spends a use from
 * the oil manager and loads that stage, or opens the shop when none is left.
 */
using UnityEngine;

public class GUIMenu : MonoBehaviour 
{
	private	GameController	game;
	private	MainGUI			gui;

	private Texture[]	txTrophy;
	private Texture[]	txTrophyChallenge;

	private Texture		txThemeBG;
	private Texture		txBack;

	private NGElement	frameTheme;
	private NGElement	frameStage;
	private	NGElement	frameGarage;

	#region public
	public GUIMenu()
	{

	}
	#endregion

	#region private
	// Use this for initialization
	private void	Start () 
	{
		game 	= GetComponent<GameController>();
		gui		= GetComponent<MainGUI>();
		txTrophyChallenge = new Texture[4];
		RP3D.LoadTextures(txTrophyChallenge, "trophyChallenge{0:0}", 4);
		txThemeBG = (Texture2D)Resources.Load("Theme/theme_back_001", typeof(Texture2D));
		txBack = (Texture2D)Resources.Load("Main/back", typeof(Texture2D));

		frameTheme = new NGElement(NG.NGGUI.LAYOUT.LayoutCT, new Rect(0, 0, 1280, 800));
		NGButton	theme01 = new NGButton(NG.NGGUI.LAYOUT.LayoutLT, new Rect(0, 0, 0, 0), "Theme/theme_01_001", new NGButton.delegateResult(ClickedEasy));
		// This tile has no callback, so pressing it does nothing.
		NGButton	themeOpenSoon = new NGButton(NG.NGGUI.LAYOUT.LayoutLT, new Rect(265, 0, 249, 214), "Theme/theme_Opensoon_001");
		NGElement	frameLevel = new NGElement(NG.NGGUI.LAYOUT.LayoutCT, new Rect(25, 163, 795, 536));
		frameTheme.Add(frameLevel);
		frameLevel.Add(theme01);
		frameLevel.Add(themeOpenSoon);
	}

	/// <summary>
	/// The button's tag must hold an integer car index; otherwise int.Parse throws.
	/// </summary>
	private void	ClickedCar(NGElement e)
	{
		RPCarButton	car = (RPCarButton)e;
		car.Select(true);
		RP3D.ChangeCar(int.Parse(car.tag));
	}

	private void	ClickedOK(NGElement e)
	{
		print ("language = " + Application.systemLanguage);
		gui.SetMode(MainGUI.GUIMode.MENU);
	}

	private void	CreateStageButton()
	{
		frameStage = new NGElement(NG.NGGUI.LAYOUT.LayoutCT, new Rect(0, 0, 1280, 800), "Stage/original-stage-back");
		NGElement	eStageBack = new NGElement(NG.NGGUI.LAYOUT.LayoutCT, new Rect(0, 114, 1008, 560));
		frameStage.Add(eStageBack);
		// Stages sit eight to a row, spaced 126 across and 138 down: stage 10 (i = 9) is at column
		// 1, row 1, offset (126, 138).
		for (int i = 0; i < game.GetMaxStage(game.GetGameMode()); i++) {
			int		col = i%8;
			int		row = i/8;
			int		rX	= col * 126;
			int		rY	= row * 138;
			int		stageNum = i+1;
			// PlayerPrefs.GetInt returns 0 for an unsaved key, so an unplayed stage shows trophy
			// image 0 and a time of 0.
			int		trophy = PlayerPrefs.GetInt(game.GetDataName() + "Award " + stageNum);
			int		time = PlayerPrefs.GetInt(game.GetDataName() + "Lap Time " + stageNum);
			StageButton	stage = new StageButton(NG.NGGUI.LAYOUT.LayoutLT, new Rect(rX, rY, 0, 0), "Stage/original-stage-trophy0" + trophy+"", new NGButton.delegateResult(ClickedStage), stageNum);
			eStageBack.Add(stage);
			NGNum	eNum = new NGNum(NG.NGGUI.LAYOUT.LayoutLB, new Rect(7, 10, 31, 39), "Stage/num-{0}", stageNum, -11, false);
			stage.Add(eNum);
			NGTime	eTime	= new NGTime(NG.NGGUI.LAYOUT.LayoutLB, new Rect(3, -18, 126, 22), "Stage/timenum-{0}", time, -5, true);
			stage.Add(eTime);

		}
		print(string.Format("Stage/text_realCity_{0:000}", (int)game.GetGameMode()+1));
		// The caption is chosen by game mode index plus one, padded to three digits: mode 0 loads
		// text_realCity_001.
		NGElement ctStage = new NGElement(NG.NGGUI.LAYOUT.LayoutCT, new Rect(380, 694, 0, 0), string.Format("Stage/text_realCity_{0:000}", (int)game.GetGameMode()+1));
		frameStage.Add(ctStage);
		if (RP3D.useOil) {
			frameStage.Add(game.GetOilManager().GetFrame());
		}
	}
	
	/// <summary>
	/// When there is no oil manager, the click is ignored.
	/// </summary>
	public	void	ClickedStage(NGElement element)
	{
		OilManager	oil = game.GetOilManager();
		if (oil != null) {
			if (oil.UseCount()) {
				StageButton	stage = (StageButton)element;
				game.LoadStage(stage.GetIndex());
			} else {
				gui.SetMode(MainGUI.GUIMode.SHOP);
			}
		}
	}

	public	void	ShowStage(float ratio)
	{
		// The grid is built once on first show; ClickedTheme rebuilds it so a theme change shows
		// that mode's stages.
		if (frameStage == null) {
			CreateStageButton();
		}

		frameStage.Draw(false);
	}

	public	void	ShowTheme()
	{
		NGG.DrawTextureRatio(NG.NGGUI.LAYOUT.LayoutCT, new Rect(0, 0, 1280, 800), txThemeBG, false);
		frameTheme.Draw(false);
		
		if (NGG.ButtonRatio(NG.NGGUI.LAYOUT.LayoutCB, new Rect(-443, 20, 91, 91), txBack, false)) {
			gui.SetMode(MainGUI.GUIMode.MAIN_MENU);
		}
	}
	
	private void	ClickedTheme()
	{
		gui.SetMode(MainGUI.GUIMode.MENU);
		CreateStageButton();
	}

	public void		ClickedEasy(NGElement element)
	{	
		game.ChangeTheme(GameController.GameMode.EASY);
		ClickedTheme();
	}

	private	void DrawNumber(NG.NGGUI.LAYOUT layout, Rect rect, int num, float ratio)
	{
		// Only single digits have textures; any other value is logged and skipped.
		if (num < 0 || 9 < num) {
			print ("[Error] DrawNumber : num = " + num);
			return;
		}
		NGG.DrawTexture(layout, rect, gui.GetNumTexture(num), ratio, false);
	}
	#endregion
}
