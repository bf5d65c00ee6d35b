// Stand-in for Unity's PlayerPrefs (engine not available here): kept as JSON in GAME_DATA_DIR/playerprefs.json,
// written on every change and on Save
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class PlayerPrefsException : Exception
	{
		public PlayerPrefsException(string error) : base(error) {}
	}

	public static class PlayerPrefs
	{
		internal class Store
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}

		internal static Store s_Store;	// null = read the file again on next use
		static readonly JsonSerializerOptions s_Json = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

		static string FilePath { get { return Path.Combine(EngineHost.DataDir, "playerprefs.json"); } }

		static Store Data {
			get {
				if (s_Store == null) {
					string path = FilePath;
					s_Store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path), s_Json) : new Store();
				}
				return s_Store;
			}
		}

		public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value; Save(); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Data.ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Data.strings.TryGetValue(key, out string v) ? v : defaultValue; }

		public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { Remove(key); Save(); }
		public static void DeleteAll() { s_Store = new Store(); Save(); }

		public static void Save()
		{
			Directory.CreateDirectory(EngineHost.DataDir);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, s_Json));
		}

		static void Remove(string key)
		{
			Data.ints.Remove(key);
			Data.strings.Remove(key);
		}
	}
}
