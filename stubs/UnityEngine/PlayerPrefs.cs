// Stand-in for UnityEngine.PlayerPrefs: kept in <Engine.SaveFolder>/playerprefs.json, read at first use, written by Save().
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// Values are kept as "i:", "f:" or "s:" followed by the value, so each key keeps its kind.
		static Dictionary<string, string> data;

		static string FilePath => Path.Combine(Engine.SaveFolder, "playerprefs.json");

		static Dictionary<string, string> Data
		{
			get
			{
				if (data != null) return data;
				data = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					data = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? data;
				return data;
			}
		}

		internal static void Reload() { data = null; }

		static bool TryGet(string key, char kind, out string value)
		{
			value = null;
			if (!Data.TryGetValue(key, out string v) || v.Length < 2 || v[0] != kind) return false;
			value = v.Substring(2);
			return true;
		}

		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => TryGet(key, 'i', out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static void SetInt(string key, int value) => Data[key] = "i:" + value.ToString(CultureInfo.InvariantCulture);

		public static float GetFloat(string key) => GetFloat(key, 0f);
		public static float GetFloat(string key, float defaultValue) => TryGet(key, 'f', out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static void SetFloat(string key, float value) => Data[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture);

		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => TryGet(key, 's', out string v) ? v : defaultValue;
		public static void SetString(string key, string value) => Data[key] = "s:" + value;

		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static void DeleteAll() => Data.Clear();

		/// <summary>
		/// Unlike Unity, which also writes the values to disk when the application quits, this stub
		/// keeps every change in memory until Save is called.
		/// </summary>
		public static void Save()
		{
			Directory.CreateDirectory(Engine.SaveFolder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
