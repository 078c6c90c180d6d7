/*
 * Runs the whole on-screen interface of a driving and parking game from one Unity component. OnGUI
 * picks what to draw from the current GUIMode. Touches become accelerator, brake, steering, gear,
 * zoom and camera-pan commands, which reach sibling components through SendMessage. Update
 * advances a millisecond clock, gameTime, that the ready countdown, the result time and the time
 * limit all read. Start loads textures, scales control rectangles from an 800-pixel-high design
 * and builds the main-menu element tree. A round moves from READY to PLAY through ShowReady, then
 * to a result popup through Success or Fail, each of which calls Stop to release every held
 * control.
 */
using UnityEngine; 
using System;
using System.Security.Cryptography;
using System.Collections;
using NG;

public class MainGUI : MonoBehaviour {
	/// <summary>
	/// Selects the branch OnGUI draws. NORMAL and SHOP draw nothing here, and PLAY, the three POPUP
	/// modes, CREATE_ID, CREATE_PW and LOGIN all fall through to ShowGame.
	/// </summary>
	public enum GUIMode : int {
		MAIN_MENU,
		NORMAL,
		MENU,
		PLAY,
		POPUP_SUCCESS,
		POPUP_FAIL,
		READY,
		POPUP_TIMEOVER,
		CREDIT,
		RANK,
		RANK_GAME, THEME, SHOP, MAIN_UPDATE,
		CREATE_ID, CREATE_PW, LOGIN
	};

	public GUIMode guiMode = GUIMode.MENU;
	/// <summary>
	/// Filled by SetMode with the mode being left and restored by BackMode, so only one step of
	/// history is kept.
	/// </summary>
	private GUIMode oldMode = GUIMode.PLAY;
	/// <summary>
	/// Static, so it outlives a scene reload. A component that starts in MAIN_MENU stays there the
	/// first time, and later starts switch to the stage MENU.
	/// </summary>
	static GUIMode staticMode = GUIMode.MAIN_MENU;
	public int limitSeconds = 60;
	const float menuInterval = 105;		// 기어, 액셀, 메뉴 버튼 간격
	/// <summary>
	/// One countdown step in milliseconds. ShowReady uses it for its steps, and Start multiplies it
	/// by limitSeconds.
	/// </summary>
	const int countDownTick = 1000;
	const int MaxAchievement = 7;		// 최대 도전과제 개수

	bool showDebug = false;
	
	/// <summary>
	/// Each of these holds the fingerId of the touch currently holding that control, with -1
	/// meaning no finger. The Moved and Ended phases are routed by comparing against them.
	/// </summary>
	int accID = -1;
	int breakID = -1;
	int handlerID = -1;
	int stickID = -1;
	int panID = -1;
	
	/// <summary>
	/// While true, Update stops adding to gameTime and skips ProcessInput.
	/// </summary>
	bool bTimeStop = true;
	/// <summary>
	/// Number of heart icons ShowGame draws in a row, each 90 design pixels apart.
	/// </summary>
	int life = 5;
	
	GUIMenu menu;
	string newVersion;
    private string version = "1.0.1";
	
	GameController game;
	/// <summary>
	/// Grab radius for the steering wheel in design pixels, multiplied by ratio before use.
	/// ProcessInput tests it only after the pedal, stick and zoom rectangles have missed.
	/// </summary>
	const int handlerRadius = 400;

	GUILevel rank;
	NGElement screen;

	NGSpriteButton spiteStart;
	const string URL_RESOURCE = "http://www.game-studio.example/rp3d/";
	const string URL_FACEBOOK = "www.facebook.com/example.game";
	const string URL_VERSION = "https://play.google.com/store/apps/details?id=com.example.realparking3d&hl=en";
	const string URL_BANNER = "http://www.game-studio.example/RP3D/bannerURL_android.txt";
	const string URL_BUTTONBANNER = "http://www.game-studio.example/RP3D/buttonBannerURL_android.txt";
	const string URL_CAPPUCCINO = "https://play.google.com/store/apps/details?id=com.example.RP3DCappuccino&feature=more_from_developer";
	NGElement view;
    NGElement buttonUpdate;
    NGButton buttonLink;
    NGElement eBalloon;

	public GUIStyle gs, gs2;
	NGElement viewUpdate, eGameView;
	
	/// <summary>
	/// Time left in centiseconds, recomputed by every GetRemainTime call.
	/// </summary>
	public int remainTime;
	int lifeCashOnOff;
	/// <summary>
	/// When true, ShowGame shows the countdown and fails the round at zero. When false, it shows
	/// elapsed time.
	/// </summary>
	bool limitMode;

	Texture txMainBg, txUpdateBG, txUpdateBtClose, txUpdateBtOK,
		txUpdatePopupSystem, txUpdatePopupMap,
		txGearD, txGearR, txZoomIn, txZoomOut, txGearStick, txBack, txGameMessageParking,
		txNewRecord, BgStopwatchOff, txTimeIcon, txUpdateYes, txUpdateNo, txLife, txHandle,
		txRetry, txNext,
		txAcc, txBreak, txPopBG, txSlash;
	Texture[] txStage, txCountDown, txLoadingRing, txTrophyBig, txStageNum, 
			txDownLoadTeture, txAward, txAchievementCard, txAchievementOffCard,
			txTrophyCountNumber;
	
	// 포즈메뉴 버튼
	Texture txResume, txbtMenu, txRestart, txGoMenu;
	
	Texture txResultBG, txLoadingBG, txBG;
	Rect rtAcc, rtAccCheck, rtBreak, rtBreakCheck, rtHandler, rtGearBG, rtGearDStick, rtGearRStick, rtGearStick,
		rtZoomIn, rtZoomOut, rtRotation, rtBtMenuOrigin;

	bool downHandler;
	/// <summary>
	/// Scale from the 800-pixel design height to the real screen; a 1080-pixel-high screen gives
	/// 1.35.
	/// </summary>
	float ratio;
	Vector3 oldMousePos;
	Touch touchHandler;
	long startTime, oldTime;
	DateTime oldDate;
	Texture[] txTimeList;
	/// <summary>
	/// Wheel rotation in degrees, clamped to plus or minus 360. It springs back to zero in Update
	/// whenever no finger holds the wheel.
	/// </summary>
	float angleHandler;
	/// <summary>
	/// Elapsed milliseconds while bTimeStop is false.
	/// </summary>
	int gameTime;
	int readyTime;
	bool downGear;
	/// <summary>
	/// Spring-back speed in degrees per second, so a wheel turned 90 degrees returns to centre in
	/// 0.25 seconds.
	/// </summary>
	float speedHandler = 360;
	bool showGameMenu;
	bool isCountDown;
	bool gearD = true;  // true = 전진기어, false = 후진기어
	
	// 기록 표시
	int award;
	bool bNewRecord;
	NGGTime nggTimeResult;
	
	// 다운로드
	string[] downloadFilename = { "notice_android.png", "banner_android.png", "buttonBanner_android.png" };
	static bool showUpdatePopup;
	int indexDownloadTexture = 0;

	// 달성 메시지
	bool showGameMessage;
	float gameMessageTime;
	
	// 로딩 화면
	bool showLoading;
	/// <summary>
	/// Frames each loading-ring image stays up; with 8 images one cycle lasts 80 frames.
	/// </summary>
	int loadingSpeed = 10, loadingCount;

	// 아이디 생성
	TouchScreenKeyboard keyboard;
	string nick;

	public string debugText = string.Empty;
	int playCount;

	// 다운로드 배너 URL
	public IEnumerator DownloadBannerURL(string url) {
		WWW www = new WWW(url);
		yield return www;
		if(www.error != null) {
			print("www.error : " + www.error);
			yield break;
		}
		string target = www.text.Trim();
		print("Download : Banner URL = " + target);
		if(IsWebURL(target))
			Application.OpenURL( target );
	}

	bool IsWebURL(string text) {
		Uri uri;
		// Relative text such as "abc" fails TryCreate, and an absolute address with another scheme
		// fails the scheme test.
		if(!Uri.TryCreate(text, UriKind.Absolute, out uri)) return false;
		return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
	}

	/// <summary>
	/// Looks only at whether the request succeeded and never reads its body. On success it starts
	/// the downloads for slots 0 and 2, and the printed newVersion is whatever LoadedConfig stored.
	/// </summary>
	public IEnumerator DownloadVersion() {
		WWW www = new WWW(URL_VERSION);
		yield return www;
		if(www.error == null) {
			StartCoroutine(Download(0));
			StartCoroutine(Download(2));
			print( "Download : newVersion = '" + newVersion +"', " + "current version = " + version);
		}else {
			print("www.error : " + www.error);
		}
	}

	/// <summary>
	/// Stores the fetched texture in its slot. On error the slot stays null, and the draw code
	/// skips null slots.
	/// </summary>
	public IEnumerator Download(int index) {
		if(downloadFilename.Length <= indexDownloadTexture)
			yield return null;
		WWW www = new WWW(URL_RESOURCE + downloadFilename[index]);
		yield return www;
		print("Download : " + downloadFilename[index]);
		if(www.error == null) {
			txDownLoadTeture[index] = www.texture;
		}else {
			print("www.error : " + www.error);
		}
		// Runs after slot 2's request whether or not it succeeded. The "balloon" preference shows
		// the hint balloon once per install.
		if(index == 2) {
			if(PlayerPrefs.GetInt("balloon") != 1) {
				eBalloon.Show(true);
				PlayerPrefs.SetInt("balloon", 1);
			}
		}
	}

	public int GetGameTime() {
		// Converts milliseconds to centiseconds, so 12345 ms becomes 1234.
		return gameTime/10;
	}
	
	public int GetRemainTime() {
		// For example, with limitSeconds 60 and gameTime 15000 ms, the result is 6000 - 1500 =
		// 4500 centiseconds. It never goes below zero.
		remainTime = Mathf.Max(0, limitSeconds * 100 - gameTime/10);
		return remainTime;
	}
	
	public void SetMode(GUIMode mode) {
		// These four modes are logged as a screen view before the equality check, so setting the
		// same mode again still logs it.
		if( mode == GUIMode.MAIN_MENU || mode == GUIMode.PLAY || mode == GUIMode.POPUP_SUCCESS || mode == GUIMode.POPUP_FAIL )
			GoogleAnalytics.instance.LogScreen( "" + Application.loadedLevelName + " - " + mode);
		
		// Returning early keeps oldMode from being overwritten with the current mode, so BackMode
		// still leads to a different screen.
		if( guiMode == mode ) return;
		oldMode = guiMode;
		guiMode = mode;
	}
	
	public void BackMode() {
		guiMode = oldMode;
	}

	// 레디모드로 초기화
	public void Restart() {
		guiMode = GUIMode.READY;
		angleHandler = 0;
		downGear = false;
		isCountDown = false;
		showGameMenu = false;
		
		Time.timeScale = 1.0f;
		bTimeStop = false;
		
		ChangeGear(true);
		game.ZoomOut(0);
	}

	public void StartTime() {
		gameTime= 0;
		bTimeStop = false;
	}

	public void ShowLoading(bool show) {
		// The ring animation restarts from its first image only when hidden becomes shown, not on
		// repeated show calls.
		if(showLoading == false && show == true) {
			loadingCount = 0;
		}
		showLoading = show;
	}

	public void ShowGameMessage(float time) {
		gameMessageTime = time;
		showGameMessage = true;	
	}
	
	public GUIMode GetMode() {
		return guiMode;
	}
	
	public bool GetGear() {
		return gearD;
	}
	
	public void Success(int award, bool bNewRecord) {
		this.award = award;
		this.bNewRecord = bNewRecord;

		// The mode is set before Stop, so the popup is already up when the controls are released.
		SetMode(GUIMode.POPUP_SUCCESS);
		Stop();
	}

	public void ChangeLife(int life) {
		this.life = life;
	}

	public void Fail() {
		SetMode(GUIMode.POPUP_FAIL);
		Stop();
	}
	
	public int Stop() {
		// Stopping the clock also halts the Update loop's call to ProcessInput. The release
		// messages keep the car from holding pedals or the wheel behind a popup.
		bTimeStop = true;
		
		accID = -1;
		breakID = -1;
		downHandler = false;
		handlerID = -1;
		
		SendMessage("SetDownAcc", false);
		SendMessage("SetDownBreak", false);
		SendMessage("SetDownHandler", false);
		
		// Returns the millisecond component of the time StartCountDown recorded.
		return oldDate.Millisecond;
	}
	
	GUILevel GetRank() {
		// Looks the component up lazily and caches it.
		if(rank) return rank;
		rank = gameObject.GetComponent<GUILevel>();
		return rank;
	}
	
	void Start() {
		debugText = SystemInfo.deviceUniqueIdentifier;
		
		newVersion = version;
		game = GetComponent<GameController>();
		menu = GetComponent<GUIMenu>();
		rank = gameObject.GetComponent<GUILevel>();
		
		print( "Divice ID = " + SystemInfo.deviceUniqueIdentifier);
		
		Time.timeScale = 1;
		LoadResource();
		
		// Must be set before UpdateRect and before any RectByScale call, since they all multiply
		// by it.
		ratio = Screen.height/800f;

		NGG.SetRatio( ratio );
		
		UpdateRect();
		txbtMenu = (Texture2D)Resources.Load("Game/PlayBtMenu", typeof(Texture2D));
		txResume = (Texture2D)Resources.Load("Game/PlayBtResume", typeof(Texture2D));
		txRestart = (Texture2D)Resources.Load("Game/PlayBtRestart", typeof(Texture2D));
		txGoMenu = (Texture2D)Resources.Load("Game/PlayBtStage", typeof(Texture2D));
		txResultBG = (Texture2D)Resources.Load("Game/ResultBG", typeof(Texture2D));
		txLoadingBG = (Texture2D)Resources.Load("Main/LoadingBG", typeof(Texture2D));
		txBG = (Texture2D)Resources.Load("Main/black back", typeof(Texture2D));
		
		rtBtMenuOrigin = new Rect(20, 24, 93, 95);

		nggTimeResult = new NGGTime("Game/LT-num-", new NGSize(18f, 33f), new NGSize(6f, 23f), new Rect(-6,  8, 14, 23), true);		
		// This clears bTimeStop, so gameTime runs from the first frame until Stop is called.
		StartCountDown(limitSeconds*countDownTick);
		
		if(guiMode == GUIMode.MAIN_MENU) {
			SetMode(staticMode);
			staticMode = GUIMode.MENU;
		}

		// Nested centre-top elements, each narrower than its parent: screen is 1424 wide, view
		// 1280 and eMain 1054 in design units. ShowMainMenu draws the tree through screen.
		screen = new NGElement(NGGUI.LAYOUT.LayoutCT, new Rect(0f, 0f, 1424f, 800f), null, false);
		view = new NGElement(NGGUI.LAYOUT.LayoutCT, new Rect(0f, 0f, 1280f, 800f), null, false);
		screen.Add( view );
		NGElement eMain = new NGElement(NGGUI.LAYOUT.LayoutCT, new Rect(0f, 0f, 1054f, 800f), null, false);
		view.Add( eMain );
		
		// An animated button whose frames are advanced from Update each frame.
		spiteStart = new NGSpriteButton(NGGUI.LAYOUT.LayoutCT, new Rect(383f, 321f, 208f, 226f),
			ClickedStart, "Main/Start/ori-bttn-start_{0:00000}", 44, 30f );
		spiteStart.Show( true );
		eMain.Add( spiteStart );
		eMain.Add( new NGButton(NGGUI.LAYOUT.LayoutLT, new Rect(0f, 408f, 216f, 82f),
			"Main/original-main-ranking", ClickedRank, false ) );
		// Created without a texture. ShowMainMenu gives it the downloaded slot 2 image once that
		// arrives.
		buttonLink = (NGButton)eMain.Add( 
            new NGButton(NGGUI.LAYOUT.LayoutLT, new Rect(0f, 327f, 216f, 82f), string.Empty, ClickedSkyRacing, false ) );
		// The hint balloon hangs 70 design units above the link button and stays hidden until
		// Download for slot 2 first completes.
		eBalloon = buttonLink.Add(
            new NGElement(NGGUI.LAYOUT.LayoutLT, new Rect(0f, -70f, 0f, 0f), "Main/trigger_balloon_001", false ) );
		eBalloon.Show( false );
        eMain.Add( new NGButton(NGGUI.LAYOUT.LayoutLT, new Rect(0f, 507f, 0f, 0f),
            "Main/original-main-credit", ClickedCredit, false ) );

		// Not added to the menu tree. ShowGame draws it directly, and ChangeLevel swaps its image.
		eGameView = new NGButton(NGGUI.LAYOUT.LayoutLT, new Rect(385f, 19f, 0f, 0f),
			"play/play_levelSield_01", ClickedGameRank, false );
	}

	public void ChangeLevel(int level ) {
		// Level 3, for example, loads "play/play_levelSield_03".
		Texture tx = (Texture2D)Resources.Load( string.Format( "play/play_levelSield_{0:00}", level ), typeof(Texture2D));
		eGameView.ChangeTexture( tx );
	}

	public void HideAd() {
	}

	public void ToggleHeart(NGElement e) {
		NGToggleButton toggle = (NGToggleButton)e;
		game.EnableLifeCash(toggle.IsOn());
	}

	public void UpdateRect() {
		// A value of 1 puts the wheel bottom-right and the gear and pedals bottom-left. Any other
		// value, including an unset key, mirrors them.
		int handlerRight = PlayerPrefs.GetInt("handlerRight");
		
		NGGUI.LAYOUT handlerPos = NGGUI.LAYOUT.LayoutRB;
		NGGUI.LAYOUT gearPos = NGGUI.LAYOUT.LayoutLB;
		
		if(handlerRight != 1) {
			handlerPos = NGGUI.LAYOUT.LayoutLB;
			gearPos = NGGUI.LAYOUT.LayoutRB;
		}
		
		{
			rtZoomIn = Layout( NGGUI.LAYOUT.LayoutLT, RectByScale(146, 135, 91, 92) );
			rtZoomOut = Layout( NGGUI.LAYOUT.LayoutLT, RectByScale( 40, 135, 91, 92) );
		}
		
		// Background of the pedal block. The pedal and check rectangles below are offsets inside
		// it, moved by its position through RectAdd.
		Rect rtBG = NGG.Layout(gearPos, NGG.RectByScale(40, 10, 260, 244, ratio));
		Rect rtAccRect = NGG.RectByScale(183, 0, 77, 217, ratio);
		// The check rectangles used for touch tests are larger than the drawn pedals, so a touch a
		// little off the image still counts.
		Rect rtAccCheckRect = NGG.RectByScale(140, 0, 160, 217, ratio);
		Rect rtBreakRect = NGG.RectByScale(0, 85, menuInterval, 79, ratio);
		Rect rtBreakCheckRect = NGG.RectByScale(-10, -80, 125, 297, ratio);
		
		rtAcc = NGG.Layout(NGGUI.LAYOUT.LayoutLT, NGG.RectAdd(rtAccRect, new Rect(rtBG.x, rtBG.y, 0, 0)));
		rtAccCheck = NGG.Layout(NGGUI.LAYOUT.LayoutLT, NGG.RectAdd(rtAccCheckRect, new Rect(rtBG.x, rtBG.y, 0, 0)));
		rtBreak = NGG.Layout(NGGUI.LAYOUT.LayoutLT, NGG.RectAdd(rtBreakRect, new Rect(rtBG.x, rtBG.y, 0, 0)));
		rtBreakCheck = NGG.Layout(NGGUI.LAYOUT.LayoutLT, NGG.RectAdd(rtBreakCheckRect, new Rect(rtBG.x, rtBG.y, 0, 0)));
		
		rtHandler = NGG.Layout(handlerPos, NGG.RectByScale(46, 50, 286, 286, ratio));
		rtRotation = NGG.Layout(NGGUI.LAYOUT.LayoutCC, NGG.RectByScale(0, 0, 400, 400, ratio));
		
		Rect rtGearStickBG = new Rect(20, 324, 150, 214);
		// The D rest position sits at design y 110 and the R rest at y 30, so R is the higher one
		// on screen.
		Rect rtGearBGStick = NGG.RectByScale(86, 110, 67, 75, ratio);
		Rect rtGearRBGStick = NGG.RectByScale(86, 30, 67, 75, ratio);
		
		rtGearBG = NGG.Layout(gearPos, NGG.RectByScale(rtGearStickBG.x, rtGearStickBG.y, 
			rtGearStickBG.width, rtGearStickBG.height, ratio));
		
		rtGearRStick = NGG.Layout(NGGUI.LAYOUT.LayoutLT, new Rect(rtGearBG.x + rtGearRBGStick.x, 
			rtGearBG.y + rtGearRBGStick.y, rtGearRBGStick.width, rtGearRBGStick.height));
		 
		rtGearDStick = NGG.Layout(NGGUI.LAYOUT.LayoutLT, new Rect(rtGearBG.x + rtGearBGStick.x, 
			rtGearBG.y + rtGearBGStick.y, rtGearBGStick.width, rtGearBGStick.height));
		
		// The stick starts at the D rest, matching gearD's default of true.
		rtGearStick = rtGearDStick;
	}

	public void ClickedStart(NGElement element) {
		SetMode(GUIMode.THEME);

		// An ad manager is started only when the "RemoveAd" preference is not 1.
		if(PlayerPrefs.GetInt("RemoveAd") == 1) return;
		AdMobManager.Init();
	}

	public void ClickedGameRank(NGElement element) {
		game.CheckID(true);
	}

	public void ClickedRank(NGElement element) {
		game.CheckID(false);
	}

	public void ClickedShop(NGElement element) {
		SetMode(GUIMode.SHOP);
	}

	public void ClickedSkyRacing(NGElement element) {
        StartCoroutine( DownloadBannerURL(URL_BUTTONBANNER) );
	}

	public void ClickedCappuccino(NGElement element) {
		Application.OpenURL(URL_CAPPUCCINO);
	}

	public void ClickedUpdate(NGElement element) {
		game.OpenDownloadLink();
	}

	public void ClickedFacebook(NGElement element) {
		Application.OpenURL(URL_FACEBOOK);		
	}

	public void ClickedRegister(NGElement e) {
		// A guest account goes to ID creation, and any other account to password creation.
		if(PlayerPrefs.GetInt("Guest") == 1) SetMode(GUIMode.CREATE_ID);
		else SetMode(GUIMode.CREATE_PW);
	}
	
	public void ClickedCredit(NGElement element) {
		SetMode(GUIMode.CREDIT);
	}
	
	public void LoadedConfig() {
		Config config = GetComponent<Config>();

		string value = null;
		value = config.GetValue("Update", "versionAndroid");
		// A missing config value keeps the built-in version, so no popup appears. Any difference
		// from the built-in version, not only a higher one, raises the popup.
		if(value != null) newVersion = value;

		if(version != newVersion) {
			showUpdatePopup = true;
		}
	}
	
	public void DebugPrint(string text) {
	}
		
	void LoadResource() {
		txMainBg = (Texture2D)Resources.Load("Main/original-main-back", typeof(Texture2D));
		
		txUpdateBG = (Texture2D)Resources.Load("updatenow/Update_blackback_001", typeof(Texture2D));
		txUpdateBtClose = (Texture2D)Resources.Load("updatenow/UpdateBttn_X_001", typeof(Texture2D));
		txUpdateBtOK = (Texture2D)Resources.Load("updatenow/UpdateBttn_OK_001", typeof(Texture2D));
		
		txUpdatePopupSystem = (Texture2D)Resources.Load("updatenow/UpdateBar_newversion_001", typeof(Texture2D));
		txUpdatePopupMap = (Texture2D)Resources.Load("updatenow/UpdateBar_newstage_001", typeof(Texture2D));

		txGearD = (Texture2D)Resources.Load("Game/gearD", typeof(Texture2D)); 
		txGearR = (Texture2D)Resources.Load("Game/gearR", typeof(Texture2D));
		txZoomIn = (Texture2D)Resources.Load("Game/zoomin", typeof(Texture2D));
		txZoomOut = (Texture2D)Resources.Load("Game/zoomout", typeof(Texture2D));
		txGearStick = (Texture2D)Resources.Load("Game/PlayGearStick", typeof(Texture2D));
		txBack = (Texture2D)Resources.Load("Main/back", typeof(Texture2D));
		txGameMessageParking = (Texture2D)Resources.Load("Game/warnningParking", typeof(Texture2D));
		txNewRecord = (Texture2D)Resources.Load("Game/original-next-bestLT", typeof(Texture2D));
		
		BgStopwatchOff = (Texture2D)Resources.Load("Game/PlayTimeBG", typeof(Texture2D));
		txTimeIcon = (Texture2D)Resources.Load("Game/timer", typeof(Texture2D));
		txLife = (Texture2D)Resources.Load("Game/life", typeof(Texture2D));
		txHandle = (Texture2D)Resources.Load("Game/Handle", typeof(Texture2D));
		txAcc = (Texture2D)Resources.Load("Game/Accel", typeof(Texture2D));
		txBreak = (Texture2D)Resources.Load("Game/Break", typeof(Texture2D));
		txPopBG = (Texture2D)Resources.Load("Game/BgPop", typeof(Texture2D));
		txSlash = (Texture2D)Resources.Load("Game/slash", typeof(Texture2D));
		
		txRetry = (Texture2D)Resources.Load("Game/bus_next_retry_001", typeof(Texture2D));
		txNext = (Texture2D)Resources.Load("Game/bus-next-ok_001", typeof(Texture2D));
		
		txLoadingRing = new Texture[8];
		for(int i=0;i <8; i++)
			txLoadingRing[i] = (Texture2D)Resources.Load("Main/LoadingIcon" + i, typeof(Texture2D));
		
		// Slots 0 to 9 hold digits and slot 10 holds the separator that DrawTime draws between
		// minutes, seconds and hundredths.
		txTimeList = new Texture[11];
		for(int i=0;i <11; i++)
			txTimeList[i] = (Texture2D)Resources.Load("Game/num" + i, typeof(Texture2D));
		
		txCountDown = new Texture[3];
		for(int i=0;i <3; i++)
			txCountDown[i] = (Texture2D)Resources.Load("Game/Count" + (i+1), typeof(Texture2D));
		
		txTrophyBig = new Texture[4];
		for(int i=0;i <4; i++)
			txTrophyBig[i] = (Texture2D)Resources.Load("Game/original-next-shield-trophy" + i, typeof(Texture2D));
		
		// 스테이지 번호
		txStageNum = new Texture[21];
		RP3D.LoadTextures( txStageNum, "Game/{0:0}", 21 );
		
		// 결과창 타이틀
		txAward = new Texture[4];
		for(int i=0; i < 4; i++)
			txAward[i] = (Texture2D)Resources.Load("Game/titleResult" + i, typeof(Texture2D));
		
		// 도전과제 카드
		txAchievementCard = new Texture[MaxAchievement];
		txAchievementOffCard = new Texture[MaxAchievement];
		for(int i=0;i < MaxAchievement; i++) {
			txAchievementCard[i] = (Texture2D)Resources.Load("Achievement" + i, typeof(Texture2D));
			txAchievementOffCard[i] = (Texture2D)Resources.Load("AchievementOff" + i, typeof(Texture2D));
		}
		
		// 상점 보유 트로피 카운트
		txTrophyCountNumber = new Texture[10];
		for(int i =0; i < 10; i++)
			txTrophyCountNumber[i] = (Texture2D)Resources.Load("trophyCountNum" + i, typeof(Texture2D));
		
		// Download slots start null, so the menu, banner and link button skip them until each
		// download fills its own slot.
		txDownLoadTeture = new Texture[downloadFilename.Length];
		for(int i=0; i < downloadFilename.Length; i++) {
			txDownLoadTeture[i] = null;
		}
	}
	
	Rect RectByScale(Rect r) {
		return new Rect(r.x*ratio, r.y*ratio, r.width * ratio, r.height * ratio);
	}
	
	Rect RectByScale(float left, float top, float width, float height) {
		return new Rect(left*ratio, top*ratio, width * ratio, height * ratio);
	}
	
	public Texture GetTimeTexture(long t) {
		Texture tx = null;
		// Out-of-range values log and return null.
		if(0 <= t && t <= 10) tx = txTimeList[t];
		else print( "t = " + t);
		return tx; 
	}
	
	// Update is called once per frame
	void Update () {
		// Checked first so that the Escape key quits before any other work in the frame.
		if(Input.GetKey(KeyCode.Escape)) {
			Application.Quit();
			return;
		}
		
		spiteStart.Update(Time.deltaTime );
		
		// Touches steer the car only during PLAY with the clock running, so the ready countdown
		// and popups ignore them.
		if(!bTimeStop && (guiMode == GUIMode.PLAY)) {			
			ProcessInput();
		}
		
		// 핸들 원래 위치로 돌아가는 움직임
		if(!downHandler && angleHandler != 0) {
			// For example, at 10 degrees with a 0.02 s frame, the wheel goes to 2.8. The next step
			// gives -4.4, and because the sign flips the wheel lands on 0 instead of overshooting.
			float a = angleHandler - Mathf.Sign(angleHandler) * speedHandler * Time.deltaTime;
			if(Mathf.Sign( angleHandler ) != Mathf.Sign( a )) angleHandler = 0;
			else angleHandler = a;
			SendMessage("SetAngleHandler", angleHandler);
		}		
		
		// Each frame adds whole milliseconds, so a 0.0167 s frame adds 16.
		if(!bTimeStop) gameTime += (int)(Time.deltaTime * 1000);

		if(showGameMessage) {
			gameMessageTime -= Time.deltaTime;
			if(gameMessageTime < 0) showGameMessage = false;
		}
	}
	
	void StartCountDown(int millisecond) {
		remainTime = millisecond;
		oldDate = DateTime.Now;
		bTimeStop = false;
	}
	
	void OnGUI () {
		// Drawn before the current screen. The loading ring itself is drawn after the screen so
		// that it appears on top.
		if(showLoading) {
			NGG.Button(NGGUI.LAYOUT.LayoutCT, 
				new Rect(0, 0, Screen.width, Screen.height - 80), null);
		}

		if(guiMode == GUIMode.MAIN_MENU) ShowMainMenu();
		else if(guiMode == GUIMode.NORMAL) {
		}else if(guiMode == GUIMode.MENU) {
			DrawBG();
			ShowMenu();
			
		}else if(guiMode == GUIMode.READY)  ShowReady();
		else if(guiMode == GUIMode.CREDIT) {
			GUICredit credit = GetComponent<GUICredit>();
			// The credits screen goes back to the main menu once its Show call returns true.
			if(credit.Show()) SetMode(GUIMode.MAIN_MENU);
		}else if(guiMode == GUIMode.RANK) {
			DrawBG();
			rank.Show(false);
		}else if(guiMode == GUIMode.RANK_GAME) {
			DrawBG();
			rank.Show(true);
		}else if(guiMode == GUIMode.THEME) {
			DrawBG();
			menu.ShowTheme();
		}else if(guiMode == GUIMode.SHOP  ) {
		}else if(guiMode == GUIMode.MAIN_UPDATE ) {
			DrawBG();
			ShowMainUpdate();
		}else {
			ShowGame();
		}
		
		if(showLoading) DrawLoading();

		if(showDebug) {
			GUIStyle gs = new GUIStyle();
			gs.normal.textColor = new Color(1, 1, 1);
			NGG.LabelRatio(NGGUI.LAYOUT.LayoutLT, new Rect(0, 0, 1280, 800), debugText, gs);
		}	
	}
	
	void DrawBG() {
		NGG.DrawTexture(NGGUI.LAYOUT.LayoutLT, 
			new Rect(0, 0, Screen.width, Screen.height), txBG);
	}
	
	void DrawLoading() {
		// For example, a loadingCount of 25 gives 25 % 80 = 25 and image 2.
		int speed = loadingCount % (loadingSpeed * 8);
		int index = speed / loadingSpeed;
		
		Rect bg = NGG.Layout(NGGUI.LAYOUT.LayoutCC, NGG.RectByScale(0, 0, 451, 102, ratio));
		Rect icon = NGG.Layout(NGGUI.LAYOUT.LayoutLT, NGG.RectByScale(52, 23, 56, 56, ratio));
		NGG.DrawTexture(NGGUI.LAYOUT.LayoutLT, bg, txLoadingBG);
		NGG.DrawTexture(NGGUI.LAYOUT.LayoutLT, NGG.RectAdd(icon, new Rect(bg.x, bg.y, 0, 0)), txLoadingRing[index]);
		loadingCount++;
	}

	bool IsEnglish(char ch) {
		if( 'a' <= ch && ch <= 'z') return true;
		if( 'A' <= ch && ch <= 'Z') return true;
		return false;
	}
	
	bool IsNumeric(char ch) {
		if( '0' <= ch && ch <= '9') return true;
		return false;
	}
	
	void ShowMainUpdate() {
		// Cleared so that going back to the main menu does not reopen this screen.
		showUpdatePopup = false;
		NGG.DrawTextureRatio(NGGUI.LAYOUT.LayoutCT, new Rect(0, 0, 1280, 800), txMainBg);
		GUI.DrawTexture(
			new Rect(0, 0, Screen.width, Screen.height),
			txUpdateBG, ScaleMode.StretchToFill);
		
		Texture tx = txUpdatePopupSystem;
		Config config = GetComponent<Config>();
		// A config "stage" value of "1" shows the new-stage popup, and anything else shows the
		// new-version popup.
		if( config.GetValue("Update", "stage") == "1") tx = txUpdatePopupMap;

		GUI.DrawTexture(Layout(NGGUI.LAYOUT.LayoutCC, RectByScale( 0, 0, 815, 254 )), tx, ScaleMode.StretchToFill);
		GUI.DrawTexture(Layout(NGGUI.LAYOUT.LayoutCC, RectByScale( 0, 70, 202, 68 )), txUpdateBtOK, ScaleMode.StretchToFill);
		
		// A transparent button sits over the drawn OK image, in the same rectangle.
		if(GUI.Button(Layout(NGGUI.LAYOUT.LayoutCC, RectByScale( 0, 70, 202, 68 )), "", 
			gs)) game.OpenDownloadLink();
		if(GUI.Button(Layout(NGGUI.LAYOUT.LayoutCC, RectByScale( 370, -90, 46, 47 )), txUpdateBtClose, gs)) 
			SetMode(GUIMode.MAIN_MENU);
	}
	
	// 메인 메뉴
	void ShowMainMenu() {
		NGG.DrawTextureRatio(NGGUI.LAYOUT.LayoutCT, new Rect(0, 0, 1280, 800), txMainBg);
		spiteStart.Draw( false );
		screen.Draw( false );
		
		if(txDownLoadTeture[0] != null)
			GUI.DrawTexture(
				Layout(NGGUI.LAYOUT.LayoutLB, 
				RectByScale( 30, 30, 600, 300 )),
				txDownLoadTeture[0]);
		if(txDownLoadTeture[2] != null)
			buttonLink.ChangeTexture(txDownLoadTeture[2]);

		// The mode change takes effect on the next OnGUI pass.
		if(showUpdatePopup) SetMode(GUIMode.MAIN_UPDATE);

		GUIStyle gs = new GUIStyle();
		gs.normal.textColor = Color.white;
		NGG.Label( NGGUI.LAYOUT.LayoutLB, new Rect( 10, -280, 200, 300 ), 
			"Ver. " + version, gs );
	}
	
	// 게임
	void ShowGame() {
		Rect rtStopwatch = new Rect(20,  29, 329, 88);
		GUI.DrawTexture(Layout(NGGUI.LAYOUT.LayoutLT, 
			RectByScale(rtStopwatch)), BgStopwatchOff);
		
		// 엑셀, 브레이크
		GUI.DrawTexture(rtAcc, txAcc);
		GUI.DrawTexture(rtBreak, txBreak);
		
		// 기어
		Texture txGear;
		if(gearD) txGear = txGearD;
		else txGear = txGearR;
		GUI.DrawTexture(rtGearBG, txGear, ScaleMode.StretchToFill, true, 4);
		GUI.DrawTexture(rtGearStick, txGearStick);
		
		// 줌인/아웃 버튼
		GUI.DrawTexture(rtZoomIn, txZoomIn);
		GUI.DrawTexture(rtZoomOut, txZoomOut);

		eGameView.Draw( false );
		
		// 라이프 이미지
		for(int i = 0; i < life; i++)
			GUI.DrawTexture(Layout(NGGUI.LAYOUT.LayoutLT, 
				RectByScale( 495 + i*90, 35, 86, 82	)), txLife);

		int time = GetRemainTime();
		// Outside limit mode the display shows elapsed time. Inside it, reaching zero while
		// playing calls Fail and then overrides the popup with TIMEOVER, which leaves oldMode at
		// POPUP_FAIL.
		if(!limitMode) time = GetGameTime();
		if(time < 1 && guiMode ==  GUIMode.PLAY  && limitMode == true) {
			Fail();
			SetMode(GUIMode.POPUP_TIMEOVER);
		}
		
		int x = 100;
		int y = 57;
		DrawTime(time, new Rect(x, y, 32, 39), NGGUI.LAYOUT.LayoutLT);
		
		Vector2 v = new Vector2(rtHandler.x + rtHandler.width/2 - 0.5f, 
			rtHandler.y + rtHandler.height/2 - 0.5f);
		// Rotates the GUI matrix around the wheel centre, draws the wheel, then undoes the
		// rotation so that later draws are not turned.
		GUIUtility.RotateAroundPivot(angleHandler, v);
		GUI.DrawTexture(rtHandler, txHandle);
		GUIUtility.RotateAroundPivot(-angleHandler, v);

		if(	showGameMessage) {
			GUI.DrawTexture(Layout(NGGUI.LAYOUT.LayoutCC, 
				RectByScale(0 , -152, 224, 235 )), txGameMessageParking);
		}
		
		// Pausing sets timeScale to 0, which freezes deltaTime and so stops gameTime and the wheel
		// spring until Resume.
		if(showGameMenu) {	// 메뉴
			GUI.DrawTexture(
				new Rect(0, 0, Screen.width, Screen.height),
				txResultBG);
			
			if(NGG.Button(NGGUI.LAYOUT.LayoutRT, rtBtMenuOrigin, txResume, ratio)) {
				showGameMenu = false;
				Time.timeScale = 1.0f;
			}
			
			// The pause buttons are spaced menuInterval apart from the menu button's origin.
			if(NGG.Button(NGGUI.LAYOUT.LayoutRT, NGG.RectAdd(rtBtMenuOrigin, new Rect(menuInterval, 0, 0, 0)), txGoMenu, ratio)) {
				game.LoadStage(0);
			}
			
			if(NGG.Button(NGGUI.LAYOUT.LayoutRT, NGG.RectAdd(rtBtMenuOrigin, new Rect(210, 0, 0, 0)), txRestart, ratio)) {
				Retry();
			}
		}else if(GetMode() == GUIMode.POPUP_SUCCESS ) {
			// On success the menu button is drawn but cannot be clicked.
			NGG.DrawTexture(NGGUI.LAYOUT.LayoutRT, rtBtMenuOrigin, txbtMenu, ratio);
		}else {
			if(	NGG.Button(NGGUI.LAYOUT.LayoutRT, rtBtMenuOrigin, txbtMenu, ratio) ){
				showGameMenu = true;
				Time.timeScale = 0.0f;
			}
		}
		
		if(guiMode == GUIMode.POPUP_SUCCESS) ShowSuccess();
		else if(guiMode == GUIMode.POPUP_FAIL || guiMode == GUIMode.POPUP_TIMEOVER) ShowFailed();
	}
	
	// 스텝표시
	void ShowStep() {
		int showType = 0;
		
		if(showType == 0) {
			GUI.DrawTexture(Layout(NGGUI.LAYOUT.LayoutRT, 
			RectByScale(260, 30, 91, 68)),	txStageNum[game.GetCurrStep()]);
			GUI.DrawTexture(Layout(NGGUI.LAYOUT.LayoutRT, 
			RectByScale(220, 30, 47, 68)), txSlash);								
			GUI.DrawTexture(Layout(NGGUI.LAYOUT.LayoutRT, 
			RectByScale(130, 30, 91, 68)), txStageNum[game.GetTotalStep()]);
		}else if(showType == 1) {
			float ratio = 0.7f;
			GUI.DrawTexture(Layout(NGGUI.LAYOUT.LayoutLT, 
			RectByScale(250, 140, 91 * ratio, 68 * ratio)),	txStageNum[game.GetCurrStep()]);
			GUI.DrawTexture(Layout(NGGUI.LAYOUT.LayoutLT, 
			RectByScale(310, 140, 47 * ratio, 68 * ratio)), txSlash);								
			GUI.DrawTexture(Layout(NGGUI.LAYOUT.LayoutLT, 
			RectByScale(350, 140, 91 * ratio, 68 * ratio)), txStageNum[game.GetTotalStep()]);
		}
	}
	
	void ShowMenu() {
		menu.ShowStage(ratio);
		
		if(NGG.ButtonRatio(NGGUI.LAYOUT.LayoutCB, new Rect(-443, 20, 91, 91), txBack, false)) 
			SetMode(GUIMode.THEME);
	}
	
	public void DrawTime(int centisecond, Rect rect, NGGUI.LAYOUT layout) {
		// For example, 7534 centiseconds gives minute 1, second 15 and 34 hundredths, drawn as
		// 01:15:34. The variable named millisecond holds hundredths.
		long minute = centisecond/100/60;
		long second = centisecond/100%60;
		long millisecond = centisecond%100;

		int w = 19;
		float space = 0;

		// The centring shift applies only to the centre layout. It moves both separators by half
		// the digit width, less half a separator width.
		if(layout == NGGUI.LAYOUT.LayoutCC) space = - rect.width/2 + w/2;

		// Each later glyph is drawn 4 design units further left, so neighbouring digits overlap
		// slightly.
		int interval = -4;
		
		NGG.DrawTexture(layout, 
			new Rect(rect.x, rect.y, rect.width, rect.height), 
			GetTimeTexture(minute/10), ratio, false);    
		NGG.DrawTexture(layout, 
			new Rect(rect.x + rect.width + interval, rect.y, rect.width, rect.height), 
			GetTimeTexture(minute%10), ratio, false);
		NGG.DrawTexture(layout, 
			new Rect(rect.x + rect.width*2 + interval*2 + space, rect.y, w, rect.height), 
			GetTimeTexture(10), ratio, false);
		NGG.DrawTexture(layout, 
			new Rect(rect.x + rect.width*2 + w + interval*3, rect.y, rect.width, rect.height),
			GetTimeTexture(second/10), ratio, false);     
		NGG.DrawTexture(layout, 
			new Rect(rect.x + rect.width*3 + w + interval*4, rect.y, rect.width, rect.height), 
			GetTimeTexture(second%10), ratio, false);
		NGG.DrawTexture(layout, 
			new Rect(rect.x + rect.width*4 + w + interval*5 + space, rect.y, w, rect.height), 
			GetTimeTexture(10), ratio, false);
		NGG.DrawTexture(layout, 
			new Rect(rect.x + rect.width*4 + w*2 + interval*6, rect.y, rect.width, rect.height),
			GetTimeTexture(millisecond/10), ratio, false);
		NGG.DrawTexture(layout, 
			new Rect(rect.x + rect.width*5 + w*2 + interval*7, rect.y, rect.width, rect.height), 
			GetTimeTexture(millisecond%10), ratio, false);		
	}
	
	void DrawScore(int score, Rect rect) {
		// Scores below 1 draw nothing.
		if(score < 1) return;
		
		string sMinute = "" + score;
		
		int cnt = sMinute.Length;
		// Draws digits from right to left, starting one width left of rect.x. For 305, i=1 gives
		// 5, i=2 gives 5/10=0 and i=3 gives 305/100=3.
		for(int i = 1; i <= cnt; i++) {
			int a = score % (int)Mathf.Pow(10, i);
			if(1 < i) a = a / (int)Mathf.Pow( 10, i-1);

			Rect r = rect;
			r.x = rect.x - i * rect.width;

			GUI.DrawTexture(r, 
			GetTimeTexture(a));    
		}
	}
	
	void ShowReady() {
		// The first call only records the start time. The countdown relies on Restart having
		// cleared bTimeStop so that gameTime advances.
		if(	isCountDown == false) {
			readyTime = gameTime;
			isCountDown = true;
		}else {
			int texture = 0;
			// From 0 to 1000 ms it shows image 2 ("Count3"), then image 1 and then image 0. After
			// 3000 ms it enters PLAY and calls game.Go, and that frame still draws image 0.
			if(	readyTime+3000 < gameTime) {
				SetMode(GUIMode.PLAY);
				game.Go();
				isCountDown = false;							// 카운트다운 초기화
			}else if( readyTime+2000 < gameTime ) {
				texture = 0;
			}else if(	readyTime+countDownTick < gameTime ) {
				texture = 1;
			}else {
				texture = 2;
			}
			GUI.DrawTexture(Layout(NGGUI.LAYOUT.LayoutCC, 
				RectByScale(0, -64, 195, 210 )), txCountDown[texture]);
		}
		ShowBanner();
	}

	void ShowBanner() {
		if(txDownLoadTeture[1] != null) {
			if(GUI.Button(Layout(NGGUI.LAYOUT.LayoutCB, RectByScale(0, 0, 1000, 150)), txDownLoadTeture[1], gs)) {
        		StartCoroutine( DownloadBannerURL(URL_BANNER) );
			}
		}
	}
	
	public Texture GetNumTexture(int num) {
		// Only single digits 0 to 9 have textures, and anything else returns null.
		if(num < 0 || 9 < num) return null;
		return txTrophyCountNumber[num];
	}
	
	void ShowSuccess() {
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), txPopBG);
		
		if(GUI.Button(Layout(NGGUI.LAYOUT.LayoutCT, RectByScale(0, 578, 216, 82)), txNext, gs))
			game.NextLevel();
		if(GUI.Button(Layout(NGGUI.LAYOUT.LayoutCT, RectByScale(0, 657, 216, 82)), txRetry, gs)) 
			game.Retry();

		ShowResult();

		NGG.DrawTextureRatio(NGGUI.LAYOUT.LayoutCT, new Rect(-74, 460, 0, 0), txTimeIcon);
		nggTimeResult.Draw(NGGUI.LAYOUT.LayoutCT, new Rect(-37, 464, 28, 33), GetGameTime());	
		
		showGameMessage = false;
	}

	void ShowResult() {
		// Awards 1 to 3 each have a title with its own size. An award of 0 or less draws no title
		// and no trophy.
		if(award == 1) 
			GUI.DrawTexture(Layout(NGGUI.LAYOUT.LayoutCT, RectByScale(0, 126, 321, 95)),
			txAward[award]);
		else if(award == 2) 
			GUI.DrawTexture(Layout(NGGUI.LAYOUT.LayoutCT, RectByScale(7, 144, 445, 97)),
			txAward[award]);
		else if(award == 3) 
			GUI.DrawTexture(Layout(NGGUI.LAYOUT.LayoutCT, RectByScale(0, 126, 399, 110)),
			txAward[award]);

		if(0 < award) GUI.DrawTexture(
			Layout(NGGUI.LAYOUT.LayoutCT, RectByScale(0, 214, 297, 353)),
			txTrophyBig[award]);
		
		if(bNewRecord == true) {
			Rect r = Layout(NGGUI.LAYOUT.LayoutCT, RectByScale(1, 500, 256, 64));
			GUI.DrawTexture(r, txNewRecord);
		}
	}
	
	/// <summary>
	/// The failure screen reuses the index-0 title and trophy images, which the success screen
	/// never shows.
	/// </summary>
	void ShowFailed() {
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), txPopBG);
		GUI.DrawTexture(Layout(NGGUI.LAYOUT.LayoutCT, RectByScale(0, 126, 293, 84	)), txAward[0]);
		GUI.DrawTexture(Layout(NGGUI.LAYOUT.LayoutCT, RectByScale(0, 214, 297, 353 )), txTrophyBig[0]); 
		
		if(GUI.Button(Layout(NGGUI.LAYOUT.LayoutCT, RectByScale(	0, 578, 216, 82	)), txRetry, gs)) 
			game.Retry();
		
		showGameMessage = false;
	}
	
	void ProcessInput() {
		if(Input.touchCount <= 0) return;
		
		SmoothFollow smoothFollow = (SmoothFollow)GetComponent(typeof(SmoothFollow));
		
		for(int i = 0; i < Input.touchCount; i++) { 
			Touch touch = Input.GetTouch(i); 
			// Touch positions have their origin at the bottom-left, so y is flipped into GUI space
			// before every rectangle test.
			Vector2 position = new Vector2(touch.position.x, Screen.height - touch.position.y);
			
			// A finger that was not holding a control and lifts inside the gear background toggles
			// the gear. The stick's own finger is excluded so that a drag is not also counted as a
			// tap.
			if(touch.phase == TouchPhase.Ended) {
				if(touch.fingerId == accID) {
					SendMessage("SetDownAcc", false);
					accID = -1;
				}else if(touch.fingerId == breakID) {
					SendMessage("SetDownBreak", false);
					breakID = -1;
				}else if(touch.fingerId == handlerID) {
					SendMessage("SetDownHandler", false);
					downHandler = false;
					handlerID = -1;
				}else if(touch.fingerId != stickID && rtGearBG.Contains(position)) {
					ToggleGear();
				}
				
				if(touch.fingerId == stickID) {
					// Releasing the stick switches gear only when it was dragged past its rest
					// toward the other gear: above the D rest while in D, or below the R rest
					// while in R.
					if(gearD == true && rtGearStick.y < rtGearDStick.y) {
						ChangeGear(false);
					}else if(gearD == false && rtGearRStick.y < rtGearStick.y) {
						ChangeGear(true);
					}
					
					stickID = -1;
				}else if(touch.fingerId == panID) {
					if(smoothFollow) smoothFollow.DragEnd();
					panID = -1;
				}
			}else if(touch.phase == TouchPhase.Began) {
				// Began tests run in priority order: brake, accelerator, stick, zoom, wheel, then
				// camera pan. The first hit claims the finger.
				if(rtBreakCheck.Contains(position)) {
					SendMessage("SetDownBreak", true);
					breakID = touch.fingerId;
				}else if(rtAccCheck.Contains(position)) {
					SendMessage("SetDownAcc", true);
					accID = touch.fingerId;
				}else if(rtGearStick.Contains(position)) {
					stickID = touch.fingerId;
				}else if(rtZoomIn.Contains(position)) {
					game.ZoomIn(0);
				}else if(rtZoomOut.Contains(position))  {
					game.ZoomOut(0);
				}else if(CalcDistFromHandler(position) < handlerRadius * ratio) {
					oldMousePos = new Vector3(position.x, position.y, 0);
					
					SendMessage("SetDownHandler", true);
					downHandler = true;
					handlerID = touch.fingerId;
				}else if(rtRotation.Contains(position) && smoothFollow && guiMode == GUIMode.PLAY) {
					smoothFollow.DragStart(position);
					smoothFollow.StartPan(position);
					panID = touch.fingerId;
				}
			}else if(touch.phase == TouchPhase.Moved) {
				if(touch.fingerId == handlerID) {
					// The steering change is the angle between the previous and current vectors
					// from the wheel centre, with acos of their dot product as the size and the
					// cross product's z as the direction.
					Vector3 v = new Vector3(rtHandler.x + rtHandler.width/2, rtHandler.y + rtHandler.height/2, 0);
					Vector3 o = oldMousePos - v;
					Vector3 n = new Vector3(position.x, position.y, 0) - v;
					
					o.Normalize();
					n.Normalize();
					
					Vector3 cz = Vector3.Cross(n,o);
					
					float dot = Vector3.Dot(o, n);
					float angle = Mathf.Acos(dot) * Mathf.Sign(-cz.z);
					// Rounding can push the dot product slightly past 1, so acos gives NaN and the
					// step is treated as zero.
					if(float.IsNaN(angle)) angle = 0;
					
					// 180 / 3.14 approximates radians to degrees, and the clamp allows at most two
					// full turns each way.
					angleHandler += angle * 180 / 3.14f;
					angleHandler = Mathf.Min(Mathf.Max(angleHandler, -360), 360);
					SendMessage("SetAngleHandler", angleHandler);
					
					oldMousePos = position;
				}else if(touch.fingerId == stickID) {
					rtGearStick = rtGearRStick;
					float interval = rtGearStick.width/2;
					// The stick's top follows the finger, clamped so that its centre stays between
					// the R rest and the D rest.
					rtGearStick.y = Mathf.Clamp(position.y, rtGearRStick.y + interval, rtGearDStick.y + interval) - interval;
				}else if(touch.fingerId == panID && smoothFollow && guiMode == GUIMode.PLAY) {
					SendMessage("MsgDrag", position);
				}
			}
		}
	}
	
	void ToggleGear() {
		ChangeGear(!gearD);
	}
	
	void ChangeGear(bool bGearD) {
		// Snaps the stick image to the chosen gear's rest rectangle and tells the car.
		if(bGearD) rtGearStick = rtGearDStick;
		else rtGearStick = rtGearRStick;
		gearD = bGearD;
		SendMessage("SetGearD", bGearD);
	}
	
	void ChangeCamera() {
		camera.enabled = true;
	}
	
	float CalcDistFromHandler(Vector2 position) {
		Vector2 v = new Vector2(rtHandler.x + rtHandler.width/2, rtHandler.y + rtHandler.height/2);
		Vector2 d = position - v;
		// The magnitude is already non-negative, so this is simply the distance to the wheel
		// centre.
		return Mathf.Abs(d.magnitude);
	}
	
	/// <summary>
	/// The mouse version of ProcessInput. Positions come from Event.current, already in GUI space,
	/// so no y flip is needed.
	/// </summary>
	void ProcessMouseInput() {
		if(!Event.current.isMouse) return;
		
		if(guiMode == GUIMode.NORMAL && Event.current.type == EventType.MouseDown) ChangeCamera();
		    
		Vector2 position = Event.current.mousePosition;
		SmoothFollow smoothFollow = (SmoothFollow)GetComponent(typeof(SmoothFollow)); 
		
		if(Event.current.type == EventType.MouseDown) {
			if(rtBreakCheck.Contains(position)) {
				SendMessage("SetDownBreak", true);
			}else if(rtAccCheck.Contains(position)) {
				SendMessage("SetDownAcc", true);
			}else if(rtZoomIn.Contains(position)) {
				game.ZoomIn(0);
			}else if(rtZoomOut.Contains(position)) {
				print("zoom out");
				game.ZoomOut(0);
			}else if(CalcDistFromHandler(position) < handlerRadius * ratio) {
				SendMessage("SetDownHandler", true);
				downHandler = true;
				oldMousePos = new Vector3(position.x, position.y, 0);
			}else if(rtGearStick.Contains(position)) {
				downGear = true;
			}else if(rtRotation.Contains(position) && smoothFollow && guiMode == GUIMode.PLAY) {
				smoothFollow.DragStart(position);
			}
		}else if(Event.current.type == EventType.MouseDrag) {
			// A drag inside the wheel radius grabs the wheel even without a press on it first. The
			// first such drag only records the start point.
			if(CalcDistFromHandler(position) < handlerRadius * ratio) {
				Vector3 center = new Vector3(rtHandler.x + rtHandler.width/2, rtHandler.y + rtHandler.height/2, 0);
				Vector3 currPos = new Vector3(position.x, position.y, 0);
				Vector3 oldPos = oldMousePos - center;
				Vector3 newPos = currPos - center;
				
				oldPos.Normalize();
				newPos.Normalize();
				
				float dot = Vector3.Dot(oldPos, newPos);
				
				if(downHandler == true) {
					Vector3 cz = Vector3.Cross(newPos,oldPos);
					
					float angle = Mathf.Acos(dot) * Mathf.Sign(-cz.z);
					if(float.IsNaN(angle)) angle = 0;
					
					angleHandler += angle * 180 / 3.14f;
					angleHandler = Mathf.Min(Mathf.Max(angleHandler, -360), 360);
					
					SendMessage("SetAngleHandler", angleHandler);
					
					oldMousePos = currPos;
				}else {
					SendMessage("SetDownHandler", true);
					downHandler = true;
					oldMousePos = new Vector3(position.x, position.y, 0);
				}
			}else if(downGear) {
				rtGearStick = rtGearRStick;
				float interval = rtGearStick.width/2;
				rtGearStick.y = Mathf.Clamp(position.y, rtGearRStick.y + interval, rtGearDStick.y + interval) - interval;
			}else if(rtRotation.Contains(position) && smoothFollow && guiMode == GUIMode.PLAY) {
				SendMessage("MsgDrag", position);
			}
		}else if(Event.current.type == EventType.MouseUp) {
			if(rtBreakCheck.Contains(position)) {
				SendMessage("SetDownBreak", false);
			}else if(rtAccCheck.Contains(position)) {
				SendMessage("SetDownAcc", false);
			}else if(CalcDistFromHandler(position) < handlerRadius * ratio) {
				SendMessage("SetDownHandler", false);
				downHandler = false;
			}else if(rtRotation.Contains(position) && smoothFollow && guiMode == GUIMode.PLAY) {
				smoothFollow.DragEnd();
			}
			
			// Handles the gear stick release with the same rule as for touch. A click that did not
			// drag the stick and ends on the gear background toggles the gear.
			if(downGear) {
				if(gearD == true && rtGearStick.y < rtGearDStick.y) {
					ChangeGear(false);
				}else if(gearD == false && rtGearRStick.y < rtGearStick.y) {
					ChangeGear(true);
				}

				downGear = false;
			}else if(rtGearBG.Contains(position)) {
				ToggleGear();
			}
		}
	}
	
	Rect Layout(NGGUI.LAYOUT layoutType, Rect rect) {
		// Passes the screen size so NGGUI can resolve the layout anchor.
		NGRect r = NGGUI.Layout(layoutType, new NGRect(rect.x, rect.y, rect.width, rect.height), new NGSize(Screen.width, Screen.height));
		return new Rect(r.x, r.y, r.width, r.height);
	}
	
	void Retry() {
		game.Retry();
		// Counts retries started from the pause menu.
		playCount++;
	}

	IEnumerator WaitAndStart(float waitTime) {
		// Yields a single frame and then ends.
		yield return null;
	}
}
