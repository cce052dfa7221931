// Stand-in for the engine's PlayerPrefs (UnityEngine): int, float and string values by key, kept in
// a JSON file ("PlayerPrefs.json") under Application.persistentDataPath. The path is read on every
// call, so a host or test that points the data folder elsewhere gets that folder's own file.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string error) : base(error) { }
    }

    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";

        sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static readonly object gate = new object();
        static string loadedPath;
        static Store store;

        static string CurrentPath => Path.Combine(Application.persistentDataPath, FileName);

        static Store Current()
        {
            string path = CurrentPath;
            if (store != null && path == loadedPath) return store;
            loadedPath = path;
            store = null;
            try
            {
                if (File.Exists(path)) store = JsonConvert.DeserializeObject<Store>(File.ReadAllText(path));
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + e.Message);
            }
            if (store == null) store = new Store();
            if (store.ints == null) store.ints = new Dictionary<string, int>();
            if (store.floats == null) store.floats = new Dictionary<string, float>();
            if (store.strings == null) store.strings = new Dictionary<string, string>();
            return store;
        }

        static void Remove(Store s, string key)
        {
            s.ints.Remove(key);
            s.floats.Remove(key);
            s.strings.Remove(key);
        }

        static void Write()
        {
            var s = Current();
            string dir = Path.GetDirectoryName(loadedPath);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            string tmp = loadedPath + ".tmp";
            File.WriteAllText(tmp, JsonConvert.SerializeObject(s, Formatting.Indented));
            if (File.Exists(loadedPath)) File.Delete(loadedPath);
            File.Move(tmp, loadedPath);
        }

        static void CheckKey(string key)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
        }

        public static void SetInt(string key, int value)
        {
            CheckKey(key);
            lock (gate) { var s = Current(); Remove(s, key); s.ints[key] = value; Write(); }
        }

        public static void SetFloat(string key, float value)
        {
            CheckKey(key);
            lock (gate) { var s = Current(); Remove(s, key); s.floats[key] = value; Write(); }
        }

        public static void SetString(string key, string value)
        {
            CheckKey(key);
            lock (gate) { var s = Current(); Remove(s, key); s.strings[key] = value ?? ""; Write(); }
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue)
        {
            CheckKey(key);
            lock (gate) return Current().ints.TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue)
        {
            CheckKey(key);
            lock (gate) return Current().floats.TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue)
        {
            CheckKey(key);
            lock (gate) return Current().strings.TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            CheckKey(key);
            lock (gate)
            {
                var s = Current();
                return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            CheckKey(key);
            lock (gate) { Remove(Current(), key); Write(); }
        }

        public static void DeleteAll()
        {
            lock (gate)
            {
                var s = Current();
                s.ints.Clear(); s.floats.Clear(); s.strings.Clear();
                Write();
            }
        }

        /// <summary>Every Set already writes the file; Save writes it once more.</summary>
        public static void Save()
        {
            lock (gate) Write();
        }
    }
}
