// The host's part of the scenes: builds in code the objects that the scenes "stage0" and
// "city1 1" to "city1 20" and the prefabs under Resources hold.
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Host.RegisterScene("stage0", () => MainCamera(MainGUI.GUIMode.MAIN_MENU, null));
		for (int n = 1; n <= 20; n++)
			Host.RegisterScene("city1 " + n, Stage);
		Host.RegisterPrefab("Prefabs/DorvotroCar1", Car);
		Host.RegisterPrefab("Prefabs/GameNetwork", () => new GameObject("GameNetwork").AddComponent<GameNetwork>().gameObject);
	}

	// MainGUI goes before GameController, whose Start calls into it; a stage's ParkingTrigger too,
	// so that its Start finds GameController before StartLevel restarts it; SmoothFollow too, so that
	// its Start sets its own distance before the level asks it for the zoom-out distance.
	static GameObject MainCamera(MainGUI.GUIMode mode, ParkingZoneTrigger[] bays)
	{
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<SmoothFollow>();
		camera.AddComponent<MainGUI>().guiMode = mode;
		if (bays != null)
			camera.AddComponent<ParkingTrigger>().parkingZone = bays;
		camera.AddComponent<GameController>();
		camera.AddComponent<GUIMenu>();
		camera.AddComponent<GUILevel>();
		camera.AddComponent<GUICredit>();
		camera.AddComponent<Config>();
		camera.AddComponent<OilManager>();
		return camera;
	}

	static void Stage()
	{
		ParkingZoneTrigger[] bays = { Bay("Parking 1", new Vector3(0, 0, 20), 0), Bay("Parking 2", new Vector3(10, 0, 30), 90) };
		GameController game = MainCamera(MainGUI.GUIMode.MENU, bays).GetComponent<GameController>();
		game.goldTime = 30;
		game.silverTime = 60;
		new GameObject("StartPosion");
		GameObject ground = new GameObject("Ground");
		ground.AddComponent<Collider>();
		ground.AddComponent<GroundCollisionController>();
	}

	static ParkingZoneTrigger Bay(string name, Vector3 position, float yaw)
	{
		GameObject bay = new GameObject(name);
		bay.transform.position = position;
		bay.transform.eulerAngles = new Vector3(0, yaw, 0);
		bay.AddComponent<Collider>();
		return bay.AddComponent<ParkingZoneTrigger>();
	}

	static GameObject Car()
	{
		GameObject car = new GameObject("DorvotroCar1");
		car.tag = "Player";
		car.AddComponent<Rigidbody>();
		car.AddComponent<Car>();
		car.AddComponent<CrashController>();
		for (int i = 0; i < 4; i++)
		{
			GameObject wheel = Child(car, "Collider " + (i + 1), new Vector3(i % 2 == 0 ? -1 : 1, 0, i < 2 ? 2 : -2));
			wheel.tag = "Player";
		}
		Child(car, "Box", Vector3.up).AddComponent<BoxCollisionController>();
		return car;
	}

	static GameObject Child(GameObject parent, string name, Vector3 position)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = position;
		child.AddComponent<Collider>();
		return child;
	}
}
