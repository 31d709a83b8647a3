/*
 * An XElement that also acts as an IValueContainer, keeping each value as text in nested child
 * elements addressed by a path. SetValue creates any missing elements along the path, and GetValue
 * throws if one is missing. Child containers, value listing and enumeration all throw
 * NotSupportedException. As a result this type cannot be the source of
 * ValueContainerHelper.CopyContainer, and as a target it fails as soon as the source has child
 * containers.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Solrovan
{
    public class VCToXmlSerializer : XElement, IValueContainer, System.Collections.IEnumerable
    {
        /// <summary>
        /// The XElement copy constructor gives this container its own copy of the element's name,
        /// attributes and children.
        /// </summary>
        public VCToXmlSerializer(XElement element) : base(element) { }
        public VCToXmlSerializer(string name) : base(name) { }

        public string ContainerName { get { return this.Name.ToString(); } set { this.Name = value; } }

        public void SetValue(string path, object value)
        {
            XElement x = getXElement(path, true);
            if (x == null) throw new Exception("Node " + path + " not found or created!");
            // Null is stored as an empty string, and GetValue returns the stored text, so values
            // come back as strings rather than in their original type.
            x.Value = value == null ? String.Empty : value.ToString();
        }

        public object GetValue(string path)
        {
            XElement x = getXElement(path, false);
            if (x == null) throw new Exception("Node " + path + " not found or created!");
            return (x.Value);
        }

        public IValueContainer CreateNode(string path, string name_for_user)
        {
            throw new NotSupportedException();
        }

        public IValueContainer FindNode(string path)
        {
            throw new NotSupportedException();
        }

        public System.Collections.IEnumerable Values { get { throw new NotSupportedException(); } }

        public System.Collections.IEnumerator GetEnumerator()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns a VCToXmlSerializer holding the parsed tree, typed as XElement.
        /// </summary>
        public static XElement Parse(string text)
        {
            XElement e = XElement.Parse(text);
            return new VCToXmlSerializer(e);
        }

        public static XElement Parse(string text, LoadOptions options)
        {
            XElement e = XElement.Parse(text, options);
            return new VCToXmlSerializer(e);
        }

        public override string ToString()
        {
            return (base.ToString());
        }

        private XElement getXElement(string path, bool if_not_create)
        {
            // Both '/' and '\' separate levels, so "a/b\c" walks to a, then b, then c below this
            // element. Element(part) takes the first child with that name, so when names repeat
            // the first one is used.
            string[] path_parts = path.Replace("/", @"\").Split('\\');
            XElement res = this;
            XElement x = null;

            foreach (string part in path_parts)
            {
                x = res.Element(part);
                if (x == null)
                {
                    // When if_not_create is true, a missing element is added and the walk
                    // continues into it. When it is false, the method returns null.
                    if (if_not_create)
                    {
                        x = new XElement(part);
                        res.Add(x);
                    }
                    else return null;
                }
                res = x;
            }
            return x;
        }
    }
}
