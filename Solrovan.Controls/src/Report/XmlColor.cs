/*
 * Wraps a Color so that XmlSerializer stores it as ColorTranslator's HTML color text rather than
 * as its properties. Implicit conversions in both directions let Color and XmlColor be assigned to
 * each other.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Drawing;

namespace Solrovan.Report
{
  public struct XmlColor : IXmlSerializable
  {
    private Color _color;

    public XmlColor(Color c)
    {
      _color = c;
    }

    public Color Color
    {
      get { return _color; }
      set { _color = value; }
    }

    public static bool operator !=(XmlColor a, XmlColor b)
    {
      return a.Color != b.Color;
    }


    public static bool operator ==(XmlColor a, XmlColor b)
    {
      return a.Color == b.Color;
    }

    public static implicit operator Color(XmlColor c)
    {
      return c.Color;
    }

    public static implicit operator XmlColor(Color c)
    {
      return new XmlColor(c);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }


    /// <summary>
    /// A boxed Color is not an XmlColor, so this returns false for it even when the colors match.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (!(obj is XmlColor))
        return false;
      return (this == (XmlColor)obj);
    }

    #region Miembros de IXmlSerializable

    XmlSchema IXmlSerializable.GetSchema()
    {
      return (null);
    }

    void IXmlSerializable.ReadXml(XmlReader reader)
    {
      _color = ColorTranslator.FromHtml(reader.ReadString());
      // ReadString leaves the reader on the end tag, and this Read consumes it so that the
      // serializer resumes at the next sibling.
      reader.Read();
    }

    void IXmlSerializable.WriteXml(XmlWriter writer)
    {
      writer.WriteString(ColorTranslator.ToHtml(this.Color));
    }
    #endregion
  }

}
