// Stand-in for UnityEngine.PlayerPrefs (Unity engine): small typed settings kept in a JSON file under
// Application.persistentDataPath, written on Save and when the program quits.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's PlayerPrefs, this one has no DeleteKey or DeleteAll, so a key stays once set
    /// and can only be overwritten.
    /// </summary>
    public static class PlayerPrefs
    {
        sealed class Entry
        {
            public string Type { get; set; }

            public string Value { get; set; }
        }

        static readonly object s_Lock = new object();
        static Dictionary<string, Entry> s_Entries;
        static string s_File;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        /// <summary>Loads the file of the current persistentDataPath (reloads when that path changed).</summary>
        static Dictionary<string, Entry> Entries
        {
            get
            {
                string file = FilePath;
                if (s_Entries == null || s_File != file)
                {
                    s_File = file;
                    s_Entries = new Dictionary<string, Entry>();
                    if (File.Exists(file))
                    {
                        try
                        {
                            s_Entries = JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(file)) ?? new Dictionary<string, Entry>();
                        }
                        catch (JsonException e)
                        {
                            Debug.LogWarning("PlayerPrefs: could not read " + file + ": " + e.Message);
                        }
                    }
                }
                return s_Entries;
            }
        }

        static void Set(string key, string type, string value)
        {
            lock (s_Lock)
            {
                Entries[key] = new Entry { Type = type, Value = value };
            }
        }

        static string Get(string key, string type)
        {
            lock (s_Lock)
            {
                return Entries.TryGetValue(key, out Entry e) && e.Type == type ? e.Value : null;
            }
        }

        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "string", value ?? string.Empty); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, "int");
            return v != null ? int.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            string v = Get(key, "float");
            return v != null ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, string.Empty); }

        public static string GetString(string key, string defaultValue) { return Get(key, "string") ?? defaultValue; }

        public static bool HasKey(string key)
        {
            lock (s_Lock)
            {
                return Entries.ContainsKey(key);
            }
        }

        public static void Save()
        {
            lock (s_Lock)
            {
                if (s_Entries == null) return;
                Directory.CreateDirectory(Path.GetDirectoryName(s_File));
                string tmp = s_File + ".tmp";
                File.WriteAllText(tmp, JsonSerializer.Serialize(s_Entries));
                File.Move(tmp, s_File, true);
            }
        }
    }
}
