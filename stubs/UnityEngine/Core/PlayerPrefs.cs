// Stand-in for Unity's PlayerPrefs: kept as JSON in a file under Application.persistentDataPath;
// Unity is not available here.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = new Dictionary<string, object>();
                    if (File.Exists(loadedFrom))
                    {
                        var read = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(loadedFrom));
                        if (read != null) values = read;
                    }
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Every set rewrites the whole file at once, whereas Unity keeps changes in memory
            // until Save or quit.
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static string GetString(string key) { return GetString(key, ""); }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            if (!Values.TryGetValue(key, out v)) return defaultValue;
            // After a reload, a stored float comes back as a double and is rounded to an int here,
            // where Unity gives the default for a key of another type.
            return v is long || v is int || v is double ? System.Convert.ToInt32(v) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            if (!Values.TryGetValue(key, out v)) return defaultValue;
            return v is double || v is float || v is long ? System.Convert.ToSingle(v) : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            if (!Values.TryGetValue(key, out v)) return defaultValue;
            return v as string ?? defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
        }
    }
}
