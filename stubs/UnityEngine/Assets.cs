// Stand-in for the Unity engine's assets (materials, sprites, textures, sounds, text) and their loading (Resources, WWW).
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        internal Shader()
        {
        }
    }

    public class Material : Object
    {
        internal Material()
        {
            shader = new Shader();
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }

        public int renderQueue { get; set; }
    }

    public class Sprite : Object
    {
        internal Sprite()
        {
        }
    }

    public class Texture2D : Object
    {
        internal Texture2D()
        {
        }
    }

    public class AudioClip : Object
    {
        internal AudioClip()
        {
        }
    }

    public class TextAsset : Object
    {
        internal TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(TextAsset))
            {
                // Read from a Resources folder beside the executable.
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                var found = Directory.GetFiles(Path.GetDirectoryName(file), Path.GetFileName(file) + ".*").FirstOrDefault();
                return found == null ? null : new TextAsset(File.ReadAllText(found));
            }
            return Engine.LoadAsset(path, systemTypeInstance);
        }
    }

    public class WWW
    {
        /// <summary>
        /// Reads a local file at once; unlike Unity's WWW, it fetches no remote URL, and a missing
        /// file leaves bytes and texture null.
        /// </summary>
        public WWW(string url)
        {
            var file = new Uri(url).LocalPath;
            if (File.Exists(file))
            {
                bytes = File.ReadAllBytes(file);
                texture = new Texture2D();
            }
        }

        public byte[] bytes { get; }

        public Texture2D texture { get; }
    }
}
