/*
 * Abstract contract for turning objects into data and back, through a stream or a string, along
 * with the format's file extension.
 */
using System.IO;

namespace SyroLio.Data.Serialization
{
    public abstract class SerializationPolicy
    {
        public abstract string FileExtention { get; }

        public abstract T Restore<T>(Stream stream);

        public abstract void Store<T>(T item, Stream stream);

        public abstract T RestoreFromString<T>(string objectData);

        public abstract string StoreToString<T>(T item);
    }
}
