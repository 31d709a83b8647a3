// Stand-in for the native engine's parameter tree (PARAM_TREE_ELEM, which 099's ParamTreeVC wraps):
// the engine's settings, the private and shared parameters and the value part of a schedule block.
// The native engine is not in the tree; this keeps the tree in memory and in an XML file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using Solrovan;

namespace SolrovanEngine
{
    /// <summary>
    /// A node of named values and named child nodes; a path "a\b" goes through child a. It
    /// enumerates its child nodes, and Values its values.
    /// </summary>
    public class ParamTree : IValueContainer2Editable, IValueContainerXmlSerialize
    {
        class NamedValue : IValue
        {
            public string Name { get; set; }
            public object Value { get; set; }
        }

        readonly object _lock;
        readonly List<NamedValue> _values = new List<NamedValue>();
        readonly List<ParamTree> _nodes = new List<ParamTree>();

        public ParamTree(string name) : this(name, new object()) { }

        ParamTree(string name, object tree_lock)
        {
            ContainerName = name;
            _lock = tree_lock;
        }

        public string ContainerName { get; private set; }

        /// <summary>
        /// The node that holds the last part of the path, created on the way when create is set.
        /// </summary>
        ParamTree Walk(string[] parts, int count, bool create)
        {
            ParamTree cur = this;
            for (int i = 0; i < count && cur != null; i++)
            {
                ParamTree next = cur._nodes.FirstOrDefault(n => n.ContainerName == parts[i]);
                if (next == null && create)
                {
                    next = new ParamTree(parts[i], _lock);
                    cur._nodes.Add(next);
                }
                cur = next;
            }
            return cur;
        }

        public void SetValue(string path, object value)
        {
            string[] parts = path.Split('\\');
            lock (_lock)
            {
                ParamTree node = Walk(parts, parts.Length - 1, true);
                string name = parts[parts.Length - 1];
                NamedValue v = node._values.FirstOrDefault(x => x.Name == name);
                if (v == null)
                    node._values.Add(new NamedValue { Name = name, Value = value });
                else
                    v.Value = value;
            }
        }

        public object GetValue(string path)
        {
            string[] parts = path.Split('\\');
            lock (_lock)
            {
                ParamTree node = Walk(parts, parts.Length - 1, false);
                NamedValue v = node == null ? null : node._values.FirstOrDefault(x => x.Name == parts[parts.Length - 1]);
                return v == null ? null : v.Value;
            }
        }

        public IValueContainer CreateNode(string path, string name_for_user)
        {
            string[] parts = path.Split('\\');
            lock (_lock)
                return Walk(parts, parts.Length, true);
        }

        public IValueContainer FindNode(string path)
        {
            string[] parts = path.Split('\\');
            lock (_lock)
                return Walk(parts, parts.Length, false);
        }

        public IEnumerable Values
        {
            get { lock (_lock) return _values.ToArray(); }
        }

        public IEnumerator GetEnumerator()
        {
            lock (_lock) return _nodes.ToArray().GetEnumerator();
        }

        public void AddValue(string name, object value)
        {
            lock (_lock) _values.Add(new NamedValue { Name = name, Value = value });
        }

        public IValueContainer2 AddNode(string name)
        {
            var node = new ParamTree(name, _lock);
            lock (_lock) _nodes.Add(node);
            return node;
        }

        public void DeleteAllValues() { lock (_lock) _values.Clear(); }
        public void DeleteAllNodes() { lock (_lock) _nodes.Clear(); }
        public void DeleteNode(string name) { lock (_lock) _nodes.RemoveAll(n => n.ContainerName == name); }
        public void DeleteValue(string name) { lock (_lock) _values.RemoveAll(v => v.Name == name); }

        /// <summary>
        /// NODE elements hold VALUE elements with the type and the invariant text of the value;
        /// a value whose type has no text form is not written.
        /// </summary>
        public XElement ToXml()
        {
            lock (_lock)
            {
                var e = new XElement("NODE", new XAttribute("NAME", ContainerName));
                foreach (NamedValue v in _values)
                {
                    if (v.Value == null) continue;
                    Type t = v.Value.GetType();
                    TypeConverter conv = TypeDescriptor.GetConverter(t);
                    if (!conv.CanConvertFrom(typeof(string))) continue;
                    e.Add(new XElement("VALUE", new XAttribute("NAME", v.Name),
                        new XAttribute("TYPE", t.Assembly == typeof(object).Assembly ? t.FullName : t.AssemblyQualifiedName),
                        conv.ConvertToInvariantString(v.Value)));
                }
                foreach (ParamTree n in _nodes)
                    e.Add(n.ToXml());
                return e;
            }
        }

        /// <summary>
        /// Replaces the content with the values and nodes of a NODE element.
        /// </summary>
        public void FromXml(XElement e)
        {
            lock (_lock)
            {
                _values.Clear();
                _nodes.Clear();
                foreach (XElement v in e.Elements("VALUE"))
                {
                    Type t = Type.GetType((string)v.Attribute("TYPE"), false);
                    if (t == null) continue;
                    _values.Add(new NamedValue { Name = (string)v.Attribute("NAME"), Value = TypeDescriptor.GetConverter(t).ConvertFromInvariantString(v.Value) });
                }
                foreach (XElement n in e.Elements("NODE"))
                {
                    var node = new ParamTree((string)n.Attribute("NAME"), _lock);
                    node.FromXml(n);
                    _nodes.Add(node);
                }
            }
        }

        public string SaveToXmlStr()
        {
            return ToXml().ToString();
        }

        public bool LoadFromXmlStr(string str)
        {
            try
            {
                FromXml(XElement.Parse(str));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
