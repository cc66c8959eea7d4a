// Stand-in for the Unity engine's assets (materials, sprites, textures, sounds, text) and their loading (Resources, WWW).
using System;
using System.IO;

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

        public int renderQueue { get; set; } = 2000;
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
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                var dir = Path.GetDirectoryName(file);
                if (!Directory.Exists(dir))
                {
                    return null;
                }
                foreach (var found in Directory.GetFiles(dir, Path.GetFileName(file) + ".*"))
                {
                    return new TextAsset(File.ReadAllText(found)) { name = Path.GetFileName(path) };
                }
                return null;
            }
            return Engine.LoadAsset(path, systemTypeInstance);
        }
    }

    public class WWW
    {
        public WWW(string url)
        {
            var file = url.StartsWith("file://") ? url.Substring(7) : url;
            bytes = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
            texture = File.Exists(file) ? new Texture2D { name = Path.GetFileName(file) } : null;
        }

        public byte[] bytes { get; }

        public Texture2D texture { get; }
    }
}
