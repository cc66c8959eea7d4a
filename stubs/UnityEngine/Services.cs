// Stand-in for the Unity engine's runtime services: Application, PlayerPrefs, Debug, audio, camera, canvas and TextAnchor.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Comes from an environment variable or from a save folder next to the binaries, and it is
        /// created on every read; Unity uses a fixed folder for each platform.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("FOURCRUSH_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(AppContext.BaseDirectory, "save");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static int targetFrameRate { get; set; }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        private static string _file;

        private static Dictionary<string, string> Values
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "playerprefs.txt");
                if (file != _file)
                {
                    _file = file;
                    _values.Clear();
                    if (File.Exists(file))
                    {
                        foreach (var line in File.ReadAllLines(file))
                        {
                            var tab = line.IndexOf('\t');
                            _values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                    }
                }
                return _values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key) => Values.TryGetValue(key, out var value) ? int.Parse(value) : 0;

        /// <summary>
        /// Rewrites the whole file on each call, while Unity keeps changes in memory until Save or
        /// a normal quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString();
            File.WriteAllLines(_file, _values.Select(pair => pair.Key + "\t" + pair.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            if (AudioListener.volume > 0) Console.WriteLine("Sound: " + clip?.name);
        }
    }

    public class Camera : Behaviour
    {
        private static Camera _main;

        public static Camera main => _main ??= new GameObject("Main Camera", true).AddComponent<Camera>();

        /// <summary>
        /// Returns the point unchanged; Unity projects it through the camera into pixel
        /// coordinates.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;

        public int sortingOrder { get; set; }

        public float planeDistance { get; set; }

        public Camera worldCamera { get; set; }
    }

    public enum TextAnchor
    {
        UpperLeft
    }
}
