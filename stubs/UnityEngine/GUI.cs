// Stand-in for the engine's immediate-mode GUI: nothing is rendered; the Repaint pass records
// what would be drawn (texture name or text, screen rect, angle) in the host's draw list, and
// GUI.Button answers the queued mouse events.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType { MouseDown, MouseUp, MouseDrag, Repaint }

	public class Event
	{
		public static Event current;

		public EventType type;
		public Vector2 mousePosition;
		internal bool used;

		public bool isMouse { get { return type != EventType.Repaint; } }
		public void Use() { used = true; }
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
		public bool stretchWidth;
		public bool stretchHeight;
		public ImagePosition imagePosition;

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			fontSize = other.fontSize;
			normal = other.normal;
			stretchWidth = other.stretchWidth;
			stretchHeight = other.stretchHeight;
			imagePosition = other.imagePosition;
		}
	}

	public class DrawEntry
	{
		public string what;
		public Rect rect;
		public float angle;

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} at {1:F0},{2:F0} size {3:F0}x{4:F0}{5}",
				what, rect.x, rect.y, rect.width, rect.height, angle != 0 ? string.Format(" angle {0:F0}", angle) : "");
		}
	}

	public static class GUIUtility
	{
		// The angle is kept for the draw list; rects are not turned.
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { GUI.angle += angle; }
	}

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static int depth;
		public static Color color = Color.white;
		internal static float angle;
		static Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2 offset;

		internal static void BeginOnGUI()
		{
			matrix = Matrix4x4.identity;
			angle = 0;
			groups.Clear();
			offset = new Vector2(0, 0);
		}

		public static void BeginGroup(Rect position)
		{
			groups.Push(offset);
			offset = offset + new Vector2(position.x, position.y);
		}

		public static void EndGroup() { offset = groups.Pop(); }

		static Rect ToScreen(Rect r)
		{
			Vector3 a = matrix.MultiplyPoint(new Vector3(r.x + offset.x, r.y + offset.y, 0));
			Vector3 b = matrix.MultiplyPoint(new Vector3(r.x + offset.x + r.width, r.y + offset.y + r.height, 0));
			return new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
		}

		static void Record(Rect r, string what)
		{
			if (Event.current != null && Event.current.type == EventType.Repaint)
				Host.drawList.Add(new DrawEntry { what = what, rect = ToScreen(r), angle = angle });
		}

		static string NameOf(Texture t)
		{
			return t.name != "" ? t.name : "texture " + t.width + "x" + t.height;
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			if (image != null)
				Record(position, NameOf(image));
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			DrawTexture(position, image);
		}

		/// <summary>
		/// The style is ignored here, whereas Unity uses its font size and colour to draw the text.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Record(position, "\"" + text + "\""); }

		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			return Button(position, image != null ? NameOf(image) : "(button)");
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Button(position, text != "" ? "\"" + text + "\"" : "(button)");
		}

		// True in the MouseUp pass when the mouse lies in the rect and no earlier control used the event.
		static bool Button(Rect position, string what)
		{
			Record(position, what);
			Event e = Event.current;
			// Unity's Button also needs the press to have begun on that button; here any unused
			// MouseUp inside the rect counts.
			if (e == null || e.type != EventType.MouseUp || e.used || !ToScreen(position).Contains(e.mousePosition))
				return false;
			e.Use();
			return true;
		}
	}
}
