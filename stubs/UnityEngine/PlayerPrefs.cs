// Stand-in for UnityEngine.PlayerPrefs: in memory, written through to StandIn.PrefsFile ("type key value" a line, escaped).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
		internal static string file;

		static T Get<T>(string key, T def) { object v; return prefs.TryGetValue(key, out v) && v is T ? (T)v : def; }
		/// <summary>
		/// Every change is written to the file at once; Unity writes prefs to disk on Save or when
		/// the application quits.
		/// </summary>
		static void Set(string key, object v) { prefs[key] = v; Save(); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); Save(); }
		public static void DeleteAll() { prefs.Clear(); Save(); }

		static string Esc(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unesc(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) { c = s[++i]; c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c; }
				b.Append(c);
			}
			return b.ToString();
		}
		public static void Save()
		{
			if (file == null) return;
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> p in prefs)
			{
				string v = p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture) : p.Value.ToString();
				b.Append(p.Value is int ? "i" : p.Value is float ? "f" : "s").Append('\t').Append(Esc(p.Key)).Append('\t').Append(Esc(v)).Append('\n');
			}
			File.WriteAllText(file, b.ToString());
		}
		internal static void Load()
		{
			prefs.Clear();
			if (file == null || !File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] f = line.Split('\t');
				if (f.Length != 3) continue;
				string k = Unesc(f[1]), v = Unesc(f[2]);
				if (f[0] == "i") prefs[k] = int.Parse(v, CultureInfo.InvariantCulture);
				else if (f[0] == "f") prefs[k] = float.Parse(v, CultureInfo.InvariantCulture);
				else prefs[k] = v;
			}
		}
	}
}
