// Stand-in for the Unity engine: PlayerPrefs, kept in a JSON file at PlayerPrefs.FilePath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string filePath = "playerprefs.txt";
        // key -> [type, value]; the type keeps GetInt from reading a float or string entry, as in Unity.
        static Dictionary<string, string[]> prefs;

        /// <summary>Where the prefs are kept; setting it reloads them from the new file.</summary>
        public static string FilePath
        {
            get { return filePath; }
            set { filePath = value; prefs = null; }
        }

        static Dictionary<string, string[]> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = File.Exists(filePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(filePath))
                        : new Dictionary<string, string[]>();
                }
                return prefs;
            }
        }

        static string Get(string key, string type) => Prefs.TryGetValue(key, out string[] v) && v[0] == type ? v[1] : null;

        static void Set(string key, string type, string value)
        {
            Prefs[key] = new[] { type, value };
            // Every change is written to the file at once, whereas Unity keeps changes in memory
            // until Save is called or the application quits.
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, "int");
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string v = Get(key, "float");
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "") => Get(key, "string") ?? defaultValue;

        public static void SetInt(string key, int value) => Set(key, "int", value.ToString(CultureInfo.InvariantCulture));

        public static void SetFloat(string key, float value) => Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture));

        public static void SetString(string key, string value) => Set(key, "string", value);

        public static bool HasKey(string key) => Prefs.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            Prefs.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }

        public static void Save()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(filePath, JsonSerializer.Serialize(Prefs));
        }
    }
}
