/*
 * Copies objects in two ways: deep clones through a binary serialization round trip, and shallow
 * copies of matching public fields or readable and writable properties from one object onto
 * another, possibly of a different type. Members are matched by name together with type, so a
 * member with the same name but a different type is skipped.
 */
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;


namespace SyroLio.Utils
{
    public static class CloneUtils
    {
        /// <summary>
        /// Deep copy of the whole object graph. Every type in it must be serializable, or
        /// BinaryFormatter throws.
        /// </summary>
        public static TObject Clone<TObject>(TObject obj)
        {
            return GenericCopier<TObject>.DeepCopy(obj);
        }

        public static object Clone(object obj)
        {
            return GenericCopier<object>.DeepCopy(obj);
        }

        /// <summary>
        /// Copies values of public fields present on both objects with the same name and type.
        /// Reference-typed values end up shared, not cloned.
        /// </summary>
        public static void ApplyAvailableFields(object target,object source)
        {
            Dictionary<string,FieldInfo> fieldsMapSource = GetFieldsMap(source);
            Dictionary<string, FieldInfo> fieldsMapTarget = GetFieldsMap(target);

            foreach (var key in fieldsMapSource.Keys)
            {
                if(!fieldsMapTarget.ContainsKey(key)) continue;
    
                FieldInfo fromFld = fieldsMapSource[key];
                FieldInfo toFld = fieldsMapTarget[key];
                toFld.SetValue(target, fromFld.GetValue(source));
            }
        }

        /// <summary>
        /// Same as ApplyAvailableFields, for public properties that can be both read and written on
        /// each side.
        /// </summary>
        public static void ApplyAvailableProperties(object target, object source)
        {
            Dictionary<string, PropertyInfo> propertiesMapSource = GetPropertiesMap(source);
            Dictionary<string, PropertyInfo> propertiesMapTarget = GetPropertiesMap(target);

            foreach (var key in propertiesMapSource.Keys)
            {
                if (!propertiesMapTarget.ContainsKey(key)) continue;

                PropertyInfo fromFld = propertiesMapSource[key];
                PropertyInfo toFld = propertiesMapTarget[key];
                toFld.SetValue(target, fromFld.GetValue(source,null),null);
            }
        }

        /// <summary>
        /// Keys join the field name and type name; for example, an int field Count gives
        /// "Count_System.Int32". If two fields produce the same key, the first one returned by
        /// reflection is kept.
        /// </summary>
        private static Dictionary<string,FieldInfo> GetFieldsMap(object source)
        {
            var fieldsMap = new Dictionary<string, FieldInfo>();
            string key = null;
            foreach (var fromFld in source.GetType().GetFields())
            {
                key = fromFld.Name + "_" + fromFld.FieldType;
                if (!fieldsMap.ContainsKey(key))
                {
                    fieldsMap.Add(key, fromFld);
                }
            }

            return fieldsMap;
        }

        private static Dictionary<string, PropertyInfo> GetPropertiesMap(object source)
        {
            var propertyMap = new Dictionary<string, PropertyInfo>();
            string key = null;
            foreach (var fromFld in source.GetType().GetProperties())
            {
                // Read-only and write-only properties are left out, because the copy must read
                // from the source and write to the target.
                if (!fromFld.CanWrite || !fromFld.CanRead)
                {
                    continue;
                }

                key = fromFld.Name + "_" + fromFld.PropertyType;
                if (!propertyMap.ContainsKey(key))
                {
                    propertyMap.Add(key, fromFld);
                }
            }

            return propertyMap;
        }
    }

    /// <summary>
    /// Serializes into memory, rewinds to the start and deserializes, giving an independent copy
    /// cast to T.
    /// </summary>
    static class GenericCopier<T>
    {
        public static T DeepCopy(object objectToCopy)
        {
            using (var memoryStream = new MemoryStream())
            {
                var binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(memoryStream, objectToCopy);
                memoryStream.Seek(0, SeekOrigin.Begin);
                return (T)binaryFormatter.Deserialize(memoryStream);
            }
        }
    }
}
