/*
 * Collects row data, header values and named XML templates, then GetXml writes them into one new
 * document under a tractt:tract-data root with report-data, header and templates children, in that
 * order. Each call to GetXml builds a fresh document from the current contents.
 */
using System.Xml;
using System.Collections.Generic;

namespace MediaPlanner.Reports
{
	public class ReportBuilder
    {
        private const string tracctNamespace = "urn:www.tract.ru:solrovan2:report-template";
        private const string tracctPrefix = "tractt";
        private readonly List<Dictionary<string, string>> data;
        private readonly Dictionary<string, string> headers;
        private readonly Dictionary<string, XmlDocument> templates;
        public ReportBuilder()
        {
            data = new List<Dictionary<string, string>>();
            headers = new Dictionary<string, string>();
            templates = new Dictionary<string, XmlDocument>();
        }

        /// <summary>
        /// Each added dictionary becomes one item element; rows keep the order in which they were
        /// added.
        /// </summary>
        public void AddData(Dictionary<string, string> item)
        {
            data.Add(item);
        }

        /// <summary>
        /// A repeated key replaces the earlier value.
        /// </summary>
        public void AddHeader(string key, string value)
        {
            headers[key] = value;
        }

        public void AddTemplate(string name, XmlDocument template)
        {
            templates[name] = template;
        }
        
        /// <summary>
        /// Dictionary keys become element names, so each must be a valid XML name or CreateElement
        /// throws. Item elements and their children are created without a namespace. Each
        /// template's root element is deep-copied with ImportNode into an element named after its
        /// key, so the stored documents are not changed.
        /// </summary>
        public XmlDocument GetXml()
        {
            XmlDocument res = new XmlDocument();
            XmlElement root = res.CreateElement(tracctPrefix, "tract-data", tracctNamespace);
            XmlElement dataRoot = res.CreateElement(tracctPrefix, "report-data", tracctNamespace);
            dataRoot.Prefix = tracctPrefix;

            XmlElement headerRoot = res.CreateElement(tracctPrefix, "header", tracctNamespace);
            headerRoot.Prefix = tracctPrefix;

            XmlElement templatesRoot = res.CreateElement(tracctPrefix, "templates", tracctNamespace);
            templatesRoot.Prefix = tracctPrefix;

            XmlElement item;
            XmlNode itemElement;
            foreach (Dictionary<string, string> res1 in data)
            {
                item = res.CreateElement("item");
                foreach (string key in res1.Keys)
                {
                    itemElement = res.CreateElement(key);
                    itemElement.AppendChild(res.CreateTextNode(res1[key]));
                    item.AppendChild(itemElement);
                }
                dataRoot.AppendChild(item);
            }

            XmlElement tag;
            foreach (string key in headers.Keys)
            {
                tag = res.CreateElement(key);
                tag.AppendChild(res.CreateTextNode(headers[key]));
                headerRoot.AppendChild(tag);
            }
            XmlDocument doc;
            XmlNode template;
            XmlElement templateElement;
            foreach (string key in templates.Keys)
            {
                doc = templates[key];
                template = res.ImportNode(doc.DocumentElement, true);
                templateElement = res.CreateElement(key);
                templateElement.AppendChild(template);
                templatesRoot.AppendChild(templateElement);
            }

            root.AppendChild(dataRoot);
            root.AppendChild(headerRoot);
            root.AppendChild(templatesRoot);
            res.AppendChild(root);

            return res;
        }
    }
}
