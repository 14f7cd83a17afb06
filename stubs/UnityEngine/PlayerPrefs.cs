// Part of the stand-in for the Unity engine: PlayerPrefs, kept in a JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store store;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store S
        {
            get
            {
                if (store == null)
                {
                    store = System.IO.File.Exists(File) ? JsonConvert.DeserializeObject<Store>(System.IO.File.ReadAllText(File)) ?? new Store() : new Store();
                }
                return store;
            }
        }

        internal static void Reload() => store = null;

        static void Remove(string key) { S.ints.Remove(key); S.strings.Remove(key); }

        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.strings.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) { Remove(key); S.ints[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); S.strings[key] = value; Save(); }
        public static void DeleteKey(string key) { Remove(key); Save(); }
        public static void DeleteAll() { store = new Store(); Save(); }

        // Written through on every change, so a run that stops anywhere keeps what was set.
        public static void Save() => System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(S, Formatting.Indented));
    }
}
