/*
 * Converts XML between raw bytes, DOM XmlDocument and LINQ XDocument forms. Bytes are parsed into
 * an XDocument first and then copied into an XmlDocument through that XDocument's reader, so both
 * inputs share one conversion path.
 */
namespace BriraVik.NewDesign.Utils.Extentions
{
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;

    public static class XmlExtentions
    {
        #region Public Methods and Operators

        public static XmlDocument ToXmlDocument(this byte[] buffer)
        {
            // Null or empty input returns null without parsing; malformed XML also returns null,
            // but only XmlException is caught, so other failures still propagate.
            if (buffer == null || buffer.Length == 0)
            {
                return null;
            }

            try
            {
                // Lets the reader detect the encoding from the byte-order mark or the XML
                // declaration.
                using (var stream = new MemoryStream(buffer))
                {
                    var xdoc = XDocument.Load(stream);

                    return xdoc.ToXmlDocument();
                }
            }
            catch (XmlException)
            {
                return null;
            }
        }

        public static XmlDocument ToXmlDocument(this XDocument x_document)
        {
            var xmlDocument = new XmlDocument();
            // Load copies every node into the new document before the reader is disposed.
            using (var xmlReader = x_document.CreateReader())
            {
                xmlDocument.Load(xmlReader);
            }

            return xmlDocument;
        }

        public static XDocument ToXDocument(this XmlDocument xml_document)
        {
            using (var nodeReader = new XmlNodeReader(xml_document))
            {
                // Skips the declaration and leading nodes so XDocument.Load starts at the root
                // element.
                nodeReader.MoveToContent();
                return XDocument.Load(nodeReader);
            }
        }

        #endregion
    }
}
