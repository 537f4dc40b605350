// Stand-in for UnityEngine.PlayerPrefs: int and string values by key, kept in
// <persistentDataPath>/PlayerPrefs.json and written on every change, so a save outlives a restart.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> Ints = new Dictionary<string, int>();
            public Dictionary<string, string> Strings = new Dictionary<string, string>();
        }

        private static Store store;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Store Data
        {
            get
            {
                if (store == null)
                {
                    Reload();
                }
                return store;
            }
        }

        internal static void Reload()
        {
            string path = FilePath;
            // A file holding JSON null yields an empty store. Malformed JSON makes JsonConvert
            // throw here, on the first read or write of any key, which Unity's PlayerPrefs does
            // not do.
            store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
        }

        public static bool HasKey(string key)
        {
            return Data.Ints.ContainsKey(key) || Data.Strings.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Data.Ints.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Data.Strings.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            DeleteQuietly(key);
            Data.Ints[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            DeleteQuietly(key);
            Data.Strings[key] = value ?? "";
            Save();
        }

        public static void DeleteKey(string key)
        {
            DeleteQuietly(key);
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented));
        }

        private static void DeleteQuietly(string key)
        {
            Data.Ints.Remove(key);
            Data.Strings.Remove(key);
        }
    }
}
