using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Solrovan.Actions;

namespace Solrovan.Base
{
    /// <summary>
    /// The 'ID' property is used to uniquely identify the object
    /// </summary>
    [Serializable]
    public class Identification : Displayed, IIdentification
    {
        /// <summary>
        /// id represents an unique identifier of an object.
        /// </summary>
        private string _id = null;
        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        
        public Identification()
            :base()
        {
        }

        public Identification(string id, string display_name)
            : base(display_name)
        {
            this.ID = id;
        }


        #region Implementation of IXmlSerializable
        /// <summary>
        /// The ID attribute follows DisplayName; both have to come before any child elements that
        /// subclasses add.
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {
            //base implementation saves ID & DisplayName
            base.WriteXml(writer);
            writer.WriteAttributeString("ID", ID);
        }

        /// <summary>
        /// Reads ID while the reader is still on the start tag, before subclasses move into the
        /// child content.
        /// </summary>
        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            ID = reader.GetAttribute("ID");
            if (reader.NodeType == XmlNodeType.EndElement)
                reader.Skip();
        }

        public override XmlSchema GetSchema()
        {
            return null;
        }
        #endregion
    };//Identification
}
