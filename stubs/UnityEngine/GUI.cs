// A stand-in for the Unity engine: IMGUI. OnGUI runs once a frame with Event.current a MouseDown on the frame
// of a press, else a Repaint; GUI.Box, GUI.Label and GUI.DrawTexture record what they draw for the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType { MouseDown, MouseUp, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout }

	public class Event
	{
		public EventType type;
		public int button;
		public Vector2 mousePosition;
		public bool isMouse => type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag;
		public static Event current { get; internal set; } = new Event { type = EventType.Repaint };
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; name = ""; }
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
	}

	public class RectOffset
	{
		public int left, right, top, bottom;
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public RectOffset border = new RectOffset();
	}

	public static class GUI
	{
		/// <summary>One thing drawn: "box", "label" or "texture", its rect (from the top-left), and its text or texture name.</summary>
		public struct Drawing
		{
			public string kind;
			public Rect rect;
			public string text;
		}

		public static readonly List<Drawing> Drawn = new List<Drawing>();

		internal static void BeginFrame()
		{
			Drawn.Clear();
			int b = Input.PressedButton();
			var m = Input.mousePosition;
			Event.current = new Event
			{
				type = b >= 0 ? EventType.MouseDown : EventType.Repaint,
				button = b >= 0 ? b : 0,
				mousePosition = new Vector2(m.x, Screen.height - m.y)
			};
		}

		static void Record(string kind, Rect rect, string text) => Drawn.Add(new Drawing { kind = kind, rect = rect, text = text });

		public static void Box(Rect position, string text) => Record("box", position, text);
		public static void Box(Rect position, string text, GUIStyle style) => Record("box", position, text);
		public static void Box(Rect position, Texture image) => Record("texture", position, image?.name);
		public static void Label(Rect position, string text) => Record("label", position, text);
		public static void Label(Rect position, string text, GUIStyle style) => Record("label", position, text);
		public static void DrawTexture(Rect position, Texture image) => Record("texture", position, image?.name);
	}
}
