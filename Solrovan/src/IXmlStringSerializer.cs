using System.Xml;

namespace Solrovan
{
    /// <summary>
    /// Settings that read themselves from a node of the older XML preset format ("&lt;Settings&gt;").
    /// </summary>
    public interface IXmlStringSerializer
    {
        void FromXml(XmlNode xmlNode);
    }
}
