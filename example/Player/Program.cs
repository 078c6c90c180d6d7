// The Player: hosts the game on the engine stand-in. It starts the scene "stage0", then reads one
// command a line from standard input; every command but screen and show runs one frame after it.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Printed at start and again after each line Run rejects.
	/// </summary>
	const string Usage = "commands: frames N | tap X Y | touch ID began|moved|ended X Y | key escape | screen | enter BAY | exit BAY | hit SPEED | ground | show NAME";

	public static void Main()
	{
		Scenes.Register();
		Host.LoadScene("stage0");
		Console.WriteLine(Usage);
		string line;
		// Stops at the end of input or once Application.Quit has set Host.quit.
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			// Empty pieces are dropped, so extra spaces do not matter. An empty line gives no
			// pieces and is rejected.
			if (!Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
				Console.WriteLine(Usage);
		}
	}

	static bool Run(string[] a)
	{
		float x, y, f;
		int n;
		string cmd = a.Length > 0 ? a[0] : "";
		// Looked up before each command. While there is no car, as in the menu, enter, exit, hit
		// and ground fail their test and print the usage.
		GameObject car = GameObject.Find(RP3D.GetCarName());
		if (cmd == "frames" && a.Length == 2 && int.TryParse(a[1], out n))
			Host.Step(n);
		else if (cmd == "tap" && a.Length == 3 && float.TryParse(a[1], out x) && float.TryParse(a[2], out y))
			Host.Tap(x, y);
		else if (cmd == "touch" && a.Length == 5 && int.TryParse(a[1], out n) && "began moved ended".Split(' ').Contains(a[2])
			&& float.TryParse(a[3], out x) && float.TryParse(a[4], out y))
			Host.Touch(n, a[2] == "began" ? TouchPhase.Began : a[2] == "moved" ? TouchPhase.Moved : TouchPhase.Ended, x, y);
		else if (cmd == "key" && a.Length == 2 && a[1] == "escape")
			Host.Key(KeyCode.Escape);
		else if (cmd == "screen" && a.Length == 1)
		{
			GameObject camera = GameObject.Find("Main Camera");
			Console.WriteLine("mode " + (camera ? camera.GetComponent<MainGUI>().GetMode().ToString() : "none") + ", scene " + Application.loadedLevelName);
			foreach (DrawEntry e in Host.drawList)
				Console.WriteLine("  " + e);
			// screen, show and a missing bay return before the step at the end, so they do not
			// advance time.
			return true;
		}
		else if ((cmd == "enter" || cmd == "exit") && a.Length >= 2 && car)
		{
			// The remaining words are joined with single spaces, so "enter Parking 1" finds
			// "Parking 1".
			GameObject bay = GameObject.Find(string.Join(" ", a.Skip(1)));
			if (!bay)
			{
				Console.WriteLine("no active object " + string.Join(" ", a.Skip(1)));
				return true;
			}
			// Sends the trigger message once per Player-tagged collider under the car; in the
			// prefab from Scenes these are the four wheel colliders.
			foreach (Collider c in car.GetComponentsInChildren<Collider>().Where(c => c.CompareTag("Player")))
				bay.SendMessage(cmd == "enter" ? "OnTriggerEnter" : "OnTriggerExit", c, SendMessageOptions.DontRequireReceiver);
		}
		else if (cmd == "hit" && a.Length == 2 && float.TryParse(a[1], out f) && car)
		{
			// A head-on hit: the relative velocity points back along the car's nose with length
			// SPEED, and the contact normal points backwards too.
			Collision hit = new Collision { relativeVelocity = car.transform.forward * -f };
			hit.contacts = new ContactPoint[] { new ContactPoint { normal = car.transform.forward * -1 } };
			car.SendMessage("OnCollisionEnter", hit, SendMessageOptions.DontRequireReceiver);
		}
		else if (cmd == "ground" && a.Length == 1 && car)
		{
			Component ground = (Component)UnityEngine.Object.FindObjectsOfType(typeof(GroundCollisionController)).FirstOrDefault();
			GameObject box = car.GetComponentInChildren<BoxCollisionController>().gameObject;
			box.SendMessage("OnTriggerEnter", ground.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
		}
		else if (cmd == "show" && a.Length >= 2)
		{
			GameObject go = Host.FindObject(string.Join(" ", a.Skip(1)));
			if (go == null)
				Console.WriteLine("no object " + string.Join(" ", a.Skip(1)));
			else
				Console.WriteLine(go.name + ": position " + go.transform.position + ", yaw " + go.transform.eulerAngles.y.ToString("F1")
					+ ", active " + go.activeInHierarchy + ", components " + string.Join(", ", go.GetComponents<Component>().Select(c => c.GetType().Name)));
			return true;
		}
		else
			return false;
		// Every other accepted command then runs one frame.
		Host.Step(1);
		return true;
	}
}
