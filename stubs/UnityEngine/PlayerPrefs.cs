// Stand-in for the Unity engine (not rebuilt): PlayerPrefs, kept in a JSON file like a device's prefs.
// The file is env var UNITY_PREFS_FILE, default LocalApplicationData/flyer-game/prefs.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store _store;
        private static string _path;

        private static Store Data
        {
            get
            {
                if (_store == null)
                    Reload();
                return _store;
            }
        }

        /// <summary>Reads the file named by UNITY_PREFS_FILE again (tests point it at a temporary file first).</summary>
        public static void Reload()
        {
            _path = Environment.GetEnvironmentVariable("UNITY_PREFS_FILE");
            if (string.IsNullOrEmpty(_path))
                _path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "flyer-game", "prefs.json");
            _store = File.Exists(_path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(_path)) : new Store();
        }

        public static bool HasKey(string key) => Data.Ints.ContainsKey(key) || Data.Strings.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) => Data.Ints.TryGetValue(key, out var v) ? v : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Data.Strings.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Data.Strings.Remove(key);
            Data.Ints[key] = value;
            Write();
        }

        public static void SetString(string key, string value)
        {
            Data.Ints.Remove(key);
            Data.Strings[key] = value;
            Write();
        }

        /// <summary>Every change is written at once, so this writes what is already on disk.</summary>
        public static void Save()
        {
            if (_store != null)
                Write();
        }

        private static void Write()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path)));
            File.WriteAllText(_path, JsonSerializer.Serialize(_store));
        }
    }
}
