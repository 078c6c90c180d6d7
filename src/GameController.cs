/*
 * Drives one parking stage scene. It reads the stage number from the scene name, spawns the car,
 * builds the current level from stageObject, and moves between MENU, CLEAR and PLAY as the GUI
 * calls Go, crashes arrive and the car parks. Results go to PlayerPrefs under keys prefixed with
 * the theme name, such as "city1Award 3" and "city1Lap Time 3", and trophy counts and rank levels
 * are summed from them. Static fields (game mode, first-start flag, life cash) survive scene
 * loads. Ads go through AdMobManager, gated by Config values and a RemoveAd preference.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour
{
	public enum GameState
	{
		PLAY,
		MENU,
		CLEAR
	}
	
	/// <summary>
	/// Awards are stored as ints from NONE 0 to GOLD 3. A stage's trophy count is its award value,
	/// so 20 stages give at most 60.
	/// </summary>
	enum Award
	{
		NONE,
		BRONZE,
		SILVER,
		GOLD
	}
	
	const int maxStage = 20;
	
	const string MarketURL = "market://details?id=com.dorvotro.realparking3d";
	
	/// <summary>
	/// Seconds after a counted crash during which further crashes do no damage.
	/// </summary>
	const float crashDelay = 0.5f;
	
	const string easyName = "Easy";
	const string challengeName = "Challenege";
	
	public CameraController introCamera;
	public int currStage = 1;
	/// <summary>
	/// Number of lives restored by each StartLevel.
	/// </summary>
	int life = 1;
	string dataName = string.Empty;
	float distZoomIn = 34.0f;
	float distZoomOut = 40.0f;
	SmoothFollow sf;
	
	bool bGearD = true;
	
	OilManager oil;
	
	int currLevel = 1;
	
	MainGUI gui;
	Car car;
	
	GameState state;
	public GameObject[] stageObject;
	public GameObject[] animatingObject;
	public float[] animatingObjectDelay;
	public float[] delayList;
	ThemeData[] themes;
	ThemeData themeData;
	
	public float goldTime;
	public float silverTime;
	
	/// <summary>
	/// Static, so the version download in Start runs only once per app run.
	/// </summary>
	static bool bFirstStart = true;
	static bool enableLifeCash = false;
	static int lifeCash = 10;
	public static int score;

	GameObject clone;
	GameObject clone0;
	
	public int oilCount = 0;
	
	public enum GameMode
	{
		EASY,
		LAST
	}
	
	static GameMode gameMode = GameMode.EASY;
	static string lastStageName;
	
	/// <summary>
	/// Setting RemoveAd to 1 makes ShowAdMob and ShowAdMobFull return without showing any ad.
	/// </summary>
	public void PurchaseSuccessful()
	{
		print ("PurchaseSuccessful");
		PlayerPrefs.SetInt("RemoveAd", 1);
		
		gui.HideAd();
		
		StartCoroutine(HideAdMob(0.0f));
	}

	public void CreateCar (int index)
	{
		RP3D.ChangeCar(index);
		string name = RP3D.GetCarName();
		print ("name = " + name);
		
		GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/" + name));
		obj.name = name;
		
		SmoothFollow sf = GameObject.Find ("Main Camera").GetComponent<SmoothFollow> ();
		sf.target = obj.transform;
		
		if (GameObject.Find ("StartPosion") != null)
		{
			print ("position = " + GameObject.Find ("StartPosion").transform.position);
			obj.transform.position = GameObject.Find ("StartPosion").transform.position;
			obj.transform.rotation = GameObject.Find ("StartPosion").transform.rotation;
		}
	}
	
	public void EnableLifeCash(bool enable = true)
	{
		enableLifeCash = enable;
		
		int value = (enableLifeCash ? 1 : 0);
		PlayerPrefs.SetInt("EnableLifeCash", value);
	}
	
    /// <summary>
    /// Indexed by the GameMode value, and CreateThemeData fills only the EASY slot.
    /// </summary>
    public ThemeData GetThemeData(GameMode mode)
	{
		if (themes == null)
		{
			Debug.LogError ("GetThemeData : themes is null.");
			return null;
		}
		
		if (themes[(int)mode] == null)
		{
			Debug.LogError ("GetThemeData : themes data is null. mode = " + mode);
			return null;
		}
		
		return themes[(int)mode];
	}
	
	public float GetGoldTime ()
	{
		return goldTime;
	}
	
	public bool IsGameMode(GameMode mode)
	{
		if (gameMode == mode)
			return true;
		return false;
	}
	
	int totalLevel = 0;
	int lifeCount = 0;
	
	float crashTime = 0;
	
	float time = 0;
	
	int currStep = 0;
	int totalStep = 0;
	
	public void SetTotalStep(int step)
	{
		totalStep = step;
	}
	
	public int GetTotalStep()
	{
		return totalStep;
	}
	
	public void SetCurrStep(int step)
	{
		// Once currStep reaches totalStep the step is frozen until StartLevel resets it to 0.
		if (currStep == totalStep)
			return;
		currStep = step;
	}
	
	public int GetCurrStep()
	{
		return currStep;
	}
	
	public int GetTotalTrophyCount ()
	{
		int count = 0;
		// Only the EASY mode is summed.
		for (int i = 0; i < 1; i ++)
		{
			count += GetTrophyCount((GameMode)(0 + i));
		}
		
		return count;
	}
	
	public int GetTrophyCount (GameMode mode)
	{
		int count = 0;
		
		for (int i = 0; i < maxStage; i ++)
		{
			int stage = i + 1;
			// A missing key reads as 0, so unplayed stages add nothing.
			int award = PlayerPrefs.GetInt(GetModeName(mode) + "Award " + stage);
			count += award;
		}
		
		return count;
	}
	
	public bool IsClearLevel(GameMode mode, int stage)
	{
		int award = PlayerPrefs.GetInt(GetModeName(mode) + "Award " + stage);
		
		if (0 < award)
			return true;
		return false;
	}
	
	public int GetClearLevelCount (GameMode mode)
	{
		int count = 0;
		
		for (int i = 0; i < maxStage; i ++)
		{
			int stage = i + 1;
			int award = PlayerPrefs.GetInt(GetModeName(mode) + "Award " + stage);
			
			if (0 < award)
			{
				 count ++;
			}
		}
		
		return count;
	}
	
	/// <summary>
	/// The theme name is the PlayerPrefs key prefix for awards and lap times.
	/// </summary>
	public string GetModeName (GameMode mode)
	{
		if (themes[(int)mode] != null)
		{
			return themes[(int)mode].name;
		}
		
		Debug.LogError ("Not exist theme data : mode = " + mode);
		return string.Empty;
	}
	
	public string GetDataName ()
	{
		return dataName;
	}
	
	/// <summary>
	/// The static mode carries over into later scenes, and dataName caches the key prefix that
	/// ClearLevel writes under.
	/// </summary>
	public void ChangeTheme(GameMode mode)
	{
		gameMode = mode;
		
		themeData = GetThemeData(mode);
		dataName = themeData.name;
	}
	
	public GameMode GetGameMode()
	{
		return gameMode;
	}
	
	public int GetCurrStage ()
	{
		return currStage;
	}
	
	public void OpenDownloadLink ()
	{
		print ("OpenDownloadLink : MarketURL = " + MarketURL);
		Application.OpenURL(MarketURL);
	}
	
	public float GetTime ()
	{
		return time;
	}
	
	public int GetMaxStage(GameMode mode = GameMode.EASY)
	{
		return GetThemeData(mode).maxStage;
	}
	
	/// <summary>
	/// A positive argument also replaces the stored distance, so later calls without an argument
	/// reuse it.
	/// </summary>
	public void ZoomIn(float dist = 0)
	{
		if (0 < dist)
			distZoomIn = dist;
		
		sf.ChangeDistance(distZoomIn);
	}
	
	public void ZoomOut(float dist = 0)
	{
		if (0 < dist)
			distZoomOut = dist;
		
		sf.ChangeDistance(distZoomOut);
	}

	public void ClearLevel ()
	{
		// Only the first call while in PLAY counts; switching to CLEAR right away stops repeats.
		if (state != GameState.PLAY)
			return;
		
		state = GameState.CLEAR;
		gui.Stop();
		car.rigidbody.velocity = Vector3.zero;
		
		sf.ChangeDistance(distZoomIn);
		
		int gameTime = gui.GetGameTime();
		
		// gameTime is compared with the medal times scaled by 100. With goldTime 30 and silverTime
		// 45, a gameTime of 3200 gives SILVER and 4600 gives BRONZE. Any finish earns at least
		// BRONZE.
		if (gameTime < goldTime * 100)
		{
			award = Award.GOLD;
		}
		else if (gameTime < silverTime * 100)
		{
			award = Award.SILVER;
		}
		else
		{
			award = Award.BRONZE;
		}
			
		int currLap = PlayerPrefs.GetInt(string.Format(dataName + "Lap Time " + currStage));
		int newLap = gameTime;
		
		
		bool isNewLapTime = false;
		
		print ("ClearLevel : Lap time = " + currLap + ", gameTime = " + gameTime);
		// A stored 0 means no record yet, so the first clear always saves; after that only a
		// smaller time replaces it.
		if (currLap == 0 || newLap < currLap)
		{
			isNewLapTime = true;
			PlayerPrefs.SetInt(string.Format(dataName + "Lap Time " + currStage), newLap);
		}
		
		// The award only goes up, so a slower later finish keeps an earlier GOLD.
		if (PlayerPrefs.GetInt(dataName + "Award " + currStage) < (int)award)
		{
			PlayerPrefs.SetInt(dataName + "Award " + currStage, (int)award);
			print ("New award = " + award);
		}
		
		gui.Success((int)award, isNewLapTime);
		
        ShowAdMobFull();
	}
	
	public int GetAward (GameMode mode, int stage)
	{
		ThemeData theme = GetThemeData(mode);
		return PlayerPrefs.GetInt(string.Format(theme.name + "Award " + stage));
	}
	
	public int GetLapTime (GameMode mode, int stage)
	{
		ThemeData theme = GetThemeData(mode);
		return PlayerPrefs.GetInt(string.Format(theme.name + "Lap Time " + stage));
	}
	
	public void ResultLapTime (bool success)
	{
		if (success)
		{
		}
		else
		{
			Debug.Log ("ResultLapTime : failed");
		}
	}
	
	/// <summary>
	/// currLevel indexes stageObject from 1 to totalLevel. Going past the last level loads the next
	/// stage scene; otherwise the next level is rebuilt in place.
	/// </summary>
	public void NextLevel()
	{
		currLevel ++;
		
		if (totalLevel < currLevel)
		{
			NextStage();
		}
		else
		{
			StartLevel();
		}
	}
	
	public void Go ()
	{
		state = GameState.PLAY;
		gui.StartTime();
		
		// There is one delay per animating object, and objects beyond the end of
		// animatingObjectDelay start at once. Update counts these delays down during PLAY.
		delayList = new float[animatingObject.Length];
		for (int i = 0; i < delayList.Length; i ++)
		{
			if (i < animatingObjectDelay.Length)
			{
				delayList[i] = animatingObjectDelay[i];
			}
			else
			{
				delayList[i] = 0.0f;
			}
		}
		
		// Restarts the parking zone so the new run is checked from scratch.
		ParkingTrigger pt = (ParkingTrigger)this.GetComponent(typeof(ParkingTrigger));
		if (pt != null)
		{
			pt.RestartZone();
		}

        ObjectAnimation[] objects = (ObjectAnimation[])FindObjectsOfType(typeof(ObjectAnimation));

        foreach (ObjectAnimation oa in objects)
        {
            oa.Enable(true);
        }

        // The banner is hidden while driving.
        ShowAdMob(false);
    }
	
    public void ShowAdMobFull ()
    {
        Config config = GetComponent<Config>();

        // Random.Range with ints excludes 100, so rand is 0 to 99. A FullBannerRatio of 30 shows
        // the interstitial about 30% of the time, while 0 or a missing key shows it every time.
        int rand = Random.Range(0, 100);

        int value = config.GetInt("AdMob", "FullBannerRatio");
        if (PlayerPrefs.GetInt("RemoveAd") != 1 && (value == 0 || rand < value))
        {
            print("inter");
            RequestInterstital();
        }
    }

    public void RequestInterstital ()
	{
		AdMobManager.RequestInterstitial();
		StartCoroutine(DisplayInterstitial(0.2f));
	}
	
	/// <summary>
	/// After the first delay, checks every 0.3 seconds until the interstitial is ready, with no
	/// limit on retries.
	/// </summary>
	IEnumerator DisplayInterstitial (float delay = 0)
	{
		yield return new WaitForSeconds (delay);
		if (AdMobManager.isInterstitialReady())
		{
			AdMobManager.DisplayInterstitial();
		}
		else
		{
			StartCoroutine(DisplayInterstitial (0.3f));
		}
	}
	
	public void ShowAdMob(bool show = true)
	{
		if (!show)
		{
			AdMobManager.Hide();
			return;
		}

        Config config = GetComponent<Config>();

        print("ban " + config.GetValue("AdMob", "ShowBanner"));
        // Only the exact value "no" suppresses the banner; a missing key lets it show.
        if (config.GetValue("AdMob", "ShowBanner") == "no" || PlayerPrefs.GetInt("RemoveAd") == 1)
        {
            return;
        }

        AdMobManager.Show();
	}
	
	public int GetTotalLife ()
	{
		return lifeCount + lifeCash;
	}
	
	public void Fail()
	{
            gui.Fail();
            state = GameState.MENU;

            ShowAdMobFull();
	}
	
	
	/// <summary>
	/// Damage above 1 fails at once. With life cash enabled, lifeCount takes hits while above 1 and
	/// the cash pool takes them after that: lifeCount 1 and lifeCash 10 with damage 1 leaves
	/// lifeCash 9 and no failure. Without life cash, lifeCount drops and the run fails at 0.
	/// </summary>
	public void Demage(int demage)
	{
		if (demage > 1)
		{
			lifeCount -= demage;
			if (lifeCount < 0)
				lifeCount = 0;
			
			Fail ();
			gui.ChangeLife(lifeCount);
			return;
		}
		
		if (enableLifeCash)
		{
			if (1 < lifeCount)
			{
				lifeCount -= demage;
				gui.ChangeLife(lifeCount);
			}
			else
			{
				if (0 < lifeCash)
				{
					lifeCash -= demage;
				}
				else
				{
					lifeCount --;
				}
			}
			
			if (lifeCount + lifeCash <= 0)
			{
				Fail();
			}
		}
		else
		{
			lifeCount -= demage;
			gui.ChangeLife(lifeCount);
			
			if (lifeCount <= 0)
			{
				Fail ();
			}
		}
	}
	
	/// <summary>
	/// Returns -1 when no life is left, lifeCount outside PLAY, and otherwise the total life.
	/// During the crashDelay cooldown, hits are ignored so a collision spread over several frames
	/// counts once.
	/// </summary>
	public int Crash (int demage)
	{
		if (GetTotalLife() <= 0)
			return -1;
		
		if (state != GameState.PLAY)
			return lifeCount;
		
		if (0 < crashTime)
			return GetTotalLife();
		
		Demage(demage);
		if (GetTotalLife() <= 0)
		{
			print ("state = " + state);
			return GetTotalLife();
		}
		
		
		Handheld.Vibrate();
		crashTime = crashDelay;
		
		return GetTotalLife();
	}
	
	public void LoadStage (int stage)
	{
		print ("---");
		print ("LoadStage: " + stage);
		// Once a load has started, further calls on this instance are ignored.
		if (isLoading)
			return;
		
		StartCoroutine(LoadStage_(stage));
		isLoading = true;
	}
	
	public void Retry ()
	{
		// A true result from UseCount allows a restart; otherwise the shop opens.
		OilManager oil = GetComponent<OilManager>();
		if (oil != null)
		{
            if (oil.UseCount())
            {
                car.Restart();
                StartLevel();
            }
            else
            {
                gui.SetMode(MainGUI.GUIMode.SHOP);
            }
		}
	}

	bool isLoading = false;
	
	float fAngleHandler = 0;
	
	bool bDownAcc = false;
	bool bDownBreak = false;
	bool bDownHandler = false;
	
	Award award = Award.NONE;
	
	void Start ()
	{
		// The scene name ends in the stage number, and 0 means the menu scene, which skips car and
		// level setup.
		currStage = Name2Stage(Application.loadedLevelName);
		
		CreateThemeData();
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		gui = GetComponent<MainGUI>();
		
		sf = (SmoothFollow)GetComponent(typeof(SmoothFollow)); 
		
        // gameMode is static, so a mode chosen in an earlier scene carries over.
        ChangeTheme (gameMode);
		
		if (currStage == 0)
		{
			if (bFirstStart)
			{
				bFirstStart = false;
			    StartCoroutine(gui.DownloadVersion());
			}
			
			return;
		}
		
		if (introCamera != null)
		{
			introCamera.Disable();
			FinishedIntroCamera();
		}
		StartCoroutine(gui.Download (1));
		
		CreateCar (RP3D.GetCarIndex());
		car = RP3D.GetDorvotroCar();
		
		CreateNetwork();
		
		// Index 0 is the base object that is always shown, so playable levels run from 1.
		totalLevel = stageObject.Length - 1;
		StartLevel ();
	}

	void CreateNetwork ()
	{
		if (GameObject.Find ("GameNetwork") == null)
		{
			GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/GameNetwork"));
			obj.name = "GameNetwork";
		}
	}

	public void CheckID (bool game = false)
	{	
		GUILevel level = GetComponent<GUILevel>();
		
		print ("GetLevel () = " + GetLevel());
		level.ChangeLevel(GetLevel());
		level.ChangeTrophy(GetTotalTrophyCount());
		
		if (game)
			gui.SetMode(MainGUI.GUIMode.RANK_GAME);
		else
			gui.SetMode(MainGUI.GUIMode.RANK);
	}
	
	int GetLevel ()
	{
		int maxTrophy = 60;
		print ("maxTrophy = " + maxTrophy);
		
		int totalTrophyCount = GetTotalTrophyCount();
		
		// Example: 45 of 60 trophies gives 0.75, which is above 0.7, so level 4. All 60 gives
		// level 1, and 6 or fewer gives 11.
		float rLevel = (float)totalTrophyCount / maxTrophy;

		print ("rLevel = " + rLevel);
		
		if (0.99f < rLevel) return 1;
		if (0.9f < rLevel) return 2;
		if (0.8f < rLevel) return 3;
		if (0.7f < rLevel) return 4;
		if (0.6f < rLevel) return 5;
		if (0.5f < rLevel) return 6;
		if (0.4f < rLevel) return 7;
		if (0.3f < rLevel) return 8;
		if (0.2f < rLevel) return 9;
		if (0.1f < rLevel) return 10;
		
		return 11;
	}

	void CreateThemeData ()
	{
		int count = 1;

		themes = new ThemeData[count];
		themes[0] = new ThemeData(1, "city1", "city1 ", maxStage);
	}
	
    public string GetThemeName(int index)
    {
        return themes[index].name;
    }

	void Update ()
	{
		time += Time.deltaTime;

		if (state == GameState.PLAY && 0 < animatingObject.Length)
		{
			for (int i = 0; i < delayList.Length; i ++)
			{
				// Each delay counts down once. On the frame it reaches zero the object plays "go",
				// and the negative value then keeps it from playing again.
				if (0 <= delayList[i])
				{
					delayList[i] -= Time.deltaTime;
					
					if (delayList[i] <= 0)
					{
						animatingObject[i].animation.Play("go");
					}
				}
			}
		}
		
		if (crashTime <= 0)
			return;
		
		// Counts the crash cooldown down to exactly 0, after which Crash applies damage again.
		crashTime -= Time.deltaTime;
		if (crashTime <= 0)
		{
			crashTime = 0;
		}
	}

    void InitStageObject(int level)
    {
        if (totalLevel < 0)
            return;

        // Destroying the previous clones first keeps one live copy each. The template is
        // deactivated and only its active clone is shown.
        Destroy(clone);

        // 보여줄 스테이지
        if (level < stageObject.Length && stageObject[level] != null)
        {
            stageObject[level].SetActive(false);
            clone = (GameObject)Instantiate(stageObject[level]);
            clone.SetActive(true);
        }

        // 최초 스테이지는 항상 보여줌
        if (0 < stageObject.Length && stageObject[0] != null)
        {
            Destroy(clone0);
            clone0 = (GameObject)Instantiate(stageObject[0]);
            clone0.SetActive(true);
        }
    }
	
	void StartLevel()
	{
        InitStageObject(currLevel);
        
        // The state stays CLEAR until Go switches it to PLAY, so crashes and ClearLevel are
        // ignored during the ready phase.
        state = GameState.CLEAR;
		
		bDownAcc = false;
		bDownBreak = false;
		bDownHandler = false;
		
		fAngleHandler = 0;
		
		currStep = 0;
		
		lifeCount = life;
		gui.ChangeLife(lifeCount);
		
		gui.Restart();
		
		ParkingTrigger pt = (ParkingTrigger)this.GetComponent(typeof(ParkingTrigger));
		if (pt != null)
		{
			pt.Restart();
		}

        foreach (GameObject obj in animatingObject)
        {
            print("idle");
            obj.animation.Play("idle");
        }
		
		for (int i = 0; i < delayList.Length; i ++)
		{
			if (i < animatingObjectDelay.Length)
			{
				delayList[i] = animatingObjectDelay[i];
			}
			else
			{
				delayList[i] = 0.0f;
			}
		}
		


		// Reports each level start with the device identifier.
		Game.GameNetwork().PlayLog(SystemInfo.deviceUniqueIdentifier);
		gui.ChangeLevel(GetLevel());
	}

	void NextStage ()
	{
		currLevel = 1;
		currStage ++;
		
		// Past the theme's last stage, play wraps back to stage 1.
		if (GetMaxStage(gameMode) < currStage)
			currStage = 1;
		
		LoadStage (currStage);
	}
	
	IEnumerator LoadStage_(int stage)
	{
		string stageName = GetThemeData(gameMode).stageName + stage;
		if (stage == 0)
		{
			// Stage 0 loads "stage0" instead of a themed name.
			stageName = "stage0";
		}

		gui.ShowLoading(true);

		yield return Application.LoadLevelAsync(stageName);
	}

	public void FinishedIntroCamera()
	{
		this.camera.enabled = true;
		
		gui.SetMode(MainGUI.GUIMode.READY);
	}

	public void RevertPark()
	{
		gui.ShowGameMessage (1.0f);
	}

	public bool IsDownAcc()
	{
		return bDownAcc;
	}

	public bool IsDownBreak()
	{
		return bDownBreak;
	}
	
	public bool IsDownHandler()
	{
		return bDownHandler;
	}
	public float GetAngleHandler()
	{
		return fAngleHandler;
	}

    public bool GetGearD ()
    {
        return bGearD;
    }

    public void MsgDrag(Vector2 position)
    {
        sf.Drag(position);
    }

	public void SetDownAcc(bool down)
	{
		bDownAcc = down;
	}

	public void SetDownBreak(bool down)
	{
		bDownBreak = down;
	}
	
	public void SetDownHandler(bool down)
	{
		bDownHandler = down;
	}
	public void SetAngleHandler(float angle)
	{
		fAngleHandler = angle;
	}

	public void SetGearD(bool b)
	{
		bGearD = b;
	}

	public OilManager GetOilManager ()
	{
	    if (oil == null)
		    oil = GetComponent<OilManager>();
        return oil;
    }
    #region Ads function
    /// <summary>
    /// Config's SendMessage calls this once its download ends, so the banner waits until ShowBanner
    /// is known.
    /// </summary>
    public void LoadedConfig()
    {
		print ("LoadedConfig");
        ShowAdMob();
    }
	
	IEnumerator HideAdMob (float delay)
	{
		yield return new WaitForSeconds (delay);
		
		AdMobManager.Hide();
	}	
    #endregion

    #region Stage function
    bool IsNumber(string text)
    {
        // True when text sorts between "0" and "9" under the culture comparison: "12" passes,
        // while a tail such as "e5" does not.
        if (0 <= text.CompareTo("0") && text.CompareTo("9") <= 0)
            return true;
        return false;
    }

    int Name2Stage(string name)
    {
        // "stage12" gives tail "12" and stage 12, while "stage5" gives tail "e5", which fails
        // IsNumber, so "5" is parsed. A name without a trailing number makes int.Parse throw.
        string find = name.Substring(name.Length - 2);
        if (!IsNumber(find))
            find = find.Substring(1);
        return int.Parse(find);
    }
    #endregion
}
