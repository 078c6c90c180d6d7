/*
 * Exercises scene components one at a time. Each test builds GameObjects, attaches components,
 * runs frames with Host.Step, then checks positions, renderer flags, render queues, meshes,
 * animations, GUI mode or printed text. Two tests start from Play.Fresh, so the stage scene's Main
 * Camera and MainGUI exist; the other two start from ServiceTests.Bare. Trigger messages are
 * delivered with SendMessage, so no physics is involved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests
{
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 0.01f, expected + " is not " + actual);
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	// Where a camera stands that looks at pitch and yaw from that distance.
	static Vector3 Behind(Vector3 target, float distance, float pitch, float yaw)
	{
		// Pitch about x and yaw about y turn forward into the viewing direction, and the camera
		// sits that distance back along it: pitch 45, yaw 0 and distance 25 from (10, 0, 0) give
		// about (10, 17.68, -17.68).
		return target - Quaternion.Euler(pitch, yaw, 0) * Vector3.forward * distance;
	}

	[Fact]
	public void CamerasOrbitZoomDragFollowAndEndTheIntro()
	{
		Play.Fresh();
		Host.Step();
		GameObject car = new GameObject("Car");
		car.transform.position = new Vector3(10, 0, 0);
		SmoothFollow orbit = Play.Camera.GetComponent<SmoothFollow>();
		orbit.target = car.transform;
		GameObject chase = new GameObject("Chase");
		chase.AddComponent<SmothFollow>().target = car.transform;
		Host.Step();
		// After one frame the orbit camera is 25 back at pitch 45 and the chase object 9 back at
		// pitch 25, both behind the car's heading.
		Near(Behind(car.transform.position, 25, 45, 0), Play.Camera.transform.position);
		Near(Behind(car.transform.position, 9, 25, 0), chase.transform.position);
		car.transform.eulerAngles = new Vector3(0, 90, 0);
		orbit.ChangeDistance(34);
		Host.Step(30);
		Near(Behind(car.transform.position, 34, 45, 90), Play.Camera.transform.position);
		Near(Behind(car.transform.position, 9, 25, 90), chase.transform.position);
		orbit.DragStart(new Vector2(0, 0));
		// A drag of 270 across and 30 down turns yaw 90 and pitch 45 into 180 and 55, three units
		// per degree on each axis; the drag after DragEnd changes nothing.
		orbit.Drag(new Vector2(270, 30));
		orbit.DragEnd();
		orbit.Drag(new Vector2(900, 900));
		Host.Step();
		Near(Behind(car.transform.position, 34, 55, 180), Play.Camera.transform.position);
		// Smooth mode takes the distance from the numbered car's speed: near 13.5 it is near 44.
		GameObject numbered = new GameObject("DorvotroCar1");
		numbered.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 13.5f);
		numbered.AddComponent<Car>();
		orbit.target = numbered.transform;
		orbit.SetSmoothMode(true);
		Host.Step();
		// The numbered car sits at the origin, so the camera's distance from the origin is its
		// follow distance, checked to the nearest whole unit.
		Assert.Equal(44, Play.Camera.transform.position.magnitude, 0);

		GameObject intro = new GameObject("Intro");
		Camera view = intro.AddComponent<Camera>();
		// The one-second fly clip is what the intro plays: after 20 frames the GUI is not yet
		// READY, and after 40 the controller has stopped, its camera is off and the GUI is READY.
		intro.AddComponent<Animation>().AddClip(new AnimationClip { length = 1 }, "fly");
		CameraController controller = intro.AddComponent<CameraController>();
		controller.Play();
		Host.Step(20);
		Assert.NotEqual(MainGUI.GUIMode.READY, Play.Gui.GetMode());
		Host.Step(20);
		Assert.False(controller.isPlaying || view.enabled);
		Assert.Equal(MainGUI.GUIMode.READY, Play.Gui.GetMode());
	}

	[Fact]
	public void TriggersHideShowAndStartAnimations()
	{
		Play.Fresh();
		Host.Step();
		// Only this object has the Player tag; Other has none, which is what tells the trigger
		// kinds below apart.
		GameObject player = new GameObject("Player") { tag = "Player" };
		Collider car = player.AddComponent<Collider>();
		Collider other = new GameObject("Other").AddComponent<Collider>();
		GameObject house = new GameObject("House");
		Renderer roof = Child(house, "Roof").AddComponent<Renderer>();
		GameObject zone = new GameObject("Zone");
		zone.AddComponent<TriggerHide>().objects = new[] { house, null };
		GameObject zone2 = new GameObject("Zone2");
		zone2.AddComponent<DisableObjects>().theObject = house;
		GameObject sign = new GameObject("Sign");
		Renderer signShown = sign.AddComponent<Renderer>();
		sign.AddComponent<ToggleObjectTrigger>();
		Assert.False(signShown.enabled);

		Animation door = new GameObject("Door").AddComponent<Animation>();
		door.AddClip(new AnimationClip(), "C_stage2_mod");
		door.AddClip(new AnimationClip(), "C_stage2_mod2");
		AnimationTrigger doorTrigger = new GameObject("T").AddComponent<AnimationTrigger>();
		doorTrigger.obj = door.gameObject;
		Animation npc = new GameObject("NPC").AddComponent<Animation>();
		npc.AddClip(new AnimationClip { length = 5 }, "drive");
		npc.gameObject.AddComponent<NPCCar>().remainTime = 0.5f;
		Animation crane = new GameObject("Crane").AddComponent<Animation>();
		AnimationClip lift = new AnimationClip { length = 5 };
		crane.AddClip(new AnimationClip(), "idle");
		crane.AddClip(lift, "lift");
		ObjectAnimation craneAnimation = crane.gameObject.AddComponent<ObjectAnimation>();
		craneAnimation.ani = lift;
		craneAnimation.delay = 0.2f;
		GameObject lamp = new GameObject("Lamp");
		Renderer light = lamp.AddComponent<Renderer>();
		lamp.AddComponent<MTest>().go = lamp;
		Host.Step();

		// TriggerHide ignores the untagged collider and hides the house's child renderer only for
		// the Player, restoring it on exit, despite the null in its list; DisableObjects reacts to
		// the untagged collider too.
		zone.SendMessage("OnTriggerEnter", other);
		Assert.True(roof.enabled);
		zone.SendMessage("OnTriggerEnter", car);
		Assert.False(roof.enabled);
		zone.SendMessage("OnTriggerExit", car);
		Assert.True(roof.enabled);
		zone2.SendMessage("OnTriggerEnter", other);
		Assert.False(roof.enabled);
		zone2.SendMessage("OnTriggerExit", other);
		Assert.True(roof.enabled);
		sign.SendMessage("OnTriggerEnter", other);
		Assert.True(signShown.enabled);
		sign.SendMessage("OnTriggerExit", other);
		Assert.False(signShown.enabled);
		doorTrigger.MsgEntered(1);
		Assert.True(door.IsPlaying("C_stage2_mod"));
		doorTrigger.MsgEntered(2);
		Assert.True(door.IsPlaying("C_stage2_mod2"));
		ParkingZoneTrigger bay = new GameObject("Bay").AddComponent<ParkingZoneTrigger>();
		bay.bSendMessage = true;
		bay.targetMessage = doorTrigger.gameObject;
		bay.animationIndex = 1;
		// Four entries in a row still leave the door playing the clip for animationIndex 1.
		for (int i = 0; i < 4; i++)
			bay.SendMessage("OnTriggerEnter", car);
		Assert.True(door.IsPlaying("C_stage2_mod"));

		// After ten frames neither the NPC nor the crane plays; once the crane is enabled and ten
		// more frames pass, the NPC drives and the crane plays its assigned lift clip rather than
		// idle.
		Host.Step(10);
		Assert.False(npc.isPlaying || crane.isPlaying);
		craneAnimation.Enable(true);
		Host.Step(10);
		Assert.True(npc.IsPlaying("drive") && crane.IsPlaying("lift"));
		Assert.True(light.enabled);
		Host.Step(20);
		Assert.False(light.enabled);
	}

	/// <summary>
	/// Makes a Block parent with one single-triangle child per material, each one unit further
	/// along x, and adds CombineChildren last, after every part has its mesh and material.
	/// </summary>
	static GameObject Combined(params Material[] materials)
	{
		GameObject parent = new GameObject("Block");
		for (int i = 0; i < materials.Length; i++)
		{
			GameObject part = Child(parent, "Part");
			part.transform.localPosition = new Vector3(i, 0, 0);
			// All three vertices are at the local origin, so after merging the second part's first
			// vertex lands at its offset, (1, 0, 0).
			part.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new Vector3[3], triangles = new[] { 0, 1, 2 } };
			part.AddComponent<MeshRenderer>().material = materials[i];
		}
		parent.AddComponent<CombineChildren>();
		return parent;
	}

	[Fact]
	public void LooksFollowScrollOrderCombineAndWater()
	{
		GameObject camera = ServiceTests.Bare();
		GameObject car = new GameObject("Car");
		car.transform.position = new Vector3(1, 2, 3);
		car.transform.eulerAngles = new Vector3(0, 90, 0);
		GameObject shadow = Child(car, "Shadow");
		shadow.AddComponent<BlobShadowController>();
		GameObject tree = new GameObject("Tree");
		tree.transform.position = new Vector3(10, 0, 0);
		tree.AddComponent<LookAtHorizontal>();
		Renderer river = new GameObject("River").AddComponent<Renderer>();
		UVAnimation flow = river.gameObject.AddComponent<UVAnimation>();
		flow.scrollSpeedX = 0.5f;
		flow.scrollSpeedY = -0.5f;
		Renderer glass = new GameObject("Glass").AddComponent<Renderer>();
		glass.gameObject.AddComponent<RenderQueueController>().order = 3100;
		Renderer decal = new GameObject("Decal").AddComponent<Renderer>();
		RenderQueueController order = decal.gameObject.AddComponent<RenderQueueController>();
		order.target = glass.gameObject;
		order.order = 1;
		Material paint = new Material();
		GameObject one = Combined(paint, paint);
		GameObject two = Combined(paint, new Material());
		GameObject water = new GameObject("Water");
		PlanarReflection reflection = water.AddComponent<PlanarReflection>();
		WaterBase waterBase = water.AddComponent<WaterBase>();
		WaterTile tile = Child(water, "Tile").AddComponent<WaterTile>();
		Time.time = 5.4f;
		Host.Step();

		// The shadow stays over the car about 8.25 up, faces straight down, and its up vector
		// follows the car's yaw of 90, world +x.
		Near(new Vector3(1, 2 + 8.246965f, 3), shadow.transform.position);
		Near(new Vector3(0, -1, 0), shadow.transform.forward);
		Near(new Vector3(1, 0, 0), shadow.transform.rotation * Vector3.up);
		Near(new Vector3(-1, 0, 0), tree.transform.rotation * new Vector3(1, 0, 0));
		Vector2 offset = river.material.GetTextureOffset("_MainTex");
		Assert.Equal(0.7167, offset.x, 3);
		Assert.Equal(-0.7167, offset.y, 3);
		// The decal's queue is the target's queue plus its own order: 3100 + 1 = 3101.
		Assert.Equal(3100, glass.material.renderQueue);
		Assert.Equal(3101, decal.material.renderQueue);

		// Equal materials merge into the parent: one mesh of 3 + 3 = 6 vertices drawn with paint,
		// with each child's renderer turned off.
		Mesh merged = one.GetComponent<MeshFilter>().mesh;
		Assert.Equal(6, merged.vertices.Length);
		Near(new Vector3(1, 0, 0), merged.vertices[3]);
		Assert.Same(paint, one.renderer.material);
		Assert.True(one.renderer.enabled);
		Assert.All(one.transform.Cast<Transform>(), t => Assert.False(t.GetComponent<Renderer>().enabled));
		// Different materials leave the parent without a MeshFilter and add one Combined mesh
		// child per material instead, each with its part's 3 vertices.
		Assert.Null(two.GetComponent<MeshFilter>());
		Assert.Equal(2, two.transform.Cast<Transform>().Count(t => t.name == "Combined mesh" && t.GetComponent<MeshFilter>().mesh.vertices.Length == 3));

		Assert.Same(reflection, tile.reflection);
		Assert.Same(waterBase, tile.waterBase);
		tile.SendMessage("OnWillRenderObject");
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SmallComponentsLinkLabelTextureBooksAndDebugPrint()
	{
		const string picture = "http://www.game-studio.example/rp3d/notice_android.png";
		GameObject go = ServiceTests.Bare();
		go.AddComponent<DorvotroGUI>().dorvotroLogo = new Texture2D(197, 28) { name = "logo" };
		go.AddComponent<Config>();
		go.AddComponent<TestKo>();
		Renderer look = go.AddComponent<Renderer>();
		go.AddComponent<WebTest>().url = picture;
		NScript script = go.AddComponent<NScript>();
		string printed = Play.Out(() =>
		{
			go.AddComponent<LoadJSON>();
			Host.Step(3);
			Play.Tap("logo");
			script.PrintDebug("debug one");
			script.showDebug = true;
			script.PrintDebug("debug two");
		});
		// Output shows the logo tap opening a link and LoadJSON printing entries on their own
		// lines; the renderer's texture carries the image address as its name, and PrintDebug
		// prints only once showDebug is true.
		Assert.Contains("OpenURL http://www.studio.example", printed);
		Assert.NotNull(Play.Drawn("\"Hello\""));
		Assert.Equal(picture, look.material.mainTexture.name);
		Assert.Contains("\nParking Basics\n", printed);
		Assert.Contains("\nA. Driver\n", printed);
		Assert.DoesNotContain("debug one", printed);
		Assert.Contains("debug two", printed);
	}
}
