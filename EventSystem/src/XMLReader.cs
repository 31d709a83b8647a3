/*
 * Reads event-server settings from an XML file. The first attribute of the first EVENT_SERVER
 * element becomes the host name, and each TCP element after it yields one Config holding its ADDR,
 * TYPE, IP and PORT attributes as unparsed strings. Callers get the list back along with the host
 * name through an out parameter.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using TORBEVIA.Diagnostics;

namespace EventSystem
{
    internal class XMLReader
    {
        public static IEnumerable<Config> ReadXml(string path, out string host_name)
        {
            // These are declared outside the loop, so a TCP element that lacks an attribute reuses
            // the value from the previous TCP element, or an empty string for the first one.
            var addr = string.Empty;
            var type = string.Empty;
            var ip = string.Empty;
            var port = string.Empty;

            var configs = new List<Config>();

            // A missing file is not treated as an error: it is logged, and the caller gets an
            // empty list with a fixed default host name.
            if (!File.Exists(path))
            {
                Debug.WriteLine("file not exist" + path);
                Debug.WriteLine("File not found set default params for event system");
                host_name = "D3_host";
                return configs;
            }

            using (var reader = XmlReader.Create(path))
            {
                reader.ReadToFollowing("EVENT_SERVER");

                // The host name comes from whichever attribute is first, whatever its name.
                reader.MoveToFirstAttribute();
                host_name = reader.Value;

                while (reader.ReadToFollowing("TCP"))
                {
                    while (reader.MoveToNextAttribute())
                    {
                        var name = reader.Name;
                        var value = reader.Value;

                        // Names are matched case-sensitively, and any other attribute is skipped.
                        switch (name)
                        {
                            case "ADDR":
                                addr = value;
                                break;
                            case "TYPE":
                                type = value;
                                break;
                            case "IP":
                                ip = value;
                                break;
                            case "PORT":
                                port = value;
                                break;
                        }
                    }

                    configs.Add(new Config(addr, type, ip, port));
                }
            }

            return configs;
        }
    }

    internal class Config
    {
        private string _Addr;
        private string _Type;
        private string _IP;
        private string _Port;

        public Config(string addr, string type, string ip, string port)
        {
            _Addr = addr;
            _Type = type;
            _IP = ip;
            _Port = port;
        }

        public string Addr
        {
            get { return _Addr; }
        }

        public string Type
        {
            get { return _Type; }
        }

        public string IP
        {
            get { return _IP; }
        }

        public string Port
        {
            get { return _Port; }
        }
    }
}
