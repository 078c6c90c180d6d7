// Stand-in for the engine's object model: Object, GameObject, components, Transform and the
// plain components the scripts touch (Camera, Animation, Renderer, Rigidbody, Collider, meshes).
// No renderer and no physics solver: components only hold the values the scripts set and read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		// As in the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>
		/// Only GameObjects can be copied here, and anything else throws. Unity also clones a
		/// component by copying its whole GameObject and appends "(Clone)" to the copy's name,
		/// which this copy keeps unchanged. Component fields are copied member by member, so
		/// references into the original hierarchy still point there, whereas Unity remaps them to
		/// the clone.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			if (go == null)
				throw new ArgumentException("Instantiate: only GameObjects are copied here");
			List<MonoBehaviour> added = new List<MonoBehaviour>();
			GameObject copy = go.Copy(null, added);
			foreach (MonoBehaviour mb in added)
				Host.Register(mb);
			return copy;
		}

		/// <summary>
		/// Destruction is immediate: the object compares equal to null right after this call. Unity
		/// defers it to the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj))
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray())
					Destroy(child.gameObject);
				foreach (Component c in go.components.Skip(1).ToArray())
					Destroy(c);
				go.transform.destroyed = true;
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				GameObject.all.Remove(go);
				go.destroyed = true;
				return;
			}
			Component comp = obj as Component;
			if (comp is MonoBehaviour)
				Host.Call((MonoBehaviour)comp, "OnDestroy");
			obj.destroyed = true;
			if (comp != null)
				comp.gameObject.components.Remove(comp);
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (GameObject go in GameObject.all)
				if (go.activeInHierarchy)
					found.AddRange(go.components.Where(c => type.IsInstanceOfType(c)));
			Array array = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				array.SetValue(found[i], i);
			return (Object[])array;
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool isPrefab;
		bool active = true;

		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			isPrefab = Host.buildingPrefab;
			if (!isPrefab)
				all.Add(this);
			Transform t = new Transform();
			t.gameObject = this;
			components.Add(t);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only the flag changes: no OnEnable, OnDisable or delayed Awake is called, unlike in
		/// Unity.
		/// </summary>
		public void SetActive(bool value) { active = value; }
		public bool CompareTag(string t) { return tag == t; }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		/// <summary>
		/// Matches only a whole name. Unity's Find also accepts a path such as "Parent/Child".
		/// </summary>
		public static GameObject Find(string name)
		{
			return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			// As the engine's serialiser does, public arrays, lists, strings and styles start empty, not null.
			foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.GetValue(c) != null)
					continue;
				Type t = f.FieldType;
				if (t.IsArray)
					f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
					f.SetValue(c, Activator.CreateInstance(t));
				else if (t == typeof(string))
					f.SetValue(c, "");
				else if (t == typeof(GUIStyle))
					f.SetValue(c, new GUIStyle());
			}
			c.gameObject = this;
			components.Add(c);
			// Awake runs as soon as the component is added, even on an inactive object. Unity
			// delays Awake until the object becomes active.
			if (!isPrefab && c is MonoBehaviour)
				Host.Register((MonoBehaviour)c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Host.FindType(className)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string className) { return GetComponent(Host.FindType(className)); }

		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }

		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			Collect(type, found);
			return found.ToArray();
		}

		void Collect(Type type, List<Component> found)
		{
			if (!activeInHierarchy)
				return;
			found.AddRange(components.Where(c => type.IsInstanceOfType(c)));
			foreach (Transform child in transform.children)
				child.gameObject.Collect(type, found);
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren(typeof(T)).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
			{
				MethodInfo m = Host.FindMethod(mb.GetType(), methodName);
				if (m == null || m.GetParameters().Length > 1)
					continue;
				received = true;
				object[] args = null;
				if (m.GetParameters().Length == 1)
				{
					Type p = m.GetParameters()[0].ParameterType;
					args = new object[] { value ?? (p.IsValueType ? Activator.CreateInstance(p) : null) };
				}
				try
				{
					m.Invoke(mb, args);
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Copies this object, its components' field values and its children (Instantiate).
		internal GameObject Copy(Transform parent, List<MonoBehaviour> added)
		{
			bool wasBuilding = Host.buildingPrefab;
			Host.buildingPrefab = false;
			GameObject go = new GameObject(name);
			Host.buildingPrefab = wasBuilding;
			go.tag = tag;
			go.active = active;
			go.transform.parent = parent;
			go.transform.localPosition = transform.localPosition;
			go.transform.localRotation = transform.localRotation;
			go.transform.localScale = transform.localScale;
			foreach (Component c in components.Skip(1))
			{
				Component copy = c.Clone();
				copy.gameObject = go;
				go.components.Add(copy);
				if (copy is MonoBehaviour)
				{
					((MonoBehaviour)copy).started = false;
					added.Add((MonoBehaviour)copy);
				}
			}
			foreach (Transform child in transform.children)
				child.gameObject.Copy(go.transform, added);
			return go;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public Renderer renderer { get { return gameObject.renderer; } }
		public Animation animation { get { return gameObject.animation; } }
		public Camera camera { get { return gameObject.camera; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }

		internal Component Clone() { Component c = (Component)MemberwiseClone(); c.destroyed = false; return c; }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string className) { return gameObject.GetComponent(className); }
		public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public bool CompareTag(string t) { return gameObject.CompareTag(t); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			gameObject.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			// The local values are kept, so the world position and rotation change with the new
			// parent. Setting parent in Unity keeps them in world space.
			set
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public Vector3 position
		{
			get { return parent ? parent.localToWorldMatrix.MultiplyPoint(localPosition) : localPosition; }
			set { localPosition = parent ? parent.worldToLocalMatrix.MultiplyPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return parent ? parent.rotation * localRotation : localRotation; }
			set { localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return parent ? parent.localToWorldMatrix * local : local;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 point)
		{
			Vector3 dir = point - position;
			if (dir.magnitude > 1e-5f)
				rotation = Quaternion.LookRotation(dir, Vector3.up);
		}

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Returns the first enabled camera of any active object. In Unity this is the camera now
		/// rendering, and null outside rendering.
		/// </summary>
		public static Camera current
		{
			get { return (Camera)FindObjectsOfType(typeof(Camera)).FirstOrDefault(c => ((Camera)c).enabled); }
		}
	}

	public class AnimationClip : Object
	{
		public float length = 1.0f;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		List<AnimationClip> clips = new List<AnimationClip>();
		AnimationClip playing;
		float playStart;

		public void AddClip(AnimationClip newClip, string newName)
		{
			newClip.name = newName;
			clips.Add(newClip);
			if (clip == null)
				clip = newClip;
		}

		public bool Play() { return Play(clip); }
		public bool Play(string animation) { return Play(clips.FirstOrDefault(c => c.name == animation)); }

		bool Play(AnimationClip c)
		{
			if (c == null)
				return false;
			playing = c;
			playStart = Time.time;
			return true;
		}

		// A clip counts as playing for its length.
		public bool isPlaying { get { return playing != null && Time.time - playStart < playing.length; } }
		public bool IsPlaying(string name) { return isPlaying && playing.name == name; }
	}

	public class Material : Object
	{
		public int renderQueue = 2000;
		public Texture mainTexture;
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; offsets.TryGetValue(propertyName, out v); return v; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[] { new Material() };

		/// <summary>
		/// Returns the shared material itself, unlike Unity, which gives this renderer its own copy
		/// on first access.
		/// </summary>
		public Material material
		{
			get
			{
				if (sharedMaterials.Length == 0)
					sharedMaterials = new Material[] { new Material() };
				return sharedMaterials[0];
			}
			set
			{
				if (sharedMaterials.Length == 0)
					sharedMaterials = new Material[1];
				sharedMaterials[0] = value;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		List<int[]> subMeshes = new List<int[]> { new int[0] };

		public int subMeshCount { get { return subMeshes.Count; } }
		public int[] triangles { get { return subMeshes.SelectMany(t => t).ToArray(); } set { subMeshes = new List<int[]> { value }; } }
		public int[] GetTriangles(int submesh) { return subMeshes[submesh]; }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
		/// <summary>
		/// Same object as mesh. In Unity, reading mesh makes a per-filter copy of sharedMesh.
		/// </summary>
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	public class Rigidbody : Component
	{
		// The host moves the object by velocity each frame; nothing collides.
		public Vector3 velocity = Vector3.zero;
	}

	public class Collider : Component { }

	public struct ContactPoint
	{
		public Vector3 normal;
	}

	public class Collision
	{
		public ContactPoint[] contacts = new ContactPoint[0];
		public Vector3 relativeVelocity;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		/// <summary>
		/// Does nothing here. In Unity it uploads the set pixels to the GPU.
		/// </summary>
		public void Apply() { }
	}

	public class AssetBundle : Object
	{
		/// <summary>
		/// Does nothing here. In Unity it frees the bundle and, when asked, the objects loaded from
		/// it.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }
}
