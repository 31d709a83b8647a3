/*
 * Wraps one object so XmlSerializer can write and read it through IXmlSerializable. Writing uses a
 * DataContractSerializer created from the stored value's runtime type. Non-empty strings are
 * written raw instead, and types marked with IgnoreDataContractAttribute produce no content.
 * Reading takes the first child element inside an Object element in the solrovan namespace and
 * keeps its outer XML as a string, so a read value is XML text, not the original object.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TORBEVIA.Core
{
	internal class XmlSerializableValue : IXmlSerializable
	{
		public object StoredValue;

        /// <summary>
        /// Default constructor
        /// </summary>
        internal XmlSerializableValue()
        {
        }

        /// <summary>
        /// Constructiong object with specified StoredValue
        /// </summary>
        /// <param name="value"></param>
        public XmlSerializableValue(object value)
        {
            this.StoredValue = value;
        }

		private XmlWriterSettings _settings; 

        /// <summary>
        /// Fragment conformance without a declaration lets the payload be written inside the
        /// element the outer writer has open.
        /// </summary>
        private XmlWriterSettings XmlWriterSettings
        {
            get
            {
                if (_settings == null)
                {
                    _settings = new XmlWriterSettings()
                    {
                        OmitXmlDeclaration = true,
                        Indent = true,
                        ConformanceLevel = ConformanceLevel.Fragment
                    };
                }
                return _settings;
            }
        }

        private DataContractSerializer _serializer;

        private DataContractSerializer Serializer
        {
            get
            {
                if (_serializer == null)
                {
                    // Built once from StoredValue's type on first use, so StoredValue must be set
                    // before the first write.
                    _serializer = new DataContractSerializer(StoredValue.GetType());
                }
                return _serializer;
            }
        }

		public XmlSchema GetSchema()
		{
            // No schema is supplied.
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Expects an Object element in the solrovan namespace around the payload; an empty one
            // (a value of an ignored type) holds nothing to read.
            var empty = reader.IsEmptyElement;
            reader.ReadStartElement("Object", "http://solrovan.ru");
            if (empty)
            {
                return;
            }
            // Skips text, whitespace and other non-element nodes until the payload element or the
            // closing tag.
            while(reader.NodeType != XmlNodeType.Element && reader.NodeType != XmlNodeType.EndElement && !reader.EOF)
            {
                reader.Skip();
            }
            if (reader.NodeType == XmlNodeType.Element)
            {
                StoredValue = reader.ReadOuterXml();
            }
            reader.ReadEndElement(); //Object
        }

        public void WriteXml(XmlWriter writer)
        {
            if (StoredValue == null)
            {
                throw new NotSupportedException();
            }
            // Types marked with the attribute emit no content at all.
            if (StoredValue.GetType().IsDefined(typeof(IgnoreDataContractAttribute), false))
            {
                return;
            }
            var innerWriter = XmlWriter.Create(writer, XmlWriterSettings);
            // Если сохраняем строочку - обходимся без сериализации
            var str = StoredValue as string;
            if (!string.IsNullOrEmpty(str))
            {
                // A non-empty string is written unescaped as markup, the same form ReadXml hands
                // back.
                innerWriter.WriteRaw(str);
                return;
            }
            Serializer.WriteObject(innerWriter, StoredValue);
		}
	}

	/// <summary>
	/// WriteXml checks for this marker without inheritance, so a subclass of a marked type is still
	/// serialized.
	/// </summary>
	public class IgnoreDataContractAttribute : Attribute
	{
        /// <summary>
        /// Params will be ignored with this attribute during writing
        /// </summary>
        public IgnoreDataContractAttribute()
        {
        }
	}
}
