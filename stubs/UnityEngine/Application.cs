// Stand-in for the game engine (Unity 4 API): Application, Time, Input, Resources, PlayerPrefs and
// Debug. Debug lines go to EngineHost.Output. PlayerPrefs live in the file that the environment
// variable PLAYERPREFS_FILE names (playerprefs.txt in the working directory when it is unset).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Chinese, Dutch, English, French, German, Italian, Japanese, Russian, Spanish
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = string.Empty;

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadLevel(string name)
        {
            Engine.pendingLoad = name;
        }

        /// <summary>Loads at the end of the frame, like LoadLevel.</summary>
        public static void LoadLevelAsync(string levelName)
        {
            Engine.pendingLoad = levelName;
        }

        /// <summary>Follows the process's UI culture.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "de": return SystemLanguage.German;
                    case "nl": return SystemLanguage.Dutch;
                    case "zh": return SystemLanguage.Chinese;
                    case "it": return SystemLanguage.Italian;
                    case "es": return SystemLanguage.Spanish;
                    case "ru": return SystemLanguage.Russian;
                    case "fr": return SystemLanguage.French;
                    case "ja": return SystemLanguage.Japanese;
                    default: return SystemLanguage.English;
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        /// <summary>Set by the host for one frame.</summary>
        public static Touch[] touches { get; internal set; } = new Touch[0];
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>A file name.* in the Resources folder beside the program: .xml or .txt gives a
        /// TextAsset, .guiskin a GUISkin with a blank font and material.</summary>
        public static Object Load(string path)
        {
            Object asset;
            if (loaded.TryGetValue(path, out asset)) return asset;
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, path + ".*") : new string[0];
            if (files.Length == 0) return null;
            if (files[0].EndsWith(".guiskin")) asset = new GUISkin { font = new Font { material = new Material() } };
            else asset = new TextAsset { text = File.ReadAllText(files[0]) };
            asset.name = path;
            loaded[path] = asset;
            return asset;
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        internal static void Forget()
        {
            values = null;
        }

        private static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; }
        }

        /// <summary>Read on first use: a line per key, "key=value".</summary>
        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int at = line.IndexOf('=');
                            if (at > 0) values[line.Substring(0, at)] = line.Substring(at + 1);
                        }
                    }
                }
                return values;
            }
        }

        public static string GetString(string key, string defaultValue)
        {
            string s;
            return Values.TryGetValue(key, out s) ? s : defaultValue;
        }

        public static void SetString(string key, string value) { Values[key] = value; }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.Output(Convert.ToString(message, CultureInfo.InvariantCulture)); }
        public static void LogWarning(object message) { EngineHost.Output("Warning: " + message); }
        public static void LogError(object message) { EngineHost.Output("Error: " + message); }
    }
}
