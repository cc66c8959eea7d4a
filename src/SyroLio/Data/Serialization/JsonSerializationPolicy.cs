/*
 * Serializes with Json.NET through a resolver that offers only public instance fields. Store turns
 * the object into JSON text and writes it as UTF-8 bytes, and Restore reads the whole stream back
 * into a string, so both stream methods go through the string methods and share one settings
 * object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace SyroLio.Data.Serialization
{
    /// <summary>
    /// Public instance fields only, as Unity's JsonUtility: properties and private fields are
    /// skipped, [NonSerialized] fields too, and a Vector2 is written as {"x":..,"y":..}.
    /// </summary>
    public sealed class JsonSerializationPolicy : SerializationPolicy
    {
        /// <summary>
        /// One static settings object, and with it one resolver, is shared by every call, so
        /// Json.NET's per-resolver contract cache is built once per type.
        /// </summary>
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new PublicFieldsContractResolver()
        };

        public override string FileExtention => "json";

        public override T Restore<T>(Stream stream)
        {
            // Disposing the reader also closes the caller's stream, so the stream can't be used
            // after Restore returns.
            using (var reader = new StreamReader(stream))
            {
                return RestoreFromString<T>(reader.ReadToEnd());
            }
        }

        public override void Store<T>(T item, Stream stream)
        {
            // Writes from the stream's current position and leaves the stream open; GetBytes emits
            // no byte-order mark.
            var bytes = Encoding.UTF8.GetBytes(StoreToString(item));
            stream.Write(bytes, 0, bytes.Length);
        }

        public override T RestoreFromString<T>(string objectData)
        {
            return JsonConvert.DeserializeObject<T>(objectData, Settings);
        }

        public override string StoreToString<T>(T item)
        {
            return JsonConvert.SerializeObject(item, Settings);
        }

        private sealed class PublicFieldsContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                // Replaces Json.NET's own member choice, so properties and private fields never
                // reach the contract, whatever attributes they carry.
                return new List<MemberInfo>(objectType.GetFields(BindingFlags.Public | BindingFlags.Instance));
            }
        }
    }
}
