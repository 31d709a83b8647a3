/*
 * Provides a read-only value container over an XML element tree. A file is loaded into an
 * XDocument with DTDs ignored and no resolver, and its root element becomes the container. Paths
 * are XPath expressions evaluated against the wrapped element. Child elements that carry a "dt"
 * attribute or text are read as values, typed by that attribute, while the remaining child
 * elements are enumerated as nested containers. Writing and node creation throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Collections;
using System.Globalization;
using Solrovan;
using Solrovan.Sys;

namespace D3API.Common.ValueContainer {
    public class VCXmlLoader : IValueContainer {

        public VCXmlLoader( XElement elem ) {
            xElement = elem;
        }

        public XElement xElement { get; private set; }

        /// <summary>
        /// The reader is disposed before the root is wrapped, and the whole document stays in
        /// memory through the XDocument.
        /// </summary>
        public static VCXmlLoader ReadFileFromXML(string filePath) {
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            XDocument doc;
            using ( XmlReader reader = XmlReader.Create(filePath, settings) ) {
                doc = XDocument.Load(reader);
            }
            return new VCXmlLoader(doc.Root);
        }

        public string ContainerName {
            get { return xElement.Name.LocalName; }
        }

        /// <summary>
        /// Because writes throw here, WindowStateData.Save and SaveWndState can't use this
        /// container.
        /// </summary>
        public void SetValue( string path, object value ) {
            throw new NotSupportedException();
        }

        public object GetValue( string path ) {
            return GetValue(path, xElement);
        }

        /// <summary>
        /// A null or empty path reads the element itself, and an XPath that matches nothing yields
        /// null.
        /// </summary>
        public object GetValue( string path, XElement element ) {
            object ret = null;
            XElement x = element;
            if ( !string.IsNullOrEmpty(path) ) {
                x = element.XPathSelectElement(path);
            }
            if ( x != null ) {
                // With no dt attribute the value is a string; for example <width
                // dt="i4">640</width> gives the int 640.
                XAttribute att = x.Attribute("dt");
                string stp = att == null ? "s" : att.Value;
                // An unlisted dt value leaves ret null, while text that fails to parse throws
                // FormatException.
                switch ( stp ) {
                    case "i8": ret = long.Parse(x.Value); break;
                    case "i4": ret = int.Parse(x.Value); break;
                    // float and double parse with the invariant culture, so "1.5" reads the same
                    // whatever the system's decimal separator is.
                    case "f": ret = float.Parse(x.Value, CultureInfo.InvariantCulture); break;
                    case "d": ret = double.Parse(x.Value, CultureInfo.InvariantCulture); break;
                    case "s":
                    case "us": ret = x.Value; break;
                }
            }
            return ret;
        }

        public IValueContainer CreateNode( string path, string name_for_user ) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only the first matching element is wrapped; with no match the result is null.
        /// </summary>
        public IValueContainer FindNode( string path ) {
            XElement x = xElement.XPathSelectElement(path);
            return x != null ? new VCXmlLoader(x) : null;
        }

        /// <summary>
        /// Yields one typed value per value child, in document order, and null for a child whose dt
        /// value isn't listed.
        /// </summary>
        public IEnumerable Values {
            get {
                foreach ( XElement x in xElement.XPathSelectElements("*[@dt or text()]") ) {
                    yield return GetValue(string.Empty, x);
                }
            }
        }

        public IEnumerator GetEnumerator() {
            return new Enumer(xElement);
        }

        /// <summary>
        /// Walks only the child elements with neither a dt attribute nor text, so values and nodes
        /// never overlap.
        /// </summary>
        class Enumer : IEnumerator {

            IEnumerator RootEnum;
            public Enumer( XElement el ) {
                RootEnum = el.XPathSelectElements("*[not(@dt or text())]").GetEnumerator();
            }

            /// <summary>
            /// Each read of Current wraps the element in a new VCXmlLoader.
            /// </summary>
            public object Current {
                get {
                    return new VCXmlLoader((XElement)RootEnum.Current);
                }
            }

            public bool MoveNext() {
                return RootEnum.MoveNext();
            }

            public void Reset() {
                RootEnum.Reset();
            }

        }

    }

}
