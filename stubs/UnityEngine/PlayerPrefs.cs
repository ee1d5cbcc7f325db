// Stand-in for Unity's PlayerPrefs: saved in a JSON file so options and the log survive a restart.
// The file is $UNIVERSAL_YOGA_PREFS, else ~/.universal_yoga/prefs.json; every call reads or writes it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
    public static class PlayerPrefs {
        static string path {
            get {
                string p = Environment.GetEnvironmentVariable("UNIVERSAL_YOGA_PREFS");
                return string.IsNullOrEmpty(p)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".universal_yoga", "prefs.json")
                    : p;
            }
        }

        static Dictionary<string, JsonElement> read() {
            return File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
                : new Dictionary<string, JsonElement>();
        }

        /// <summary>
        /// Every set rewrites the whole file right away. Unity instead keeps changes in memory and
        /// writes them to disk on PlayerPrefs.Save or when the application quits.
        /// </summary>
        static void write(string key, object value) {
            Dictionary<string, JsonElement> prefs = read();
            prefs[key] = JsonSerializer.SerializeToElement(value);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonSerializer.Serialize(prefs));
        }

        static bool tryGet(string key, JsonValueKind kind, out JsonElement value) {
            return read().TryGetValue(key, out value) && value.ValueKind == kind;
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) {
            JsonElement v;
            int result;
            return tryGet(key, JsonValueKind.Number, out v) && v.TryGetInt32(out result) ? result : defaultValue;
        }
        public static void SetInt(string key, int value) { write(key, value); }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) {
            JsonElement v;
            return tryGet(key, JsonValueKind.Number, out v) ? v.GetSingle() : defaultValue;
        }
        public static void SetFloat(string key, float value) { write(key, value); }

        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) {
            JsonElement v;
            return tryGet(key, JsonValueKind.String, out v) ? v.GetString() : defaultValue;
        }
        public static void SetString(string key, string value) { write(key, value); }
    }
}
