/*
 * Converts objects to and from XML with XmlSerializer, either on a caller's stream or through an
 * in-memory string. Both restore paths read through an XmlReader built from the same settings,
 * while both store paths write directly.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace SyroLio.Data.Serialization
{
    public sealed class XmlSerializationPolicy : SerializationPolicy
    {
        public XmlSerializationPolicy() {}

        public override string FileExtention => "xml";

        private static XmlReaderSettings CreateSafeReaderSettings()
        {
            // DTDs are skipped rather than rejected, and with no resolver nothing the input
            // references externally is fetched.
            return new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Ignore,
                XmlResolver = null
            };
        }

        public override T Restore<T>(Stream stream)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));

            // CloseInput keeps its default of false, so disposing this reader leaves the caller's
            // stream open.
            using (XmlReader xmlReader = XmlReader.Create(stream, CreateSafeReaderSettings()))
            {
                return (T) serializer.Deserialize(xmlReader);
            }
        }

        public override void Store<T>(T item, Stream stream)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));

            serializer.Serialize(stream, item);
        }

        public override T RestoreFromString<T>(string objectData)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));

            using (TextReader reader = new StringReader(objectData))
            using (XmlReader xmlReader = XmlReader.Create(reader, CreateSafeReaderSettings()))
            {
                return (T)serializer.Deserialize(xmlReader);
            }
        }

        public override string StoreToString<T>(T item)
        {
            XmlSerializer xml = new XmlSerializer(typeof(T));

            var output = new StringBuilder();

            using (TextWriter textWriter = new StringWriter(output))
            {
                // Writing through a StringWriter makes the XML declaration name utf-16, whatever
                // encoding the string is later saved in.
                xml.Serialize(textWriter, item);
            }

            return output.ToString();
        }
    }
}
