// Part of the stand-in of the Unity engine: PlayerPrefs kept in a JSON file, Application.persistentDataPath/PlayerPrefs/playerprefs.json
// (a subfolder, so the game clearing its cache files there leaves the prefs alone, as on a device).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public class PlayerPrefs
	{
		static readonly object s_Lock = new object();
		static Dictionary<string, object> s_Values;
		static string s_File;
		static DateTime s_FileTime;

		static string FilePath { get { return Path.Combine(StandIn.Engine.PersistentDataPath, "PlayerPrefs", "playerprefs.json"); } }

		// Loads the file on first use, when the folder changed, or when the file was written by someone else.
		static Dictionary<string, object> Values
		{
			get
			{
				string file = FilePath;
				DateTime time = File.Exists(file) ? File.GetLastWriteTimeUtc(file) : DateTime.MinValue;
				// A changed file time discards unsaved Set calls and rereads the file; Unity never
				// rereads its stored prefs during a run.
				if (s_Values != null && file == s_File && time == s_FileTime) return s_Values;
				s_Values = new Dictionary<string, object>();
				s_File = file; s_FileTime = time;
				if (time == DateTime.MinValue) return s_Values;
				try
				{
					foreach (KeyValuePair<string, JToken> kv in JObject.Parse(File.ReadAllText(file)))
						s_Values[kv.Key] = kv.Value.Type == JTokenType.Integer ? (object)(int)kv.Value
							: kv.Value.Type == JTokenType.Float ? (object)(float)kv.Value : (string)kv.Value;
				}
				catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + file + ": " + e.Message); }
				return s_Values;
			}
		}

		/// <summary>
		/// Values not yet saved are dropped; Unity keeps unsaved prefs in memory for the whole run.
		/// </summary>
		internal static void Reload() { lock (s_Lock) { s_Values = null; } }

		static T Get<T>(string key, T defaultValue)
		{
			lock (s_Lock) return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
		}
		static void Set(string key, object value) { lock (s_Lock) Values[key] = value; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static string GetString(string key) { return Get(key, ""); }
		public static bool HasKey(string key) { lock (s_Lock) return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { lock (s_Lock) Values.Remove(key); }
		public static void DeleteAll() { lock (s_Lock) Values.Clear(); }

		public static void Save()
		{
			lock (s_Lock)
			{
				Dictionary<string, object> values = Values;
				Directory.CreateDirectory(Path.GetDirectoryName(s_File));
				File.WriteAllText(s_File, JsonConvert.SerializeObject(values, Formatting.Indented));
				s_FileTime = File.GetLastWriteTimeUtc(s_File);
			}
		}
	}
}
