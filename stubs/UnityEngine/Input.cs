// Stand-in for UnityEngine.Input (KeyCode, Touch, TouchPhase): the host's state, edges taken at each frame's start.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadEnter = 271,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}

	public static class Input
	{
		// Host state (set between frames) and the two last frames' snapshots of it.
		internal static Vector3 hostMouse;
		internal static bool[] hostButtons = new bool[3];
		internal static HashSet<string> hostKeys = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Touch[] hostTouches = new Touch[0];
		static Vector3 mouse, prevMouse;
		static bool[] buttons = new bool[3], prevButtons = new bool[3];
		static HashSet<string> keys = new HashSet<string>(), prevKeys = new HashSet<string>();
		static Touch[] frameTouches = new Touch[0];

		internal static void Reset()
		{
			hostMouse = mouse = prevMouse = Vector3.zero;
			hostButtons = new bool[3]; buttons = new bool[3]; prevButtons = new bool[3];
			hostKeys.Clear(); keys.Clear(); prevKeys.Clear(); axes.Clear();
			hostTouches = frameTouches = new Touch[0];
		}
		internal static void BeginFrame()
		{
			prevMouse = mouse; mouse = hostMouse;
			prevButtons = buttons; buttons = (bool[])hostButtons.Clone();
			prevKeys = keys; keys = new HashSet<string>(hostKeys);
			frameTouches = (Touch[])hostTouches.Clone();
		}
		// The OnGUI events of this frame: mouse down / up / drag, then Repaint.
		internal static List<Event> GuiEvents()
		{
			List<Event> l = new List<Event>();
			Vector2 p = new Vector2(mouse.x, Screen.height - mouse.y);
			for (int b = 0; b < 3; b++)
			{
				if (GetMouseButtonDown(b)) l.Add(new Event { type = EventType.MouseDown, button = b, mousePosition = p });
				else if (buttons[b] && mouse != prevMouse) l.Add(new Event { type = EventType.MouseDrag, button = b, mousePosition = p });
				if (GetMouseButtonUp(b)) l.Add(new Event { type = EventType.MouseUp, button = b, mousePosition = p });
			}
			l.Add(new Event { type = EventType.Repaint, mousePosition = p });
			return l;
		}

		// "k", "escape", "f9", "up", "1" and the KeyCode names.
		internal static string KeyName(string name)
		{
			string n = name.Replace(" ", "");
			if (n.Length == 1 && char.IsDigit(n[0])) n = "Alpha" + n;
			if (n == "up" || n == "down" || n == "left" || n == "right") n += "arrow";
			foreach (string k in Enum.GetNames(typeof(KeyCode))) if (string.Equals(k, n, StringComparison.OrdinalIgnoreCase)) return "key:" + k;
			return null;
		}
		static bool Held(HashSet<string> s, string button)
		{
			string arrow = button == "Right" || button == "Left" || button == "Up" || button == "Down" ? "key:" + button + "Arrow" : null;
			return s.Contains(button) || (arrow != null && s.Contains(arrow));
		}

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttons[button] && !prevButtons[button]; }
		public static bool GetMouseButtonUp(int button) { return !buttons[button] && prevButtons[button]; }
		public static bool GetKey(KeyCode key) { return keys.Contains("key:" + key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains("key:" + key) && !prevKeys.Contains("key:" + key); }
		public static bool GetKeyUp(KeyCode key) { return !keys.Contains("key:" + key) && prevKeys.Contains("key:" + key); }
		/// <summary>
		/// A name that is neither a known key nor held falls back to a raw set lookup and gives
		/// false here, whereas Unity throws for an unknown key name.
		/// </summary>
		public static bool GetKey(string name) { return keys.Contains(KeyName(name) ?? name); }
		public static bool GetKeyDown(string name) { string k = KeyName(name) ?? name; return keys.Contains(k) && !prevKeys.Contains(k); }
		public static bool GetKeyUp(string name) { string k = KeyName(name) ?? name; return !keys.Contains(k) && prevKeys.Contains(k); }
		public static bool GetButton(string buttonName) { return Held(keys, buttonName); }
		public static bool GetButtonDown(string buttonName) { return Held(keys, buttonName) && !Held(prevKeys, buttonName); }
		public static bool GetButtonUp(string buttonName) { return !Held(keys, buttonName) && Held(prevKeys, buttonName); }
		public static float GetAxis(string axisName)
		{
			float v;
			if (axes.TryGetValue(axisName, out v)) return v;
			if (axisName == "Horizontal") return (Held(keys, "Right") ? 1 : 0) - (Held(keys, "Left") ? 1 : 0);
			if (axisName == "Vertical") return (Held(keys, "Up") ? 1 : 0) - (Held(keys, "Down") ? 1 : 0);
			// An axis that is not set up gives 0 here, whereas Unity throws for axes missing from
			// its input manager.
			return 0;
		}
		/// <summary>
		/// Keyboard axes jump straight to -1, 0 or 1 here with no smoothing, so GetAxisRaw returns
		/// exactly what GetAxis does, unlike Unity, which smooths GetAxis over time.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static Touch[] touches { get { return (Touch[])frameTouches.Clone(); } }
		public static int touchCount { get { return frameTouches.Length; } }
		public static Touch GetTouch(int index) { return frameTouches[index]; }
		public static bool anyKey { get { return keys.Count > 0 || Array.IndexOf(buttons, true) >= 0; } }
		/// <summary>
		/// Always zero here, whereas Unity reports the device's accelerometer.
		/// </summary>
		public static Vector3 acceleration { get { return Vector3.zero; } }
	}
}
