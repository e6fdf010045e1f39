// Stand-in for Unity's PlayerPrefs (UnityEngine): kept in a plain text file, one `key=value` line per key.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        // PREFS_FILE if set, else a file in the user's home folder.
        public static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PREFS_FILE");
                return string.IsNullOrEmpty(p)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-standin-prefs.txt")
                    : p;
            }
        }

        // Re-reads the file (tests change PREFS_FILE or edit the file between runs).
        public static void Reload()
        {
            values = new Dictionary<string, string>();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int eq = FindSeparator(line);
                if (eq < 0) continue;
                values[Unescape(line.Substring(0, eq))] = Unescape(line.Substring(eq + 1));
            }
        }

        static Dictionary<string, string> Values
        {
            get { if (values == null) Reload(); return values; }
        }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Values.OrderBy(kv => kv.Key, StringComparer.Ordinal))
                sb.Append(Escape(kv.Key, true)).Append('=').Append(Escape(kv.Value, false)).Append('\n');
            string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(FilePath, sb.ToString());
        }

        /// <summary>
        /// Each set writes the whole file at once, whereas Unity keeps changes in memory until Save
        /// or until the application quits.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string s; int v;
            return Values.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            string s; float v;
            return Values.TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            string s;
            return Values.TryGetValue(key, out s) ? s : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        /// <summary>
        /// The delete methods also write the file at once, rather than waiting for Save as in
        /// Unity.
        /// </summary>
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        // Backslash escapes: \\ \n \r, and \= inside keys.
        static string Escape(string s, bool key)
        {
            var sb = new StringBuilder();
            foreach (char c in s)
            {
                if (c == '\\') sb.Append("\\\\");
                else if (c == '\n') sb.Append("\\n");
                else if (c == '\r') sb.Append("\\r");
                else if (c == '=' && key) sb.Append("\\=");
                else sb.Append(c);
            }
            return sb.ToString();
        }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }

        static int FindSeparator(string line)
        {
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '\\') i++;
                else if (line[i] == '=') return i;
            }
            return -1;
        }
    }
}
