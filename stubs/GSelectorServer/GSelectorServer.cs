// Stand-in for the GSelector web service (GSImportExportService, SOAP 1.1 over HTTP), which is not here: the calls that
// 032's GSelector adapter makes to connect and to read a station's set-up — GetDatabases (the databases the service
// serves), GetStations (the stations of the database that the call's ConnectionHeader names) and GetSpecificPolicy (a
// station's song categories, policy 7, or link categories, policy 12) — answered with the GSelector XML documents in the
// result string, or an OperationStatus error for an unknown database or station. The databases are in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;

namespace GSelectorServer
{
    public class GSStation
    {
        public int Id;
        public string Name;
        /// <summary>Category groups of songs and of links: group name, then (short name, name) of each category.</summary>
        public Dictionary<string, List<KeyValuePair<string, string>>> SongCategories = new Dictionary<string, List<KeyValuePair<string, string>>>();
        public Dictionary<string, List<KeyValuePair<string, string>>> LinkCategories = new Dictionary<string, List<KeyValuePair<string, string>>>();
    }

    public class GSDatabase
    {
        public string Server = "127.0.0.1";
        public string Instance = "GSELECTOR";
        public string Name;
        public string Guid = System.Guid.NewGuid().ToString();
        public List<GSStation> Stations = new List<GSStation>();
    }

    public class GSelectorServer : IDisposable
    {
        private const string SERVICE_NS = "http://www.rcsworks.com/webservices/gselector/";
        private const string SOAP_NS = "http://schemas.xmlsoap.org/soap/envelope/";
        private readonly HttpListener _listener = new HttpListener();
        public readonly List<GSDatabase> Databases;

        /// <param name="address">The listener's prefix, the service's address without its page (ends with '/').</param>
        public GSelectorServer(string address, List<GSDatabase> databases)
        {
            Databases = databases;
            _listener.Prefixes.Add(address);
            _listener.Start();
            _listener.BeginGetContext(OnRequest, null);
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(result);
                _listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return;
            }
            var request = new XmlDocument { XmlResolver = null };
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                request.LoadXml(reader.ReadToEnd());
            }
            var names = new XmlNamespaceManager(request.NameTable);
            names.AddNamespace("soap", SOAP_NS);
            names.AddNamespace("gs", SERVICE_NS);
            var call = (XmlElement)request.SelectSingleNode("/soap:Envelope/soap:Body/*", names);
            var header = request.SelectSingleNode("/soap:Envelope/soap:Header/gs:ConnectionHeaderValue/gs:DatabaseName", names)
                         ?? request.SelectSingleNode("/soap:Envelope/soap:Header/*/gs:DatabaseName", names);
            string answer;
            lock (Databases)
            {
                answer = Answer(call, header == null ? null : header.InnerText);
            }
            var reply = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"{0}\"><soap:Body><{1}Response xmlns=\"{2}\"><{1}Result>{3}</{1}Result></{1}Response></soap:Body></soap:Envelope>",
                SOAP_NS, call.LocalName, SERVICE_NS, SecurityElement.Escape(answer));
            var bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private string Answer(XmlElement call, string database_name)
        {
            if (call.LocalName == "GetDatabases")
            {
                return "<GSelectorDatabases>" + string.Concat(Databases.Select(d => string.Format("<Database Server='{0}' Instance='{1}' Database='{2}' Guid='{3}'/>",
                    SecurityElement.Escape(d.Server), SecurityElement.Escape(d.Instance), SecurityElement.Escape(d.Name), d.Guid))) + "</GSelectorDatabases>";
            }
            var database = database_name == null ? Databases.FirstOrDefault() : Databases.FirstOrDefault(d => d.Name == database_name);
            if (database == null)
            {
                return Error("Unknown database " + database_name);
            }
            switch (call.LocalName)
            {
                case "GetStations":
                    return Document(string.Concat(database.Stations.Select(s => string.Format("<Station xmlns='StationSchemaGS' name='{0}' internalID='{1}'/>",
                        SecurityElement.Escape(s.Name), s.Id))));
                case "GetSpecificPolicy":
                    var station = database.Stations.FirstOrDefault(s => s.Id.ToString() == Argument(call, "stationID"));
                    if (station == null)
                    {
                        return Error("Unknown station " + Argument(call, "stationID"));
                    }
                    var policy_type = Argument(call, "policyType");
                    var element = policy_type == "7" ? "Categories" : policy_type == "12" ? "LinkCategories" : null;
                    if (element == null)
                    {
                        return Error("Unknown policy " + policy_type);
                    }
                    var groups = policy_type == "7" ? station.SongCategories : station.LinkCategories;
                    return Document(string.Format("<Policy xmlns='PolicySchemaGS'><{0}>{1}</{0}></Policy>", element,
                        string.Concat(groups.Select(g => string.Format("<CategoryGroup name='{0}'>{1}</CategoryGroup>", SecurityElement.Escape(g.Key),
                            string.Concat(g.Value.Select(c => string.Format("<Category shortName='{0}' name='{1}'/>", SecurityElement.Escape(c.Key), SecurityElement.Escape(c.Value)))))))));
                default:
                    return Error("Unknown call " + call.LocalName);
            }
        }

        private static string Argument(XmlElement call, string name)
        {
            var node = call.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == name);
            return node == null ? null : node.InnerText;
        }

        private static string Document(string items)
        {
            return "<GSelector xmlns='GSelectorSchemaGS' schemaVersion='1'>" + items + "<IsExportError>FALSE</IsExportError></GSelector>";
        }

        private static string Error(string text)
        {
            return string.Format("<OperationStatus xmlns='OperationStatusSchemaGS' result='error'><ErrorMessage errorType='generic'><ErrorCode>{0}</ErrorCode></ErrorMessage></OperationStatus>",
                SecurityElement.Escape(text));
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
