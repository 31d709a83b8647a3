/*
 * Base class that gives an object a human-readable DisplayName and stores it as an XML attribute;
 * derived classes call the base WriteXml and ReadXml first and then add their own attributes and
 * children.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Solrovan.Base
{
    /// <summary>
    /// The 'DisplayName' property can serve for a "human", readble identifier of the object 
    /// (everything that derives from 'Displayed').
    /// </summary>
    [Serializable]
    public class Displayed : IXmlSerializable
    {
        #region Member properties
        private string displayName;
        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }
        #endregion
        public Displayed()
        {
        }

        public Displayed(string display_name):this()
        {
            this.DisplayName = display_name;
        }

        #region Implementation of IXmlSerializable
        public virtual void WriteXml(XmlWriter writer)
        {
            //base implementation saves DisplayName
            writer.WriteAttributeString("DisplayName", this.DisplayName);
        }

        public virtual void ReadXml(XmlReader reader)
        {
            // Reading an attribute does not move the reader, so derived classes can still read
            // their own attributes from the same start tag.
            DisplayName = reader.GetAttribute("DisplayName");
            if (reader.NodeType == XmlNodeType.EndElement)
                reader.Skip();
        }

        public virtual XmlSchema GetSchema()
        {
            return null;
        }
        #endregion
    }
}
