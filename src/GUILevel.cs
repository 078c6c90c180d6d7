/*
 * Level screen. Start builds an element tree with a background, a level shield, a back button and
 * a trophy count out of 60. Show draws it, and ChangeLevel and ChangeTrophy update the shield and
 * the count. Ratio rescales drawing by screen height every frame. Show and the Change methods need
 * Start to have run, because the elements are created there.
 */
using UnityEngine;

public class GUILevel : MonoBehaviour 
{
	public GUIStyle gs;
	public GUIStyle gs2;

	private bool	backGame;
	private NGElement	view;
	private NGElement	eLevel;
	private NGLabel		lTrophy;

	private delegate void	delegateRetryFunction(NGToggleButton toggle);
	private	delegateRetryFunction	retryFunction;


	#region public
	public GUILevel()
	{

	}
	/// <summary>
	/// The menu flag is kept for ClickedBack: true returns to PLAY and false to MAIN_MENU.
	/// </summary>
	public void	Show(bool menu=false)
	{
		backGame = menu;
		view.Draw(false);
	}

	public void	ChangeTrophy(int count)
	{
		lTrophy.ChangeText(count.ToString());
	}

	public void	ChangeLevel(int level)
	{
		// The level is padded to two digits, so level 3 loads level/levelShield_03.
		Texture2D	tex = (Texture2D)Resources.Load(string.Format("level/levelShield_{0:00}", level), typeof(Texture2D));
		eLevel.ChangeTexture(tex);
	}

	public void	ClickedBack(NGElement e)
	{
		if (backGame) {
			MainGUI gui = GetComponent<MainGUI>();
			gui.SetMode(MainGUI.GUIMode.PLAY);

		} else {
			MainGUI gui = GetComponent<MainGUI>();
			gui.SetMode(MainGUI.GUIMode.MAIN_MENU);
		}
	}
	#endregion

	#region private
	// Use this for initialization
	void Start () 
	{
		Ratio();
		view 	= new NGElement(NG.NGGUI.LAYOUT.LayoutCT, new Rect(0, 0, 1280, 800), "level/bus_level_back", false);
		eLevel	= new NGElement(NG.NGGUI.LAYOUT.LayoutCT, new Rect(218, 233, 0, 0), "level/levelShield_11", false);
		view.Add(eLevel);
		view.Add(new NGButton(NG.NGGUI.LAYOUT.LayoutCB, new Rect(-443, 20, 91, 91), "Main/back", new NGButton.delegateResult(ClickedBack), false));
		lTrophy = new NGLabel(NG.NGGUI.LAYOUT.LayoutCT, new Rect(221, 604, 1, 1), "12", gs, false);
		view.Add(lTrophy);
		string maxTrophy = "/" + 60;
		NGLabel lMaxTrophy	 = new NGLabel(NG.NGGUI.LAYOUT.LayoutCT, new Rect(224, 614, 1, 1), maxTrophy, gs2, false);
		view.Add(lMaxTrophy);
	}
	
	// Update is called once per frame
	void Update () 
	{
		Ratio();
	}

	/// <summary>
	/// Hides the loading screen, then advances the level through the GameController on the object
	/// named "Main Camera".
	/// </summary>
	private	void	ClickedNext(NGElement toggle)
	{
		ShowLoading(false);
		GameController	game = GameObject.Find("Main Camera").GetComponent<GameController>();
		game.NextLevel();
	}

	private void	ShowLoading(bool show=true)
	{
		MainGUI gui = GetComponent<MainGUI>();
		gui.ShowLoading(show);
	}
	
	private void	Ratio()
	{
		// The layout is designed for 800 pixels of height, so a 1080-high screen gives a ratio of
		// 1.35.
		float	ratio = Screen.height/800f;
		NGG.SetRatio(ratio);
	}


	#endregion

}
