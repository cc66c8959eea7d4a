using System.IO;
using SyroLio.Data.Serialization;
using UnityEngine;

namespace SyroLio.Configs
{
    /// <summary>
    /// A config file in Application.persistentDataPath, or read-only in Resources, written and read
    /// by TPolicy.
    /// </summary>
    public abstract class Config<T, TPolicy> where T : Config<T, TPolicy> where TPolicy : SerializationPolicy, new()
    {
        private static readonly TPolicy Policy = new TPolicy();

        private readonly string _fileName;

        protected Config(string fileName)
        {
            _fileName = fileName;
        }

        /// <summary>
        /// Null when the file has not been saved yet.
        /// </summary>
        public static T Load(string fileName)
        {
            var path = Path.Combine(Application.persistentDataPath, fileName);
            if (File.Exists(path) == false)
                return null;

            using (var stream = File.OpenRead(path))
            {
                return Policy.Restore<T>(stream);
            }
        }

        /// <summary>
        /// Resources paths have no extension, so "shapes_config.json" loads "shapes_config".
        /// </summary>
        public static T LoadFromResources(string fileName)
        {
            var asset = Resources.Load<TextAsset>(Path.ChangeExtension(fileName, null));
            return Policy.RestoreFromString<T>(asset.text);
        }

        public void Save()
        {
            Save(_fileName);
        }

        public void Save(string fileName)
        {
            using (var stream = File.Create(Path.Combine(Application.persistentDataPath, fileName)))
            {
                Policy.Store((T)this, stream);
            }
        }
    }
}
