// Stand-in for the XML-RPC client library (XmlRpcApi) that 067's Skylark caption driver calls; no
// registry serves it. Only the members the driver calls: a client that posts a methodCall to
// http://host:port/RPC2 and keeps the result, and the value it sends (strings, integers, arrays of
// parameters, structs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace XmlRpcApi
{
    /// <summary>
    /// An XML-RPC value: a string or an integer, an array (SetSize, AddValue) or a struct
    /// (AddParam). As the parameters of a call, an array gives one parameter per element.
    /// </summary>
    public class XmlRpcValue
    {
        object scalar;
        List<XmlRpcValue> array;
        List<KeyValuePair<string, XmlRpcValue>> members;

        public XmlRpcValue() { }
        public XmlRpcValue(string value) { scalar = value; }
        public XmlRpcValue(int value) { scalar = value; }

        public void SetSize(int size)
        {
            array = new List<XmlRpcValue>(new XmlRpcValue[size]);
        }

        public void AddValue(int index, XmlRpcValue value)
        {
            if (array == null) array = new List<XmlRpcValue>();
            while (array.Count <= index) array.Add(null);
            array[index] = value;
        }

        public void AddValue(int index, int value) { AddValue(index, new XmlRpcValue(value)); }
        public void AddValue(int index, string value) { AddValue(index, new XmlRpcValue(value)); }

        public void AddParam(string name, XmlRpcValue value)
        {
            if (members == null) members = new List<KeyValuePair<string, XmlRpcValue>>();
            members.Add(new KeyValuePair<string, XmlRpcValue>(name, value));
        }

        public void AddParam(string name, int value) { AddParam(name, new XmlRpcValue(value)); }
        public void AddParam(string name, string value) { AddParam(name, new XmlRpcValue(value)); }

        /// <summary>The integer the value holds (an int, or a string of one); -1 otherwise.</summary>
        public int GetResultAsInt()
        {
            int result;
            if (scalar is int) return (int)scalar;
            return scalar is string && int.TryParse((string)scalar, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : -1;
        }

        internal IEnumerable<XmlRpcValue> Params
        {
            get { return array != null ? array.Select(v => v ?? new XmlRpcValue("")) : members != null || scalar != null ? new[] { this } : new XmlRpcValue[0]; }
        }

        internal XElement ToXml()
        {
            XElement content;
            if (array != null)
                content = new XElement("array", new XElement("data", array.Select(v => (v ?? new XmlRpcValue("")).ToXml())));
            else if (members != null)
                content = new XElement("struct", members.Select(m => new XElement("member", new XElement("name", m.Key), m.Value.ToXml())));
            else if (scalar is int)
                content = new XElement("i4", ((int)scalar).ToString(CultureInfo.InvariantCulture));
            else
                content = new XElement("string", (string)scalar ?? "");
            return new XElement("value", content);
        }

        internal static XmlRpcValue FromXml(XElement value)
        {
            var result = new XmlRpcValue();
            XElement content = value.Elements().FirstOrDefault();
            if (content == null)
                result.scalar = value.Value;
            else if (content.Name == "array")
                foreach (XElement item in content.Elements("data").Elements("value"))
                    result.AddValue(result.array == null ? 0 : result.array.Count, FromXml(item));
            else if (content.Name == "struct")
                foreach (XElement member in content.Elements("member"))
                    result.AddParam((string)member.Element("name"), FromXml(member.Element("value")));
            else if (content.Name == "i4" || content.Name == "int" || content.Name == "boolean")
                result.scalar = int.Parse(content.Value.Trim(), CultureInfo.InvariantCulture);
            else
                result.scalar = content.Value;
            return result;
        }
    }

    /// <summary>
    /// The client of one XML-RPC server: execute posts the call and keeps the result value.
    /// </summary>
    public class XmlRpcClient
    {
        readonly string url;
        XElement resultXml;

        public XmlRpcClient(string host, int port)
        {
            url = string.Format(CultureInfo.InvariantCulture, "http://{0}:{1}/RPC2", host, port);
        }

        /// <summary>
        /// True when the server answered with a result (not a fault); a timeout of zero or less
        /// waits for the default time.
        /// </summary>
        public bool execute(string method, double timeout, XmlRpcValue parameters)
        {
            resultXml = null;
            var call = new XDocument(new XElement("methodCall", new XElement("methodName", method),
                new XElement("params", parameters.Params.Select(p => new XElement("param", p.ToXml())))));
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "text/xml";
                if (timeout > 0) request.Timeout = (int)(timeout * 1000);
                byte[] body = Encoding.UTF8.GetBytes(call.ToString(SaveOptions.DisableFormatting));
                using (Stream stream = request.GetRequestStream())
                    stream.Write(body, 0, body.Length);
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    XElement answer = XElement.Parse(reader.ReadToEnd());
                    if (answer.Element("fault") != null)
                        return false;
                    resultXml = answer.Elements("params").Elements("param").Elements("value").FirstOrDefault();
                    return resultXml != null;
                }
            }
            catch (WebException)
            {
                return false;
            }
            catch (System.Xml.XmlException)
            {
                return false;
            }
        }

        /// <summary>The result value of the last call as XML ("value" element); empty when none.</summary>
        public string getXml()
        {
            return resultXml == null ? string.Empty : resultXml.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>The result value of the last call; null when none.</summary>
        public XmlRpcValue getResult()
        {
            return resultXml == null ? null : XmlRpcValue.FromXml(resultXml);
        }

        public void close()
        {
            resultXml = null;
        }
    }
}
