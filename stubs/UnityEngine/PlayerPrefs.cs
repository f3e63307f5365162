// Stand-in for Unity 4's UnityEngine API (not the engine): PlayerPrefs (kept in a file in persistentDataPath).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string[]> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string[]>();
                return values;
            }
        }

        internal static void Reload() { values = null; }

        static void Set(string key, string type, string value)
        {
            Values[key] = new[] { type, value };
            // Every set writes the whole file here at once. Unity keeps changes in memory until
            // Save is called or the application quits.
            Save();
        }

        static string Get(string key, string type)
        {
            string[] v;
            return Values.TryGetValue(key, out v) && v[0] == type ? v[1] : null;
        }

        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "string", value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            var v = Get(key, "int");
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }
        public static string GetString(string key, string defaultValue = "") { return Get(key, "string") ?? defaultValue; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values.OrderBy(p => p.Key).ToDictionary(p => p.Key, p => p.Value)));
        }
    }
}
