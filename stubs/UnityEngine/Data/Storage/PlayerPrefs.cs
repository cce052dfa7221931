// Stand-in for the engine's PlayerPrefs (UnityEngine): values by key, kept in "PlayerPrefs.json" under
// Application.persistentDataPath (read again whenever that path changes).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Every call goes through Current, which caches the parsed dictionary; Save rewrites the whole
    /// file from that cache.
    /// </summary>
    public static class PlayerPrefs
    {
        static string loadedPath;
        static Dictionary<string, object> store;

        static Dictionary<string, object> Current()
        {
            string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            if (store != null && path == loadedPath) return store;
            loadedPath = path;
            store = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) : null;
            return store ??= new Dictionary<string, object>();
        }
        static void Set(string key, object value)
        {
            Current()[key] = value;
            // Each set writes the file at once; Unity waits for Save or quit.
            Save();
        }
        static T Get<T>(string key, T dflt) => Current().TryGetValue(key, out var v) && v != null ? (T)System.Convert.ChangeType(v, typeof(T)) : dflt;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void Save()
        {
            var s = Current();
            Directory.CreateDirectory(Path.GetDirectoryName(loadedPath));
            File.WriteAllText(loadedPath, JsonConvert.SerializeObject(s));
        }
    }
}
