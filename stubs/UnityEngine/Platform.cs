// Stand-in for Unity's platform services (not Unity): Input and Screen as the example sets them,
// Application's paths, Debug.Log to standard output, Resources from the program's Resources folder,
// and PlayerPrefs in a plain file under persistentDataPath; only the members that src/ and
// example/ call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public enum TouchPhase {
        Moved
    }

    public struct Touch {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input {
        public static Vector3 mousePosition;
        public static bool mouseButtonHeld;
        public static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index) {
            return touches[index];
        }

        /// <summary>
        /// Only button 0 can read as held here; Unity also reports the other mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) {
            return button == 0 && mouseButtonHeld;
        }
    }

    public static class Screen {
        public static int width;
        public static int height;
    }

    public static class Application {
        public static string dataPath = Path.Combine(AppContext.BaseDirectory, "Data");
        public static string persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }

    public static class Resources {
        // path has no extension, as in Unity; a Sprite gets only the file's name.
        public static T Load<T>(string path) where T : Object, new() {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(file);
            string found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*").FirstOrDefault() : null;
            if (found == null) {
                return null;
            }
            T asset = new T { name = Path.GetFileNameWithoutExtension(found) };
            if (asset is TextAsset textAsset) {
                textAsset.text = File.ReadAllText(found);
            }
            return asset;
        }
    }

    public static class PlayerPrefs {
        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        public static int GetInt(string key, int defaultValue) {
            Dictionary<string, string> prefs = Load();
            return prefs.ContainsKey(key) ? int.Parse(prefs[key]) : defaultValue;
        }

        /// <summary>
        /// Writes the file at once on every set; Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        public static void SetInt(string key, int value) {
            Dictionary<string, string> prefs = Load();
            prefs[key] = value.ToString();
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, prefs.Select(pref => pref.Key + "=" + pref.Value));
        }

        private static Dictionary<string, string> Load() {
            if (!File.Exists(FilePath)) {
                return new Dictionary<string, string>();
            }
            return File.ReadAllLines(FilePath).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => pair[1]);
        }
    }
}
