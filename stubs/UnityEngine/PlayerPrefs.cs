// Stand-in for the Unity engine: PlayerPrefs, kept in one JSON file in a settable folder and written on each set
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, object> prefs = new Dictionary<string, object>();

		internal static void Open(string folder)
		{
			file = Path.Combine(folder, "PlayerPrefs.json");
			prefs = new Dictionary<string, object>();
			if (File.Exists(file))
				foreach (var p in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)))
					prefs[p.Key] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : p.Value.GetString();
		}

		static void Set(string key, object value)
		{
			prefs[key] = value;
			Save();
		}
		/// <summary>
		/// Unity instead holds changes in memory until PlayerPrefs.Save or quitting.
		/// </summary>
		static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			File.WriteAllText(file, JsonSerializer.Serialize(prefs));
		}

		public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
		public static void DeleteAll() { prefs.Clear(); Save(); }
	}
}
