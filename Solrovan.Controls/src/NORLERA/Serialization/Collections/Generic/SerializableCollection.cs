/*
 * Generic lists that add GetSchema, ReadXml and WriteXml members on top of List<T> and
 * LinkedList<T>. GetSchema returns null, and the read and write methods leave the reader and
 * writer untouched.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml;

namespace NORLERA.Serialization.Collections.Generic
{
  public class SerList<T> : List<T>
  {
    public XmlSchema GetSchema()
    {
      return (null);
    }

    public void ReadXml(XmlReader reader)
    {
    }

    public void WriteXml(XmlWriter writer)
    {
    }
  }

  public class SerLinkedList<T> : LinkedList<T>
  {
    public XmlSchema GetSchema()
    {
      return (null);
    }

    public void ReadXml(XmlReader reader)
    {
      
    }

    public void WriteXml(XmlWriter writer)
    {
    }
  }
}
