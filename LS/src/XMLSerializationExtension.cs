/*
 * Serializes objects to XML bytes or strings and deserializes them back with XmlSerializer, using
 * UTF-8 by default. String forms are converted through bytes of the same encoding, so both
 * directions run through the byte-array overloads.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace de.BrileTia.Core
{
    public static class XMLSerializationExtension
    {

        public static T XmlDeserialize<T>(this byte[] data, params Type[] extraTypes)
        {
            return data.XmlDeserialize<T>(Encoding.UTF8, extraTypes);
        }

        public static T XmlDeserialize<T>(this byte[] data, Encoding encoding, params Type[] extraTypes)
        {
            using (MemoryStream mem = new MemoryStream(data))
            {
                StreamReader reader = new StreamReader(mem, encoding);
                // extraTypes lists types the serializer must know beyond T, such as derived types
                // that appear in T's members.
                XmlSerializer s = new XmlSerializer(typeof(T), extraTypes);
                // A document containing a DTD makes reading fail, and no external resources are
                // resolved.
                using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings() { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                    return (T)s.Deserialize(xmlReader);
            }
        }

        public static T XmlDeserialize<T>(this string xml, params Type[] extraTypes)
        {
            return xml.XmlDeserialize<T>(Encoding.UTF8, extraTypes);
        }

        public static T XmlDeserialize<T>(this string xml, Encoding encoding, params Type[] extraTypes)
        {
            return encoding.GetBytes(xml).XmlDeserialize<T>(encoding, extraTypes);
        }

        public static byte[] XmlSerialize(this object source, Encoding encoding, params Type[] extraTypes)
        {
            using (MemoryStream mem = new MemoryStream())
            {
                StreamWriter stream = new StreamWriter(mem, encoding);
                // The runtime type of source is used, so a derived object is serialized with its
                // own members.
                XmlSerializer ser = new XmlSerializer(source.GetType(), extraTypes);
                ser.Serialize(stream, source);
                return mem.ToArray();
            }
        }

        public static byte[] XmlSerialize(this object source)
        {
            return source.XmlSerialize(Encoding.UTF8);
        }

        public static string XmlSerializeString(this object source, Encoding encoding, params Type[] extraTypes)
        {
            return encoding.GetString(source.XmlSerialize(encoding, extraTypes)).TrimStart('\uFEFF');
        }

        public static string XmlSerializeString(this object source, params Type[] extraTypes)
        {
            return source.XmlSerializeString(Encoding.UTF8, extraTypes);
        }
    }
}
