// Stand-in of the engine's random numbers, saved settings, resources, log, system language, sound,
// art and colours: only what the game's scripts and the console host call. No art or sound files;
// the audio source says which clip it plays.
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        /// <summary>An integer from min up to, but not including, max.</summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }
    }

    public static class PlayerPrefs
    {
        private static readonly System.Collections.Generic.Dictionary<string, string> values = new System.Collections.Generic.Dictionary<string, string>();

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out string value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Reads Resources/name.* beside the program; null when there is none.</summary>
        public static Object Load(string path, System.Type systemTypeInstance)
        {
            string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources");
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, path + ".*") : new string[0];
            return files.Length == 0 ? null : new TextAsset { name = path, text = File.ReadAllText(files[0]) };
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            System.Console.Error.WriteLine(message);
        }
    }

    public enum SystemLanguage
    {
        English,
        French,
        Unknown
    }

    public static class Application
    {
        /// <summary>Follows the current UI culture.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "fr": return SystemLanguage.French;
                    default: return SystemLanguage.Unknown;
                }
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
            System.Console.WriteLine("sound: " + clip.name);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color white => new Color { r = 1, g = 1, b = 1, a = 1 };
        public static Color clear => new Color();
    }
}
