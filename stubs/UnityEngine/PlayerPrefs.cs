// Part of the stand-in for the Unity engine: PlayerPrefs, a key/value store in $HOME/.config/unity3d/prefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		// Values are int, float or string; the file is a JSON object of key -> "i:5" / "f:1.5" / "s:text".
		static Dictionary<string, object> store;
		static string storePath;
		static bool exitHooked;

		static Dictionary<string, object> Store
		{
			get
			{
				if (store != null) return store;
				string home = Environment.GetEnvironmentVariable("HOME") ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
				// Every game shares this one file, whereas Unity keeps a prefs file for each
				// company and product name under this folder.
				storePath = Path.Combine(home, ".config", "unity3d", "prefs");
				store = new Dictionary<string, object>();
				if (File.Exists(storePath))
				{
					Dictionary<string, string> raw = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(storePath));
					foreach (KeyValuePair<string, string> kv in raw)
					{
						string v = kv.Value.Substring(2);
						if (kv.Value.StartsWith("i:")) store[kv.Key] = int.Parse(v, CultureInfo.InvariantCulture);
						else if (kv.Value.StartsWith("f:")) store[kv.Key] = float.Parse(v, CultureInfo.InvariantCulture);
						else store[kv.Key] = v;
					}
				}
				if (!exitHooked)
				{
					exitHooked = true;
					AppDomain.CurrentDomain.ProcessExit += (s, e) => Save();
				}
				return store;
			}
		}

		public static int GetInt(string key) { return Store.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static float GetFloat(string key) { return Store.TryGetValue(key, out object v) && v is float f ? f : 0f; }
		public static string GetString(string key) { return Store.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static void SetInt(string key, int value) { Store[key] = value; }
		public static void SetFloat(string key, float value) { Store[key] = value; }
		public static void SetString(string key, string value) { Store[key] = value ?? ""; }
		public static bool HasKey(string key) { return Store.ContainsKey(key); }
		public static void DeleteKey(string key) { Store.Remove(key); }

		public static void Save()
		{
			if (store == null) return;
			Dictionary<string, string> raw = new Dictionary<string, string>();
			foreach (KeyValuePair<string, object> kv in store)
			{
				if (kv.Value is int i) raw[kv.Key] = "i:" + i.ToString(CultureInfo.InvariantCulture);
				else if (kv.Value is float f) raw[kv.Key] = "f:" + f.ToString("R", CultureInfo.InvariantCulture);
				else raw[kv.Key] = "s:" + kv.Value;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(storePath));
			File.WriteAllText(storePath, JsonSerializer.Serialize(raw));
		}

		internal static void ResetState()
		{
			store = null;
			storePath = null;
		}
	}
}
