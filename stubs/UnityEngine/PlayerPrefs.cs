// Stand-in for UnityEngine's PlayerPrefs (engine not available here): a key/value store kept in prefs.json under Application.persistentDataPath, written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // key -> [kind ("i", "f" or "s"), value]
        private static Dictionary<string, string[]> data;
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

        private static Dictionary<string, string[]> Data
        {
            get
            {
                if (data == null)
                {
                    data = new Dictionary<string, string[]>();
                    try
                    {
                        if (File.Exists(FilePath))
                            data = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) ?? data;
                    }
                    catch (JsonException e) { Debug.LogError("PlayerPrefs: unreadable " + FilePath + ": " + e.Message); }
                }
                return data;
            }
        }

        private static string Get(string key, string kind)
        {
            return Data.TryGetValue(key, out var v) && v.Length == 2 && v[0] == kind ? v[1] : null;
        }

        /// <summary>
        /// Every set writes the whole file at once, while Unity keeps changes in memory until Save
        /// is called or the application quits.
        /// </summary>
        private static void Set(string key, string kind, string value) { Data[key] = new[] { kind, value }; Save(); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            var s = Get(key, "i");
            return s != null ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            var s = Get(key, "f");
            return s != null ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "") { return Get(key, "s") ?? defaultValue; }

        public static void SetInt(string key, int value) { Set(key, "i", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s", value ?? ""); }

        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, Options));
        }

        internal static void ClearCache() { data = null; }
    }
}
