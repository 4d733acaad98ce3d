// Stand-in for Unity's PlayerPrefs, used to run the game's scripts off the engine: a file in persistentDataPath.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints;
        static string loadedFrom;

        static string FilePath(string folder) { return Path.Combine(folder, "PlayerPrefs.txt"); }

        // Read from the file when first used after Reset or after the path changes.
        static Dictionary<string, int> Prefs
        {
            get
            {
                string folder = Application.persistentDataPath;
                if (ints != null && loadedFrom == folder) return ints;
                ints = new Dictionary<string, int>();
                loadedFrom = folder;
                if (File.Exists(FilePath(folder)))
                    foreach (string line in File.ReadAllLines(FilePath(folder)))
                    {
                        int tab = line.LastIndexOf('\t');
                        if (tab > 0 && int.TryParse(line.Substring(tab + 1), out int value)) ints[line.Substring(0, tab)] = value;
                    }
                return ints;
            }
        }

        public static int GetInt(string key) { return Prefs.TryGetValue(key, out int value) ? value : 0; }

        public static void SetInt(string key, int value) { Prefs[key] = value; }

        /// <summary>
        /// Nothing reaches the file unless Save is called; Unity also writes the prefs by itself
        /// when the application quits.
        /// </summary>
        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> kv in Prefs) lines.Add(kv.Key + "\t" + kv.Value);
            File.WriteAllLines(FilePath(loadedFrom), lines);
        }

        internal static void ResetPrefs()
        {
            ints = null;
            loadedFrom = null;
        }
    }
}
