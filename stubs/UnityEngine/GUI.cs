// Stand-in for Unity's immediate GUI (GUI, GUIContent, Event, EventType): texts are recorded for StandIn.ScreenTexts.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Ignore = 11, Used = 12,
		mouseDown = 0, mouseUp = 1, mouseMove = 2, mouseDrag = 3, keyDown = 4, keyUp = 5, scrollWheel = 6, repaint = 7, layout = 8, ignore = 11, used = 12
	}

	public class Event
	{
		public static Event current;
		public EventType type;
		public Vector2 mousePosition;
		public int button;
		public KeyCode keyCode;
		public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove || type == EventType.MouseDrag; } }
		public void Use() { type = EventType.Used; }
	}

	public class GUIContent
	{
		public string text;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
	}

	public static class GUI
	{
		internal static List<string> texts = new List<string>();
		/// <summary>
		/// Nothing is drawn; Unity renders the control, but this only records its text.
		/// </summary>
		static void Draw(string text) { if (Event.current != null && Event.current.type == EventType.Repaint && text != null) texts.Add(text); }
		public static void Box(Rect position, string text) { Draw(text); }
		public static void Box(Rect position, GUIContent content) { Draw(content.text); }
		public static void Label(Rect position, string text) { Draw(text); }
		public static void Label(Rect position, GUIContent content) { Draw(content.text); }
		public static bool Button(Rect position, GUIContent content) { return Button(position, content.text); }
		public static bool Button(Rect position, string text)
		{
			Draw(text);
			Event e = Event.current;
			// True on any mouse-up inside the rect; Unity also needs the press to begin on the
			// button.
			return e != null && e.type == EventType.MouseUp && position.Contains(e.mousePosition);
		}
	}
}
