/*
 * Serializes objects to XML strings and back with DataContractSerializer, and recognizes a fixed
 * set of framework types by exact match. Serialization builds the serializer for the object's
 * runtime type, and deserialization builds it for the type the caller passes. Both take an
 * optional list of known types, which must agree on both sides for a round trip to work.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;

namespace NetHelpers.Serialization
{
    public static class SystemTypeExtender
    {
        /// <summary>
        /// Matches exact types only, so a derived type or a nullable such as int? returns false.
        /// </summary>
        public static bool IsDataContractSerialized(this Type x)
        {
            return _primitiveTypes.Contains(x);
        }

        static HashSet<Type> _primitiveTypes = new HashSet<Type>
        {
            typeof (byte),
            typeof (sbyte),
            typeof (short),
            typeof (int),
            typeof (long),
            typeof (ushort),
            typeof (uint),
            typeof (ulong),
            typeof (float),
            typeof (double),
            typeof (bool),
            typeof (char),
            typeof (decimal),
            typeof (string),
            typeof (DateTime),
            typeof (DateTimeOffset),
            typeof (TimeSpan),
            typeof (Guid),
            typeof (Uri),
            typeof (XmlQualifiedName),
            typeof (byte[])
        };
    }

    /// <summary>
    /// Based on DataContractSerializer
    /// </summary>
    public static class SerializationHelper
    {
        public static string SerializeDataContractToString(object obj, IEnumerable<Type> known_types = null)
        {
            // A null object throws here, since its runtime type is needed.
            var serializer = new DataContractSerializer(obj.GetType(), known_types ?? Enumerable.Empty<Type>());

            var sb = new StringBuilder();
            var sr = new StringWriter(sb);

            // Duplicate namespace declarations are omitted from the output.
            using (var writer = XmlWriter.Create(sr, new XmlWriterSettings
            {
                NamespaceHandling = NamespaceHandling.OmitDuplicates
            }))
            {
                // The writer is disposed before the builder is read, which flushes any buffered
                // XML into it.
                serializer.WriteObject(writer, obj);
            }

            return sb.ToString();
        }

        public static object DeserializeDataContractFromString(Type type, string serialized, IEnumerable<Type> known_types = null)
        {
            // Known types default to none, so a payload with types not known here is rejected by
            // ReadObject.
            var serializer = new DataContractSerializer(type, known_types ?? Enumerable.Empty<Type>());

            using (var input = new StringReader(serialized))
            using (var reader = XmlReader.Create(input))
            {
                // The result is typed as object, so the caller casts it to the requested type.
                var value = serializer.ReadObject(reader);
                return value;
            }
        }
    }
        
}
