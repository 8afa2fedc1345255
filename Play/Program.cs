/*
 * Drives the game from text commands on standard input, turning each into simulated input through
 * StandIn: mouse presses and drags, keys, touches and swipes, a depth-sensor label frame and the
 * face file. Main prepares files, registers scenes and prices, loads Init, then runs commands
 * until input ends, a quit line comes or the game quits, and prints the final screen. Each helper
 * changes input state and advances frames with StandIn.Step, so scripts see moves, presses and
 * releases on separate frames. Malformed commands are reported on standard error and the loop goes
 * on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

// The start: registers the scenes, loads Init and runs the commands of standard input.
public static class Program
{
	static string faceFile;

	public static void Main()
	{
		StandIn.PrefsFile = Path.GetFullPath("prefs.txt");
		StandIn.DataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "play-data")).FullName;
		// Called for its effect: FACE_CAMERA_FILE is set before any scene is built.
		FaceFile();
		RegisterScenes();
		ListPrices();
		StandIn.LoadScene("Init");
		string line;
		while (!StandIn.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
			Execute(line, Console.Out);
		Console.Out.Write(Screen());
	}

	public static void RegisterScenes()
	{
		StandIn.RegisterScene("Init", Scenes.Init);
		StandIn.RegisterScene("Menu", Scenes.Menu);
		StandIn.RegisterScene("Tutorial", Scenes.Tutorial);
		StandIn.RegisterScene("Game", GameScene.Build);
		StandIn.RegisterScene("Review", Scenes.Review);
	}

	// The store's catalogue: a price for each credit pack the game sells (it still answers unpaid).
	public static void ListPrices()
	{
		com.unity3d.player.UnityPlayerActivity.ListPrice("coins_pack", "$0.99");
		com.unity3d.player.UnityPlayerActivity.ListPrice("coins_pack_300", "$1.99");
		com.unity3d.player.UnityPlayerActivity.ListPrice("coins_pack_500", "$2.99");
	}

	public static string Screen()
	{
		StringBuilder sb = new StringBuilder("== " + StandIn.SceneName + " ==\n");
		foreach (string text in StandIn.ScreenTexts())
			sb.Append(text).Append('\n');
		return sb.Append("names: ").Append(string.Join(" ", Names())).Append('\n').ToString();
	}

	// The names that click, drag and tap take: the objects on screen with a collider or a renderer that the
	// front camera shows, each without its parts (a button, not its label).
	static List<string> Names()
	{
		// The front camera is the enabled one with the greatest depth; on a tie the first one
		// found is kept.
		Camera front = null;
		foreach (Camera c in UnityEngine.Object.FindObjectsOfType<Camera>())
			if (c.enabled && (front == null || c.depth > front.depth))
				front = c;
		List<string> names = new List<string>();
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
		{
			bool part = false;
			// An object under a pressable ancestor is skipped, so a button's label TextMesh is not
			// listed apart from its button.
			for (Transform p = t.parent; p != null; p = p.parent)
				part |= Pressable(p.gameObject, front);
			if (!part && Pressable(t.gameObject, front))
				names.Add(t.name);
		}
		return names;
	}

	static bool Pressable(GameObject go, Camera front)
	{
		Collider col = go.GetComponent<Collider>();
		Renderer r = go.renderer;
		if (front == null || StandIn.CameraShowing(go) != front || !(col != null && col.enabled || r != null && r.enabled))
			return false;
		// The renderer's bounds centre is used when there is a renderer; the point must lie in
		// front of the camera (z > 0) and inside the screen, edges included.
		Vector3 p = front.WorldToScreenPoint(r != null ? r.bounds.center : go.transform.position);
		return p.z > 0f && p.x >= 0f && p.y >= 0f && p.x <= UnityEngine.Screen.width && p.y <= UnityEngine.Screen.height;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static string FaceFile()
	{
		if (faceFile == null)
		{
			faceFile = Path.GetTempFileName();
			Environment.SetEnvironmentVariable("FACE_CAMERA_FILE", faceFile);
		}
		return faceFile;
	}

	static Vector2 PointOf(string name)
	{
		// Find sees only active objects, and names are not unique (Menu has two Back buttons), so
		// it returns one of the active matches.
		GameObject go = GameObject.Find(name);
		if (go == null)
			throw new ArgumentException("no active object " + name);
		return StandIn.ScreenPointOf(go);
	}

	// One command line, as Play runs it from standard input.
	public static void Execute(string line, TextWriter output)
	{
		string[] a = line.Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0)
			return;
		try
		{
			switch (a[0])
			{
				case "wait": StandIn.RunSeconds(F(a[1])); break;
				case "screen": output.Write(Screen()); break;
				case "click": Press(PointOf(a[1]), Vector2.zero); break;
				case "drag": Press(PointOf(a[1]), new Vector2(F(a[2]), a.Length > 3 ? F(a[3]) : 0f)); break;
				case "key":
					StandIn.SetKey(a[1], true);
					StandIn.Step();
					StandIn.SetKey(a[1], false);
					StandIn.Step(3);
					break;
				case "swipe": Swipe(a[1]); break;
				case "tap":
					Vector2 p = PointOf(a[1]);
					Touches(p, Vector2.zero, TouchPhase.Began);
					Touches(p, Vector2.zero, TouchPhase.Ended);
					StandIn.SetTouches();
					StandIn.Step(3);
					break;
				// Numbers are parsed as floats and truncated: user 320.7 240 gives x 320.
				case "user": User(true, (int)F(a[1]), (int)F(a[2])); break;
				case "nouser": User(false, 0, 0); break;
				// Writes the two given values followed by four zeros; noface leaves the file
				// empty.
				case "face": File.WriteAllText(FaceFile(), a[1] + " " + a[2] + " 0 0 0 0\n"); break;
				case "noface": File.WriteAllText(FaceFile(), ""); break;
				case "quit": break;
				default: throw new ArgumentException("unknown command");
			}
		}
		catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
		{
			// Only the three types in the filter are reported; any other exception escapes and
			// ends Main.
			Console.Error.WriteLine(line + ": " + e.Message);
		}
	}

	// Pointer on p, press, move by d over some frames, release.
	static void Press(Vector2 p, Vector2 d)
	{
		StandIn.SetMousePosition(p);
		StandIn.Step();
		StandIn.SetMouseButton(0, true);
		StandIn.Step();
		// A click makes no moves; a drag moves in ten steps, so d = (50, 0) puts the pointer at p
		// + 5, p + 10 and so on up to p + 50.
		int n = d == Vector2.zero ? 0 : 10;
		for (int i = 1; i <= n; i++)
		{
			StandIn.SetMousePosition(p + d * i / n);
			StandIn.Step();
		}
		StandIn.SetMouseButton(0, false);
		StandIn.Step(4);
	}

	static void Swipe(string dir)
	{
		Vector2 d = dir == "left" ? new Vector2(-40, 0) : dir == "right" ? new Vector2(40, 0) : dir == "up" ? new Vector2(0, 40) : dir == "down" ? new Vector2(0, -40) : throw new ArgumentException("left|right|up|down");
		// Starts at (400, 240) and takes four 40-pixel steps, so a left swipe ends at (240, 240).
		Vector2 p = new Vector2(400, 240);
		Touches(p, Vector2.zero, TouchPhase.Began);
		for (int i = 0; i < 4; i++)
		{
			p += d;
			Touches(p, d, TouchPhase.Moved);
		}
		Touches(p, Vector2.zero, TouchPhase.Ended);
		StandIn.SetTouches();
		StandIn.Step(3);
	}

	static void Touches(Vector2 pos, Vector2 delta, TouchPhase phase)
	{
		Touch t = new Touch();
		t.position = pos;
		t.deltaPosition = delta;
		t.deltaTime = StandIn.FrameTime;
		t.phase = phase;
		t.tapCount = 1;
		StandIn.SetTouches(t);
		StandIn.Step();
	}

	// The depth sensor (a 640 x 480 one, plugged in) sees a user around pixel x, y (y from the bottom), or nobody.
	static void User(bool seen, int x, int y)
	{
		const int w = 640, h = 480;
		OpenNIContext.PlugIn(w, h);
		ushort[] labels = new ushort[w * h];
		// Label rows run from the top, so row h - 1 - y is pixel y counted from the bottom; user
		// 320 240 fills rows 179 to 299 and columns 290 to 350, clipped to the frame. With seen
		// false the loop never runs and the frame stays all zeros.
		for (int r = h - 1 - y - 60; seen && r <= h - 1 - y + 60; r++)
			for (int c = x - 30; c <= x + 30; c++)
				if (r >= 0 && r < h && c >= 0 && c < w)
					labels[r * w + c] = 1;
		OpenNIContext.SetLabelFrame(labels);
	}
}
