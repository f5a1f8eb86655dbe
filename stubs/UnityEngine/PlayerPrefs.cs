// Stand-in for the Unity engine's PlayerPrefs: typed values kept in PlayerPrefs.json under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Entry
        {
            public string type;
            public string value;
        }

        private static Dictionary<string, Entry> values;
        private static string file;

        private static Dictionary<string, Entry> Values
        {
            get
            {
                if (values == null)
                {
                    file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                    values = File.Exists(file)
                        ? JsonConvert.DeserializeObject<Dictionary<string, Entry>>(File.ReadAllText(file))
                        : new Dictionary<string, Entry>();
                }
                return values;
            }
        }

        internal static void Forget()
        {
            values = null;
        }

        private static void Set(string key, string type, string value)
        {
            Values[key] = new Entry { type = type, value = value };
            // Each write saves the whole file at once, whereas Unity keeps changes in memory until
            // Save is called or the application quits.
            Save();
        }

        private static string Get(string key, string type)
        {
            Entry entry;
            return Values.TryGetValue(key, out entry) && entry.type == type ? entry.value : null;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "int", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, "int");
            return v == null ? defaultValue : int.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, "float", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            string v = Get(key, "float");
            return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value)
        {
            Set(key, "string", value);
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, "string") ?? defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Dictionary<string, Entry> v = Values;
            File.WriteAllText(file, JsonConvert.SerializeObject(v, Formatting.Indented));
        }
    }
}
