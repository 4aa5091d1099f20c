// Stand-in for the Unity engine's API: PlayerPrefs, kept in the file prefs.json in the folder named by the
// environment variable PLAYERPREFS_DIR (default ".playerprefs" under the current directory).
// Every Set and Save writes the file, so a killed process keeps its progress; Reload() re-reads it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;

		static string FilePath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), ".playerprefs");
				return Path.Combine(dir, "prefs.json");
			}
		}

		static Dictionary<string, JsonElement> Values
		{
			get { if (values == null) Reload(); return values; }
		}

		/// Re-reads the file (an empty store if there is none).
		public static void Reload()
		{
			string path = FilePath;
			values = File.Exists(path)
				? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
				: new Dictionary<string, JsonElement>();
		}

		public static void Save()
		{
			string path = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			string tmp = path + ".tmp";
			File.WriteAllText(tmp, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
			File.Move(tmp, path, true);
		}

		static void Set(string key, object value)
		{
			Values[key] = JsonSerializer.SerializeToElement(value);
			Save();
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			JsonElement e;
			return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			JsonElement e;
			return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}
	}
}
