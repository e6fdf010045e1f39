// Stand-in for Unity's Resources and TextAsset (UnityEngine): text files read from Resources/ next to the program.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        // Resources/<path>.<any extension> (or the exact file); only TextAsset is loaded, else null.
        public static T Load<T>(string path) where T : Object
        {
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
            string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            string found = File.Exists(full) ? full : null;
            string[] files = Directory.GetFiles(dir, file + ".*");
            Array.Sort(files, StringComparer.Ordinal);
            if (found == null)
                foreach (string f in files)
                    if (Path.GetFileNameWithoutExtension(f) == file && !f.EndsWith(".meta")) { found = f; break; }
            if (found == null) return null;
            return new TextAsset(File.ReadAllText(found)) { name = file } as T;
        }
    }

    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text; }

        public string text { get { return content; } }
        public override string ToString() { return content; }
    }
}
