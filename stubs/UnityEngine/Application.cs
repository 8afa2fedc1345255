// Stand-in for UnityEngine.Application: scenes by build index, quit, URLs, data folder, screenshots.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static void LoadLevel(string name)
		{
			int i = Engine.scenes.FindIndex(s => s.Key == name);
			if (i < 0) Debug.LogError("Level '" + name + "' is not in the build"); else LoadLevel(i);
		}
		public static int loadedLevel { get { return Engine.level; } }
		public static string loadedLevelName { get { return Engine.level < 0 ? "" : Engine.scenes[Engine.level].Key; } }
		public static void Quit() { Engine.quit = true; }
		public static void OpenURL(string url)
		{
			StandIn.OpenedUrls.Add(url);
			Console.WriteLine("OpenURL " + url);
		}
		public static string dataPath { get { return StandIn.DataPath; } }
		public static bool isEditor { get { return false; } }
		/// <summary>
		/// Writes a blank, screen-sized PNG at once; Unity saves the rendered frame.
		/// </summary>
		public static void CaptureScreenshot(string filename) { File.WriteAllBytes(filename, new Texture2D(Screen.width, Screen.height).EncodeToPNG()); }
	}
}
