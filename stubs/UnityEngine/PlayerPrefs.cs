// Stand-in for Unity's engine (UnityEngine.PlayerPrefs): instead of the phone's preference
// store the values are kept in a JSON file, written on every change, so a save made in one run
// loads in the next. The file is the environment variable PLAYERPREFS, else ./PlayerPrefs.json.
// Layout: {"int": {key: n}, "float": {key: x}, "string": {key: "s"}}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;

		static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS");
				return string.IsNullOrEmpty(path) ? "PlayerPrefs.json" : path;
			}
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null) Reload();
				return s_Values;
			}
		}

		/// <summary>
		/// Reload has no counterpart in Unity's PlayerPrefs. It drops the cached values and reads
		/// the file again, and Values calls it when the cache is first used.
		/// </summary>
		internal static void Reload()
		{
			s_Values = new Dictionary<string, object>();
			string path = FilePath;
			if (!File.Exists(path)) return;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
			{
				foreach (JsonProperty section in doc.RootElement.EnumerateObject())
					foreach (JsonProperty p in section.Value.EnumerateObject())
					{
						if (section.Name == "int") s_Values[p.Name] = p.Value.GetInt32();
						else if (section.Name == "float") s_Values[p.Name] = p.Value.GetSingle();
						else if (section.Name == "string") s_Values[p.Name] = p.Value.GetString();
					}
			}
		}

		/// <summary>
		/// Unity's PlayerPrefs.Save is public, but this one is private, so a caller of
		/// PlayerPrefs.Save() would not compile against this stub.
		/// </summary>
		static void Save()
		{
			var ints = new SortedDictionary<string, int>();
			var floats = new SortedDictionary<string, float>();
			var strings = new SortedDictionary<string, string>();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				if (kv.Value is int) ints[kv.Key] = (int)kv.Value;
				else if (kv.Value is float) floats[kv.Key] = (float)kv.Value;
				else strings[kv.Key] = (string)kv.Value;
			}
			var all = new Dictionary<string, object> { { "int", ints }, { "float", floats }, { "string", strings } };
			File.WriteAllText(FilePath, JsonSerializer.Serialize(all, new JsonSerializerOptions { WriteIndented = true }));
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key)) Save();
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? "");
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}
	}
}
