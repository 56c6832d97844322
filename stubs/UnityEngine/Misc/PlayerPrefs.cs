// Stand-in for UnityEngine.PlayerPrefs: typed values kept in memory and in PlayerPrefs.txt in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static readonly object gate = new object();
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string loadedDir;

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static bool HasKey(string key)
        {
            lock (gate) { Load(); return key != null && values.ContainsKey(key); }
        }
        public static void DeleteKey(string key)
        {
            lock (gate)
            {
                Load();
                if (key != null && values.Remove(key)) Write();
            }
        }
        public static void Save()
        {
            lock (gate) { Load(); Write(); }
        }

        // A value of another type than asked for reads as the default, as in the engine.
        static T Get<T>(string key, T defaultValue)
        {
            lock (gate)
            {
                Load();
                return key != null && values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
            }
        }

        static void Set(string key, object value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            lock (gate)
            {
                Load();
                values[key] = value;
                // Unity keeps changes in memory and writes them at Save or on quit, but this stub
                // rewrites the whole file on every Set, and on each DeleteKey that removes a key.
                Write();
            }
        }

        static string FilePath(string dir) { return Path.Combine(dir, FileName); }

        // Loads on first use, and again whenever persistentDataPath points at another folder.
        static void Load()
        {
            string dir = Application.persistentDataPath;
            if (dir == loadedDir) return;
            loadedDir = dir;
            values.Clear();
            string path = FilePath(dir);
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), text = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i": if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) values[key] = i; break;
                    case "f": if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) values[key] = f; break;
                    case "s": values[key] = text; break;
                }
            }
        }

        // One line a key: type (i, f or s), key and value, tab-separated, with tabs, newlines and backslashes escaped.
        static void Write()
        {
            var sb = new StringBuilder();
            foreach (var pair in values)
            {
                string type, text;
                switch (pair.Value)
                {
                    case int i: type = "i"; text = i.ToString(CultureInfo.InvariantCulture); break;
                    case float f: type = "f"; text = f.ToString("R", CultureInfo.InvariantCulture); break;
                    default: type = "s"; text = (string)pair.Value; break;
                }
                sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            string path = FilePath(loadedDir), temp = path + ".tmp";
            File.WriteAllText(temp, sb.ToString(), new UTF8Encoding(false));
            File.Move(temp, path, true);
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            if (s.IndexOf('\\') < 0) return s;
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c != '\\' || i + 1 >= s.Length) { sb.Append(c); continue; }
                char n = s[++i];
                sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
            }
            return sb.ToString();
        }
    }
}
