// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in memory and written to PlayerPrefs.txt under Application.persistentDataPath on Save. Not Unity's code; only what Super Grav calls.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// key -> int, float or string
		static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get { if (values == null) Reload(); return values; }
		}

		// File: a JSON array of [type, key, value] triples, type "int", "float" or "string".
		internal static void Reload()
		{
			values = new Dictionary<string, object>();
			string path = FilePath;
			if (!File.Exists(path)) return;
			foreach (string[] e in JsonSerializer.Deserialize<List<string[]>>(File.ReadAllText(path)))
			{
				if (e[0] == "int") values[e[1]] = int.Parse(e[2], CultureInfo.InvariantCulture);
				else if (e[0] == "float") values[e[1]] = float.Parse(e[2], CultureInfo.InvariantCulture);
				else values[e[1]] = e[2];
			}
		}

		public static void Save()
		{
			var entries = new List<string[]>();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				if (pair.Value is int) entries.Add(new[] { "int", pair.Key, ((int)pair.Value).ToString(CultureInfo.InvariantCulture) });
				else if (pair.Value is float) entries.Add(new[] { "float", pair.Key, ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) });
				else entries.Add(new[] { "string", pair.Key, (string)pair.Value });
			}
			File.WriteAllText(FilePath, JsonSerializer.Serialize(entries));
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}
		public static float GetFloat(string key)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : 0f;
		}
		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
	}
}
