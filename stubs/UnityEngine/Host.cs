// Stand-in for the engine's host part, for the Player example and the tests: scenes and prefabs
// built in code, the frame loop (Awake, Start, Update, coroutines, LateUpdate, Rigidbody motion,
// OnGUI passes, scene loads), queued taps, touches and keys, and the last frame's draw list.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static float frameStep = 1 / 30f;
		public static int frameCount;
		public static bool quit;
		public static string DataPath = Environment.GetEnvironmentVariable("ENGINE_DATA_PATH") ?? "data";
		public static string WwwRoot = Environment.GetEnvironmentVariable("ENGINE_WWW_ROOT") ?? "www";
		public static List<DrawEntry> drawList = new List<DrawEntry>();
		public static List<string> exceptions = new List<string>();

		internal static bool buildingPrefab;
		internal static AsyncOperation pendingLevel;
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<Coroutine> routines = new List<Coroutine>();
		static List<Event> mouseEvents = new List<Event>();
		static HashSet<int> tapFingers = new HashSet<int>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// Back to a fresh start for a test: no objects, input, pending load or pause.
		public static void Reset()
		{
			DestroyAll();
			mouseEvents.Clear();
			tapFingers.Clear();
			Input.touches.Clear();
			Input.keys.Clear();
			drawList.Clear();
			exceptions.Clear();
			pendingLevel = null;
			quit = false;
			Time.timeScale = 1.0f;
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; }

		internal static GameObject Prefab(string path)
		{
			GameObject prefab;
			if (!prefabs.TryGetValue(path, out prefab) && prefabBuilders.ContainsKey(path))
			{
				buildingPrefab = true;
				try { prefabs[path] = prefab = prefabBuilders[path](); }
				finally { buildingPrefab = false; }
			}
			return prefab;
		}

		// Destroys every object and builds the named scene, as a level load does.
		public static void LoadScene(string name)
		{
			DestroyAll();
			Application.loadedLevelName = name;
			Action build;
			if (scenes.TryGetValue(name, out build))
				build();
			else
				Debug.LogError("Level '" + name + "' couldn't be loaded");
		}

		// Any object of the scene by name, active or not.
		public static GameObject FindObject(string name) { return GameObject.all.FirstOrDefault(g => g.name == name); }

		static void DestroyAll()
		{
			foreach (GameObject go in GameObject.all.ToArray())
				Object.Destroy(go);
			behaviours.Clear();
			routines.Clear();
		}

		// A click at a screen point (origin top left): mouse down and up, and a touch for one frame.
		public static void Tap(float x, float y)
		{
			mouseEvents.Add(new Event { type = EventType.MouseDown, mousePosition = new Vector2(x, y) });
			mouseEvents.Add(new Event { type = EventType.MouseUp, mousePosition = new Vector2(x, y) });
			int id = 10 + tapFingers.Count;
			tapFingers.Add(id);
			Touch(id, TouchPhase.Began, x, y);
		}

		// One finger at a screen point (origin top left); it stays down until Ended.
		public static void Touch(int fingerId, TouchPhase phase, float x, float y)
		{
			Input.touches.RemoveAll(t => t.fingerId == fingerId);
			Input.touches.Add(new Touch { fingerId = fingerId, phase = phase, position = new Vector2(x, Screen.height - y) });
		}

		public static void Key(KeyCode key) { Input.keys.Add(key); }

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames && !quit; i++)
				Frame();
		}

		static void Frame()
		{
			frameCount++;
			// deltaTime is always frameStep times timeScale, and realtimeSinceStartup grows by
			// frameStep whatever the scale. Unity measures both from the wall clock.
			Time.deltaTime = frameStep * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += frameStep;

			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour mb = behaviours[i];
				if (!mb.started && Runs(mb))
				{
					mb.started = true;
					Call(mb, "Start");
				}
			}
			ForEachStarted("Update");
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.owner.destroyed)
					routines.Remove(c);
				else if (Runs(c.owner) && Ready(c))
					Advance(c);
			}
			ForEachStarted("LateUpdate");
			// Bodies move once per frame, after LateUpdate, by velocity times the scaled
			// deltaTime. Unity instead moves them in its fixed physics step before Update and
			// resolves contacts.
			foreach (Rigidbody rb in Object.FindObjectsOfType(typeof(Rigidbody)))
				rb.transform.position += rb.velocity * Time.deltaTime;

			drawList.Clear();
			mouseEvents.Add(new Event { type = EventType.Repaint });
			// Each queued mouse event and the final Repaint reach OnGUI once per started
			// behaviour. No Layout event comes first, unlike Unity, which sends Layout ahead of
			// the other events.
			foreach (Event e in mouseEvents)
			{
				Event.current = e;
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (mb.started && Runs(mb))
					{
						GUI.BeginOnGUI();
						Call(mb, "OnGUI");
					}
			}
			mouseEvents.Clear();
			Event.current = null;

			for (int i = Input.touches.Count - 1; 0 <= i; i--)
			{
				Touch t = Input.touches[i];
				if (t.phase == TouchPhase.Ended)
					Input.touches.RemoveAt(i);
				else
				{
					t.phase = tapFingers.Remove(t.fingerId) ? TouchPhase.Ended : TouchPhase.Stationary;
					Input.touches[i] = t;
				}
			}
			Input.keys.Clear();

			if (pendingLevel != null)
			{
				AsyncOperation op = pendingLevel;
				pendingLevel = null;
				LoadScene(op.level);
				op.isDone = true;
			}
		}

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		static void ForEachStarted(string method)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && Runs(mb))
					Call(mb, method);
		}

		internal static void Register(MonoBehaviour mb)
		{
			behaviours.Add(mb);
			Call(mb, "Awake");
		}

		internal static Type FindType(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name)).First(t => t != null);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m))
				return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name);
			return methods[key] = m;
		}

		// Calls an engine message such as Start or Update; an exception is logged and the frame goes on.
		internal static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null || m.GetParameters().Length != 0)
				return;
			try
			{
				object result = m.Invoke(mb, null);
				if (result is IEnumerator)
					StartCoroutine(mb, (IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				exceptions.Add(e.InnerException.ToString());
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + mb.GetType().Name + "." + name);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			routines.Add(c);
			Advance(c);
			return c;
		}

		static bool Ready(Coroutine c)
		{
			object wait = c.routine.Current;
			if (wait is WaitForSeconds)
				return c.until <= Time.time;
			if (wait is WWW)
				return ((WWW)wait).isDone;
			if (wait is AsyncOperation)
				return ((AsyncOperation)wait).isDone;
			if (wait is Coroutine)
				return ((Coroutine)wait).done;
			return c.frame < frameCount;
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				exceptions.Add(e.ToString());
				Debug.LogError(e.GetType().Name + ": " + e.Message + " in a coroutine of " + c.owner.GetType().Name);
				more = false;
			}
			c.frame = frameCount;
			if (!more)
			{
				c.done = true;
				routines.Remove(c);
			}
			else if (c.routine.Current is WaitForSeconds)
				c.until = Time.time + ((WaitForSeconds)c.routine.Current).seconds;
		}

		// Where WWW finds an address: file:// is a local file, http(s)://host/path is WwwRoot/host/path.
		internal static string PathOf(string url)
		{
			if (url.StartsWith("file://"))
				return url.Substring("file://".Length);
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
				return null;
			return Path.Combine(WwwRoot, uri.Host, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/'));
		}
	}
}
