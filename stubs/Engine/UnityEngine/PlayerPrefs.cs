// Stand-in for the Unity engine: PlayerPrefs, small settings saved to a JSON file whose path is settable.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Int and string settings by key, saved to <see cref="path"/> on every change.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Int and string settings sit in a dictionary loaded lazily from the JSON file at _path,
        /// and each set rewrites that whole file.
        /// </summary>
        private static string _path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn", "playerprefs.json");
        private static Dictionary<string, JsonElement> _values;

        /// <summary>The file the settings live in (stand-in only; tests point it at a temp folder). Setting it reloads.</summary>
        public static string path
        {
            get { return _path; }
            set
            {
                _path = value;
                _values = null;
            }
        }

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = File.Exists(_path)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(_path))
                        : new Dictionary<string, JsonElement>();
                }
                return _values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, JsonSerializer.SerializeToElement(value));
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static void SetString(string key, string value)
        {
            Set(key, JsonSerializer.SerializeToElement(value ?? ""));
        }

        private static void Set(string key, JsonElement value)
        {
            Values[key] = value;
            string dir = System.IO.Path.GetDirectoryName(_path);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            // This stub writes the file on every set, unlike Unity, which writes changes to disk
            // only on PlayerPrefs.Save or on quitting.
            File.WriteAllText(_path, JsonSerializer.Serialize(_values));
        }
    }
}
