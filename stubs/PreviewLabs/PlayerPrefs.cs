// Stand-in for PreviewLabs.PlayerPrefs, the outside drop-in for Unity's PlayerPrefs that keeps
// changes in memory until Save() writes them all to one file in Application.persistentDataPath.
// The file is read on first use (again when persistentDataPath has changed since).
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace PreviewLabs {
	public static class PlayerPrefs {
		static Dictionary<string, object> m_Values;
		static string m_LoadedFrom;

		static string FilePath() {
			return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		}

		static Dictionary<string, object> Values() {
			if (m_Values == null || m_LoadedFrom != Application.persistentDataPath) {
				m_LoadedFrom = Application.persistentDataPath;
				m_Values = new Dictionary<string, object>();
				if (File.Exists(FilePath())) {
					Dictionary<string, object> saved = MiniJSON.Json.Deserialize(File.ReadAllText(FilePath())) as Dictionary<string, object>;
					if (saved != null) {
						foreach (KeyValuePair<string, object> kv in saved) {
							m_Values[kv.Key] = kv.Value is long ? (object)(int)(long)kv.Value : kv.Value;
						}
					}
				}
			}
			return m_Values;
		}

		public static bool HasKey(string _Key) {
			return Values().ContainsKey(_Key);
		}
		public static void DeleteKey(string _Key) {
			Values().Remove(_Key);
		}
		public static string GetString(string _Key) {
			return GetString(_Key, null);
		}
		public static string GetString(string _Key, string _Default) {
			object value;
			return Values().TryGetValue(_Key, out value) && value is string ? (string)value : _Default;
		}
		public static void SetString(string _Key, string _Value) {
			Values()[_Key] = _Value;
		}
		public static int GetInt(string _Key, int _Default) {
			object value;
			return Values().TryGetValue(_Key, out value) && value is int ? (int)value : _Default;
		}
		public static void SetInt(string _Key, int _Value) {
			Values()[_Key] = _Value;
		}
		public static void Save() {
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath(), MiniJSON.Json.Serialize(Values()));
		}
	}
}
