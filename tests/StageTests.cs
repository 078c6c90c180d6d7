/*
 * Drives whole stages through Play and Host: choosing a stage, the countdown into play, touch
 * driving and zoom, parking bay by bay, clearing and failing, awards, the trophy shield and
 * damage. Helpers reach into the scene directly: Set writes private instance fields by reflection,
 * Yaw turns an object about the vertical axis, Send feeds a bay the car's Player-tagged colliders
 * as trigger messages, and Park fills both bays in order. Most tests step enough frames for the
 * countdown to finish before acting, then read the GUI mode, PlayerPrefs and drawn sprites.
 * Several also require Host.exceptions to stay empty.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StageTests
{
	static MainGUI.GUIMode Mode { get { return Play.Gui.GetMode(); } }
	/// <summary>
	/// The marker is looked up on each read, so a marker moved by a test is seen.
	/// </summary>
	static Vector3 StartPosion { get { return GameObject.Find("StartPosion").transform.position; } }

	static void Set(object target, string field, object value)
	{
		// Only non-public instance fields are found; any other name makes GetField return null,
		// and the call then throws.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	static void Yaw(string name, float yaw)
	{
		// Pitch and roll are zeroed, so only the heading is set.
		GameObject.Find(name).transform.eulerAngles = new Vector3(0, yaw, 0);
	}

	// The car's four Player colliders entering (or leaving) a bay, as the Player's enter command does.
	static void Send(string bay, string message = "OnTriggerEnter")
	{
		// Filtering on the Player tag leaves out the car's other colliders, so a bay receives only
		// the ones it counts.
		foreach (Collider c in Play.Car.GetComponentsInChildren<Collider>().Where(c => c.CompareTag("Player")))
			Host.FindObject(bay).SendMessage(message, c, SendMessageOptions.DontRequireReceiver);
		// Ten frames let the bay react, deactivate and hand over to the next one before the caller
		// checks.
		Host.Step(10);
	}

	// Both bays in turn; the second faces 90 degrees, so the car is turned to it.
	static void Park()
	{
		Send("Parking 1");
		Yaw("DorvotroCar1", 90);
		Send("Parking 2");
	}

	static void Hold(int finger, float x, float y, int frames)
	{
		// Began, the given number of frames, then Ended and one more frame, so the release is
		// handled too.
		Host.Touch(finger, TouchPhase.Began, x, y);
		Host.Step(frames);
		Host.Touch(finger, TouchPhase.Ended, x, y);
		Host.Step();
	}

	[Fact]
	public void StageButtonLoadsTheStageWithTheCarAtStartAndLogsPlay()
	{
		string output = Play.Out(() =>
		{
			// Loading runs inside Play.Out so the play log request printed on the way is captured.
			Play.Fresh();
			Host.Step(3);
			Play.Tap("Main/Start/ori-bttn-start_00003");
			Play.Tap("Theme/theme_01_001");
			// The tap lands at x 312, y 302, and one frame later the loading screen shows and
			// city1 10 is the loaded scene.
			Host.Tap(136 + 126 + 50, 114 + 138 + 50);
			Host.Step();
			Assert.NotNull(Play.Drawn("Main/LoadingBG"));
			Assert.Equal("city1 10", Application.loadedLevelName);
			// The marker is moved and turned after loading, so the checks show the car takes the
			// marker's pose on a later frame rather than a fixed spot.
			GameObject.Find("StartPosion").transform.position = new Vector3(5, 0, 7);
			Yaw("StartPosion", 30);
			Host.Step(2);
		});
		Assert.True((Play.Car.transform.position - new Vector3(5, 0, 7)).magnitude < 0.01f);
		Assert.Equal(30, Play.Car.transform.eulerAngles.y, 2);
		Assert.Same(Play.Car.transform, Play.Camera.GetComponent<SmoothFollow>().target);
		Assert.Contains("Send : http://game-api.example/api/Log/PlayLog.aspx?", output);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void CountdownThenPlayRunsTheTimerRestartsBaysAndAnimationsAndHidesTheBanner()
	{
		Play.Fresh("city1 1");
		// The tree's clip is registered before the first frame so the test can see play-state
		// animations start.
		GameObject tree = new GameObject("Tree");
		tree.AddComponent<Animation>().AddClip(new AnimationClip(), "sway");
		tree.AddComponent<ObjectAnimation>().ani = tree.animation.clip;
		ParkingZoneTrigger bay = GameObject.Find("Parking 1").GetComponent<ParkingZoneTrigger>();
		Host.Step(5);
		Assert.Equal(MainGUI.GUIMode.READY, Mode);
		Assert.False(AdMobAndroid.bannerHidden);
		// A partly filled bay count set during READY must be reset to 0 when play begins.
		bay.enteredColliderCount = 3;
		// Each count sprite lasts about 30 frames, so three steps of 30 plus 10 more reach PLAY.
		foreach (string count in new[] { "Game/Count3", "Game/Count2", "Game/Count1" })
		{
			Assert.NotNull(Play.Drawn(count));
			Host.Step(30);
		}
		Host.Step(10);
		Assert.Equal(MainGUI.GUIMode.PLAY, Mode);
		Assert.Equal(40, (Play.Camera.transform.position - Play.Car.transform.position).magnitude, 0);
		Assert.True(AdMobAndroid.bannerHidden);
		Assert.Equal(0, bay.enteredColliderCount);
		Assert.True(tree.animation.IsPlaying("sway"));
		int time = Play.Gui.GetGameTime();
		Host.Step(30);
		// Thirty frames should add about 100 to the game time; 95 to 105 leaves room for frame
		// timing.
		Assert.InRange(Play.Gui.GetGameTime() - time, 95, 105);
	}

	[Fact]
	public void DrivingByTouchMovesTurnsAndZooms()
	{
		Play.IntoStage(1);
		Transform car = Play.Car.transform;
		Hold(1, 1200, 650, 30);
		Assert.True(car.position.z > 2);
		// The hold at 1030,614 has to stop the car, leaving speed 0 and z unchanged ten frames
		// later.
		Hold(1, 1030, 614, 15);
		float z = car.position.z;
		Host.Step(10);
		Assert.Equal(0, car.GetComponent<Car>().GetSpeed());
		Assert.Equal(z, car.position.z);
		// After the tap at 1150,300 the same hold moves the car back by more than 2 without
		// turning it.
		Host.Tap(1150, 300);
		Host.Step(2);
		Hold(1, 1200, 650, 30);
		Assert.True(car.position.z < z - 2);
		Assert.Equal(0, car.eulerAngles.y, 2);
		// A second finger dragged from 189,407 to 389,607 while driving must bring the heading
		// into 200 to 350 degrees.
		Host.Touch(2, TouchPhase.Began, 189, 407);
		Host.Step();
		Host.Touch(2, TouchPhase.Moved, 389, 607);
		Hold(1, 1200, 650, 30);
		Host.Touch(2, TouchPhase.Ended, 389, 607);
		Assert.InRange(car.eulerAngles.y, 200, 350);
		// Thirty frames of zoom bring the camera to 34 units, and zooming out returns it to 40.
		Play.Tap("Game/zoomin");
		Host.Step(30);
		Assert.Equal(34, (Play.Camera.transform.position - car.position).magnitude, 0);
		Play.Tap("Game/zoomout");
		Host.Step(30);
		Assert.Equal(40, (Play.Camera.transform.position - car.position).magnitude, 0);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ParkingGoesBayByBayWarnsWhenBackwardsAndClearsAfterTheLast()
	{
		Play.IntoStage(1);
		Assert.False(Host.FindObject("Parking 2").activeSelf);
		Send("Parking 1");
		Assert.False(Host.FindObject("Parking 1").activeSelf);
		Assert.True(Host.FindObject("Parking 2").activeSelf);
		// At 270 the car faces away from the second bay's 90 degrees, so the warning shows and
		// play goes on; turning to 90 lets the bay, still holding its colliders, finish the stage.
		Yaw("DorvotroCar1", 270);
		Send("Parking 2");
		Assert.NotNull(Play.Drawn("Game/warnningParking"));
		Assert.Equal(MainGUI.GUIMode.PLAY, Mode);
		Yaw("DorvotroCar1", 90);
		Host.Step(10);
		Assert.Equal(MainGUI.GUIMode.POPUP_SUCCESS, Mode);
	}

	[Theory]
	[InlineData(1, "city1 2")]
	[InlineData(20, "city1 1")]
	public void LevelClearSavesTheRecordShowsThePopupAndGoesOn(int stage, string next)
	{
		// The served files are copied into a fresh root with FullBannerRatio set to 0, so this run
		// sees ratio 0 without changing the shared files.
		string src = Path.Combine(Play.Root, "stubs", "www");
		string www = Path.Combine(Path.GetTempPath(), "parking-tests", Guid.NewGuid().ToString("N"));
		foreach (string file in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(www, Path.GetRelativePath(src, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.WriteAllText(copy, File.ReadAllText(file).Replace("FullBannerRatio=30", "FullBannerRatio=0"));
		}
		Play.Fresh("city1 " + stage, www);
		Host.Step(100);
		Park();
		Host.Step(10);
		Assert.Equal(3, PlayerPrefs.GetInt("city1Award " + stage));
		Assert.Equal(Play.Gui.GetGameTime(), PlayerPrefs.GetInt("city1Lap Time " + stage));
		foreach (string what in new[] { "Game/titleResult3", "Game/original-next-shield-trophy3", "Game/original-next-bestLT", "Game/timer" })
			Assert.NotNull(Play.Drawn(what));
		Assert.Equal(1, AdMobAndroid.interstitialsShown);
		Play.Tap("Game/bus_next_retry_001");
		// Retry returns straight to READY; after the second clear, OK loads the next stage, and
		// stage 20 wraps back to city1 1.
		Assert.Equal(MainGUI.GUIMode.READY, Mode);
		Host.Step(100);
		Park();
		Play.Tap("Game/bus-next-ok_001");
		Host.Step();
		Assert.Equal(next, Application.loadedLevelName);
		Assert.Empty(Host.exceptions);
	}

	// A stage with several levels plays the next level before Next goes to the next stage.
	[Fact]
	public void NextPlaysTheStagesNextLevelFirst()
	{
		Play.Fresh("city1 1");
		// Next after Level 1 reloads the same scene with Level 2 active and Level 1 not found.
		Play.Game.stageObject = new[] { new GameObject("Base"), new GameObject("Level 1"), new GameObject("Level 2") };
		Host.Step(100);
		Park();
		Play.Tap("Game/bus-next-ok_001");
		Host.Step();
		Assert.Equal("city1 1", Application.loadedLevelName);
		Assert.True(GameObject.Find("Level 2") && !GameObject.Find("Level 1"));
		Host.Step(100);
		// The heading is reset so the first bay accepts the car again after the reload.
		Yaw("DorvotroCar1", 0);
		Park();
		Play.Tap("Game/bus-next-ok_001");
		Host.Step();
		Assert.Equal("city1 2", Application.loadedLevelName);
	}

	[Fact]
	public void CrashOrGroundHitFailsAndRetryPutsTheCarBackAtStart()
	{
		Play.IntoStage(1);
		GameObject car = Play.Car;
		Hold(1, 1200, 650, 30);
		// A hit at 8 units per second with the contact normal along -z must fail the run.
		Collision hit = new Collision { relativeVelocity = new Vector3(0, 0, -8), contacts = new[] { new ContactPoint { normal = new Vector3(0, 0, -1) } } };
		car.SendMessage("OnCollisionEnter", hit, SendMessageOptions.DontRequireReceiver);
		Host.Step();
		Assert.Equal(MainGUI.GUIMode.POPUP_FAIL, Mode);
		Assert.NotNull(Play.Drawn("Game/titleResult0"));
		Play.Tap("Game/bus_next_retry_001");
		Assert.Equal(MainGUI.GUIMode.READY, Mode);
		Assert.True((car.transform.position - StartPosion).magnitude < 0.01f);
		Host.Step(100);
		// With enableLifeCash on, touching the ground collider through the BoxCollisionController
		// child still fails the run.
		Play.SetStatic(typeof(GameController), "enableLifeCash", true);
		Collider ground = GameObject.Find("Ground").GetComponent<Collider>();
		car.GetComponentInChildren<BoxCollisionController>().gameObject.SendMessage("OnTriggerEnter", ground, SendMessageOptions.DontRequireReceiver);
		Host.Step();
		Assert.Equal(MainGUI.GUIMode.POPUP_FAIL, Mode);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ClearAwardsByTimeAndKeepsTheBestLap()
	{
		Play.Fresh("city1 1");
		Host.Step(100);
		// centiseconds, award shown, lap kept, award kept (gold under 30 s, silver under 60 s)
		int[][] runs = { new[] { 5999, 2, 5999, 2 }, new[] { 6000, 1, 5999, 2 }, new[] { 3000, 2, 3000, 2 }, new[] { 2999, 3, 2999, 3 } };
		// Worked cases: 60.00 s earns silver but keeps the earlier 59.99 s lap and award 2; 29.99
		// s beats 30.00 s, earns gold and becomes the new record.
		foreach (int[] run in runs)
		{
			// gameTime is stored as ten times the table value, and state is forced to PLAY because
			// ClearLevel is called directly.
			Set(Play.Gui, "gameTime", run[0] * 10);
			Set(Play.Game, "state", GameController.GameState.PLAY);
			Play.Game.ClearLevel();
			Assert.Equal(run[1], Play.Get<int>(Play.Gui, "award"));
			Assert.Equal(run[2], PlayerPrefs.GetInt("city1Lap Time 1"));
			Assert.Equal(run[3], PlayerPrefs.GetInt("city1Award 1"));
			// bNewRecord is true exactly when the run's time became the saved lap.
			Assert.Equal(run[0] == run[2], Play.Get<bool>(Play.Gui, "bNewRecord"));
		}
	}

	[Theory]
	[InlineData(60, "01")]
	[InlineData(0, "11")]
	[InlineData(30, "07")]
	[InlineData(31, "06")]
	public void ShieldFollowsTheTrophyCount(int trophies, string shield)
	{
		Play.Fresh("city1 1");
		for (int stage = 1; stage <= 20; stage++)
			PlayerPrefs.SetInt("city1Award " + stage, Mathf.Clamp(trophies - 3 * (stage - 1), 0, 3));
		Host.Step(100);
		Assert.NotNull(Play.Drawn("play/play_levelSield_" + shield));
	}

	[Fact]
	public void DamageCostsLifeCashFirstAndOnlyInPlay()
	{
		Play.Fresh("city1 1");
		Host.Step(2);
		GameController game = Play.Game;
		// Crash before play returns 1 and does not stop play from starting; with lifeCash 1 the
		// first hit leaves lifeCount 1 and the second fails the run.
		Assert.Equal(1, game.Crash(1));
		Host.Step(100);
		Assert.Equal(MainGUI.GUIMode.PLAY, Mode);
		Play.SetStatic(typeof(GameController), "enableLifeCash", true);
		Play.SetStatic(typeof(GameController), "lifeCash", 1);
		game.Demage(1);
		Assert.Equal(MainGUI.GUIMode.PLAY, Mode);
		Assert.Equal(1, Play.Get<int>(game, "lifeCount"));
		game.Demage(1);
		Assert.Equal(MainGUI.GUIMode.POPUP_FAIL, Mode);
		game.Retry();
		// A hit of 5 after Retry ends at lifeCount 0 and fails again.
		game.Demage(5);
		Assert.Equal(0, Play.Get<int>(game, "lifeCount"));
		Assert.Equal(MainGUI.GUIMode.POPUP_FAIL, Mode);
	}

	[Theory]
	[InlineData("stage0", 0)]
	[InlineData("city1 5", 5)]
	[InlineData("city1 12", 12)]
	public void StageNumberComesFromTheSceneName(string scene, int stage)
	{
		Play.Fresh(scene);
		Host.Step();
		// The number after the space in the scene name becomes currStage, and stage0 gives 0.
		Assert.Equal(stage, Play.Game.currStage);
	}

	[Fact]
	public void BayCountsExactlyFourCollidersAndIgnoresThemOnceDone()
	{
		Play.Fresh("city1 1");
		Host.Step(100);
		Collider wheel = Play.Car.GetComponentsInChildren<Collider>().First(c => c.CompareTag("Player"));
		GameObject bay = Host.FindObject("Parking 1");
		// One collider followed by all four makes five entries, and the bay stays active; once
		// that one exits, exactly four remain and the bay completes.
		bay.SendMessage("OnTriggerEnter", wheel, SendMessageOptions.DontRequireReceiver);
		Send("Parking 1");
		Assert.True(bay.activeSelf);
		bay.SendMessage("OnTriggerExit", wheel, SendMessageOptions.DontRequireReceiver);
		Host.Step(10);
		Assert.False(bay.activeSelf);
		Yaw("DorvotroCar1", 90);
		Send("Parking 2");
		Assert.Equal(MainGUI.GUIMode.POPUP_SUCCESS, Mode);
		ParkingZoneTrigger last = Host.FindObject("Parking 2").GetComponent<ParkingZoneTrigger>();
		// After the stage is cleared, the last bay ignores exits and entries, so its count stays 0
		// and the success popup stays.
		Send("Parking 2", "OnTriggerExit");
		Assert.Equal(0, last.enteredColliderCount);
		Send("Parking 2");
		Assert.Equal(0, last.enteredColliderCount);
		Assert.Equal(MainGUI.GUIMode.POPUP_SUCCESS, Mode);
		Assert.Empty(Host.exceptions);
	}

	[Theory]
	[InlineData(350, 10, true)]
	[InlineData(279, 10, false)]
	[InlineData(101, 10, false)]
	public void BayTakesTheCarFacingWithin90Degrees(float carYaw, float bayYaw, bool aligned)
	{
		Play.Fresh("city1 1");
		Host.Step(100);
		// Worked cases against a bay at 10: a car at 350 is 20 degrees off and is taken; cars at
		// 279 and 101 are 91 degrees off either way and get the warning.
		Yaw("Parking 1", bayYaw);
		Yaw("DorvotroCar1", carYaw);
		Send("Parking 1");
		Assert.Equal(aligned, !Host.FindObject("Parking 1").activeSelf);
		Assert.Equal(aligned, Play.Drawn("Game/warnningParking") == null);
	}
}
