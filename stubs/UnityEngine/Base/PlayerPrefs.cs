// Stand-in for UnityEngine.PlayerPrefs: key-value settings kept in a JSON file, written on every change.
// File: $PLAYERPREFS_PATH if set, else playerprefs.json beside the program; the stand-in-only FilePath moves it.
// Shape: {"ints":{"key":1},"floats":{"key":0.5},"strings":{"key":"text"}}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string _filePath;
        private static Dictionary<string, object> _values;

        /// <summary>Stand-in only: the file the values live in. Setting it reloads from the new file.</summary>
        public static string FilePath
        {
            get
            {
                if (_filePath == null)
                {
                    string env = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
                    _filePath = string.IsNullOrEmpty(env) ? Path.Combine(AppContext.BaseDirectory, "playerprefs.json") : env;
                }
                return _filePath;
            }
            set { _filePath = value; _values = null; }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null) _values = Read(FilePath);
                return _values;
            }
        }

        /// <summary>
        /// Unlike Unity, which keeps changes in memory and writes them to disk on Save or when the
        /// application quits, every setter here rewrites the whole file at once, so a failure to
        /// write the file surfaces as an exception from the setter itself.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        /// <summary>Writes every value to FilePath (also done on every change).</summary>
        public static void Save()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(dir);
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    w.WriteStartObject();
                    WriteSection(w, "ints", typeof(int));
                    WriteSection(w, "floats", typeof(float));
                    WriteSection(w, "strings", typeof(string));
                    w.WriteEndObject();
                }
                File.WriteAllBytes(FilePath, stream.ToArray());
            }
        }

        private static void WriteSection(Utf8JsonWriter w, string name, Type type)
        {
            w.WriteStartObject(name);
            foreach (var pair in Values)
            {
                if (pair.Value.GetType() != type) continue;
                if (pair.Value is int) w.WriteNumber(pair.Key, (int)pair.Value);
                else if (pair.Value is float) w.WriteNumber(pair.Key, (float)pair.Value);
                else w.WriteString(pair.Key, (string)pair.Value);
            }
            w.WriteEndObject();
        }

        private static Dictionary<string, object> Read(string path)
        {
            var values = new Dictionary<string, object>();
            if (!File.Exists(path)) return values;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                JsonElement section;
                if (doc.RootElement.TryGetProperty("ints", out section))
                    foreach (JsonProperty p in section.EnumerateObject()) values[p.Name] = p.Value.GetInt32();
                if (doc.RootElement.TryGetProperty("floats", out section))
                    foreach (JsonProperty p in section.EnumerateObject()) values[p.Name] = p.Value.GetSingle();
                if (doc.RootElement.TryGetProperty("strings", out section))
                    foreach (JsonProperty p in section.EnumerateObject()) values[p.Name] = p.Value.GetString();
            }
            return values;
        }
    }
}
