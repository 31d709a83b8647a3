/*
 * Persists objects as XML files and adds an XmlSerializer-ready dictionary. Save writes the
 * instance's runtime type, so properties of a derived class are included, and Load rebuilds an
 * object of the type it is given. SerDictionary writes one item element per entry with key and
 * value children and reads that same layout back, stopping at the end of its root element.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Xml.Schema;

namespace Solrovan.Serialization
{
	public class BaseSerializing
	{
		public BaseSerializing()
		{
		}

		public void Save(string filename)
		{
			// The runtime type is used, so Load has to be given that same type to read the file
			// back.
			XmlSerializer serializer = new XmlSerializer(this.GetType());

			// FileMode.CreateNew fails when the file exists, so any old file is deleted first.
			if (File.Exists(filename))
				File.Delete(filename);
         
			using (FileStream fs = new FileStream(filename, FileMode.CreateNew, FileAccess.Write))
			{
	            serializer.Serialize(fs, this);
			}
		}

		/// <summary>
		/// Returns null when the file is absent or its contents fail to deserialize, and callers
		/// cast the result; the serializer is built before the existence check, so an
		/// unserializable type throws even for a missing file.
		/// </summary>
		public static object Load(string filename, Type type)
		{
			object info = null;
        
			XmlSerializer serializer = new XmlSerializer(type);
           
			if (!System.IO.File.Exists(filename))
				return null;

			using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
			{
				// Only deserialization errors are caught; errors opening the file still propagate.
				try
				{
					info = serializer.Deserialize(fs);
				}
				catch
				{
					info = null;
				}
			}
			return info;
		}
	}

	/// <summary>
	/// A Dictionary that XmlSerializer can read and write. Each entry is written as
	/// &lt;item&gt;&lt;key&gt;…&lt;/key&gt;&lt;value&gt;…&lt;/value&gt;&lt;/item&gt;. Values of
	/// type Type are stored as their assembly-qualified name.
	/// </summary>
	[XmlRoot("Dictionary")]
	public class SerDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
	{
	public XmlSchema GetSchema()
    {
        return null;
    }

    public void ReadXml(XmlReader reader)
    {
        XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
        XmlSerializer valueSerializer = null;
        // Type cannot be XML-serialized, so values of type Type are written as their assembly-qualified name and
        // resolved again by name on reading.
        if(typeof(TValue) == typeof(Type))
        {
            valueSerializer = new XmlSerializer(typeof(string));
        }
        else
        {
            valueSerializer =  new XmlSerializer(typeof(TValue));
        }

        // An empty element such as <Dictionary/> has no content or end tag, so the reader moves
        // past it and no entries are added.
        bool wasEmpty = reader.IsEmptyElement;
        reader.Read();

        if (wasEmpty)
            return;

        // Each pass reads one item; the loop stops at the root's end element, which is consumed
        // after the loop.
        while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
        {
            reader.ReadStartElement("item");

            reader.ReadStartElement("key");
            TKey key=(TKey)keySerializer.Deserialize(reader);
            reader.ReadEndElement();

            reader.ReadStartElement("value");

            TValue value;

            if (typeof(TValue) == typeof(Type))
            {
                string typeStringValue = (string)valueSerializer.Deserialize(reader);

                // A name that cannot be resolved yields null, which is stored as the value.
                Type typeValue = Type.GetType(typeStringValue);
                value = (TValue)(object)typeValue;

 
            }
            else
            {
                value = (TValue)valueSerializer.Deserialize(reader);
            }

            // The first guarded read closes value and the second closes item; MoveToContent then
            // skips whitespace to the next item or the root's end.
            if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                reader.ReadEndElement();

            // Add throws on a repeated key, so a file with duplicate keys fails to load.
            this.Add(key, value);

            if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                reader.ReadEndElement();
            reader.MoveToContent();
        }
        reader.ReadEndElement();
    }

		/// <summary>
		/// The serializer has already written the root element, so only the item elements are
		/// written here.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
			XmlSerializer valueSerializer = null;
			if (typeof(TValue) == typeof(Type))
			{
				valueSerializer = new XmlSerializer(typeof(string));
			}
			else
			{
				valueSerializer = new XmlSerializer(typeof(TValue));
			}

			foreach (TKey key in this.Keys)
            {
				writer.WriteStartElement("item");

                writer.WriteStartElement("key");
                keySerializer.Serialize(writer, key);
                writer.WriteEndElement();

                writer.WriteStartElement("value");
				TValue value = this[key];
				if (typeof(TValue) == typeof(Type))
				{
					valueSerializer.Serialize(writer, ((Type)((object)value)).AssemblyQualifiedName);
				}
				else
				{
					valueSerializer.Serialize(writer, value);
				}
				writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
    }

}
