// Stand-in for the engine's runtime services: Time, Input, Screen, Application, PlayerPrefs,
// Debug, Resources, WWW, coroutines and scene loading. Settings come from the environment:
// ENGINE_DATA_PATH (persistentDataPath) and ENGINE_WWW_ROOT (where http addresses are answered).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { Escape }
	public enum ScaleMode { StretchToFill }
	public enum ImagePosition { ImageLeft }
	public enum SystemLanguage { English }

	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1.0f;
		public static float realtimeSinceStartup;
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static List<Touch> touches = new List<Touch>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
	}

	public static class Screen
	{
		/// <summary>
		/// Plain fields fixed at 1280 by 800 here, whereas Unity's Screen reports the real screen
		/// through read-only properties.
		/// </summary>
		public static int width = 1280;
		public static int height = 800;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Application
	{
		public static string loadedLevelName = "";
		public static SystemLanguage systemLanguage = SystemLanguage.English;

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(Host.DataPath);
				return Host.DataPath;
			}
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Host.pendingLevel = new AsyncOperation { level = name };
			return Host.pendingLevel;
		}

		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			Host.quit = true;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		static string loadedFrom;

		static Dictionary<string, int> Values
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (loadedFrom != file)
				{
					loadedFrom = file;
					values = new Dictionary<string, int>();
					if (File.Exists(file))
						foreach (string line in File.ReadAllLines(file))
						{
							string[] kv = line.Split('\t');
							values[kv[0]] = int.Parse(kv[1]);
						}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		/// <summary>
		/// Each set rewrites the whole file at once, whereas Unity writes its prefs on quit or on
		/// PlayerPrefs.Save.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			File.WriteAllLines(loadedFrom, values.Select(kv => kv.Key + "\t" + kv.Value));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
		}
	}

	public static class Handheld
	{
		public static void Vibrate() { Console.WriteLine("Handheld.Vibrate"); }
	}

	public class TouchScreenKeyboard { }

	public static class Resources
	{
		// Missing art: every picture is a blank placeholder of this size, named by its path.
		public const int PlaceholderSize = 100;
		static Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

		public static Object Load(string path) { return Load(path, null); }

		/// <summary>
		/// Unity returns null for a path with no asset. Here any path that is not a registered
		/// prefab, and not asked for as a GameObject, gives a blank texture cached by path.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			GameObject prefab = Host.Prefab(path);
			if (prefab != null || type == typeof(GameObject))
				return prefab;
			Texture2D tx;
			if (!textures.TryGetValue(path, out tx))
				textures[path] = tx = new Texture2D(PlaceholderSize, PlaceholderSize) { name = path };
			return tx;
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string level;
		public bool isDone { get; internal set; }
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal System.Collections.IEnumerator routine;
		internal int frame;
		internal float until;
		internal bool done;
	}

	public class WWW
	{
		readonly int frame;
		byte[] data;

		public string url;
		public string error;

		public WWW(string url)
		{
			this.url = url;
			frame = Host.frameCount;
			string path = Host.PathOf(url);
			if (path != null && File.Exists(path))
				data = File.ReadAllBytes(path);
			else
				error = "404 Not Found";
		}

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }

		/// <summary>
		/// Done from the next frame on, whatever the address, whereas Unity finishes when the
		/// download does.
		/// </summary>
		public bool isDone { get { return Host.frameCount > frame; } }
		public float progress { get { return isDone ? 1.0f : 0.0f; } }
		public byte[] bytes { get { return data; } }
		public string text { get { return data == null ? "" : Encoding.UTF8.GetString(data); } }
		public Texture2D texture { get { return new Texture2D(Resources.PlaceholderSize, Resources.PlaceholderSize) { name = url }; } }
		public AssetBundle assetBundle { get { return data == null ? null : new AssetBundle { name = url }; } }
	}
}
