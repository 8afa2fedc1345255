// The host's side of the engine stand-in (not part of Unity): reset, scenes, prefabs, frames, input, what the screen shows.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class StandIn
	{
		public static event Action OnReset;
		public static float FrameTime = 1f / 60f;
		static string dataPath = Path.Combine(Path.GetTempPath(), "standin-data");
		static List<string> urls = new List<string>();

		public static void Reset()
		{
			foreach (List<GameObject> l in new[] { Engine.objects, Engine.assets })
				foreach (GameObject g in l)
				{
					g.destroyed = true;
					foreach (Component c in g.comps) c.destroyed = true;
				}
			Engine.objects.Clear(); Engine.assets.Clear(); Engine.behaviours.Clear(); Engine.toStart.Clear();
			Engine.destroyQueue.Clear(); Engine.invokes.Clear(); Engine.scenes.Clear(); Coroutine.all.Clear();
			Engine.level = Engine.pendingLevel = -1;
			Engine.time = Engine.realTime = Engine.fixedTime = Engine.levelTime = 0;
			Engine.quit = Engine.quitSent = false;
			Time.frameCount = 0; Time.deltaTime = Time.unscaledDeltaTime = 0;
			Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f;
			FrameTime = 1f / 60f;
			PlayerPrefs.file = null;
			PlayerPrefs.prefs.Clear();
			Input.Reset();
			Random.seed = 0;
			urls.Clear();
			GUI.texts.Clear();
			Event.current = null;
			if (OnReset != null) OnReset();
		}

		public static void RegisterScene(string name, Action build) { Engine.scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static void LoadScene(string name)
		{
			int i = Engine.scenes.FindIndex(s => s.Key == name);
			if (i < 0) throw new ArgumentException("No scene " + name);
			Engine.LoadLevel(i);
		}
		public static string SceneName { get { return Application.loadedLevelName; } }
		public static GameObject MakePrefab(string name)
		{
			GameObject g = new GameObject(name, true);
			Engine.assets.Add(g);
			return g;
		}

		public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Engine.Frame(); }
		public static void RunSeconds(float seconds) { Step((int)Math.Ceiling(seconds / (double)FrameTime - 1e-4)); }

		public static void SetMousePosition(Vector2 screenPos) { Input.hostMouse = screenPos; }
		public static void SetMouseButton(int button, bool down) { Input.hostButtons[button] = down; }
		public static void SetKey(KeyCode key, bool down) { SetKey(key.ToString(), down); }
		public static void SetKey(string name, bool down)
		{
			string k = Input.KeyName(name) ?? name;
			if (down) Input.hostKeys.Add(k); else Input.hostKeys.Remove(k);
		}
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static void SetTouches(params Touch[] touches) { Input.hostTouches = (Touch[])touches.Clone(); }

		public static Camera CameraShowing(GameObject go)
		{
			Camera best = null;
			foreach (Camera c in Object.FindObjectsOfType<Camera>())
				if (c.enabled && (c.cullingMask & (1 << go.layer)) != 0 && (best == null || c.depth > best.depth)) best = c;
			return best;
		}
		public static Vector2 ScreenPointOf(GameObject go)
		{
			Camera c = CameraShowing(go);
			Renderer r = go.renderer;
			Vector3 p = r != null ? r.bounds.center : go.transform.position;
			return c == null ? Vector2.zero : (Vector2)c.WorldToScreenPoint(p);
		}
		public static List<string> ScreenTexts()
		{
			List<string> l = new List<string>();
			foreach (TextMesh t in Object.FindObjectsOfType<TextMesh>())
			{
				Renderer r = t.renderer;
				if (r == null || r.enabled) l.Add(t.text);
			}
			l.AddRange(GUI.texts);
			return l;
		}

		public static string PrefsFile { get { return PlayerPrefs.file; } set { PlayerPrefs.file = value; PlayerPrefs.Load(); } }
		public static string DataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; }
		}
		public static bool QuitRequested { get { return Engine.quit; } }
		public static List<string> OpenedUrls { get { return urls; } }
	}
}
