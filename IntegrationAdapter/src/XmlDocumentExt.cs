/*
 * Converts between objects and XML text with XmlSerializer, TryDeserialize from a string and
 * Serialize to one.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace IntegrationAdapter
{
    public static class XmlDocumentExt
    {
        /// Tries to deserialize the object and return whether deserialization was successfull
        public static bool TryDeserialize<T>(this string serialized_obj, out T t_object)
        {
            // The out value stays default(T) whenever false is returned.
            t_object = default(T);
            var serializer = new XmlSerializer(typeof(T));
            using (var reader = new StringReader(serialized_obj))
            using (var xmlReader = new XmlTextReader(reader) { XmlResolver = null })
            {
                // CanDeserialize checks that the root element fits T; a mismatch returns false
                // instead of throwing, while malformed XML can still throw.
                if (!serializer.CanDeserialize(xmlReader))
                    return false;

                t_object = (T)serializer.Deserialize(xmlReader);
                return true;
            }
        }

        public static string Serialize<T>(this T t_object)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var sw = new StringWriter())
            using (var writer = XmlWriter.Create(sw))
            {
                serializer.Serialize(writer, t_object);
                return sw.ToString();
            }
        }
    }
}
