/*
 * Describes a service endpoint as a data contract made of protocol, host, port, name and subname.
 * UriString builds the address from these parts, and Parse builds an instance back from an address
 * string. Host defaults to "localhost".
 */
using System;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace Configurator
{
    [DataContract(Name = "ServiceConnectionsSettings", Namespace = "http://solrovan.ru")]
    public class ServiceConnectionsSettings
    {
        [DataMember]
        public string Protocol { get; set; }
        [DataMember]
        public int Port { get; set; }
        [DataMember]
        public string Host { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Subname { get; set; }

        public string UriString
        {
            get
            {
                if (Port <= 0) { throw new ArgumentException("Invalid port"); }
                if (Protocol == null) { Protocol = "net.tcp"; }
                string ret = String.Format("{0}://{1}:{2}", Protocol, Host, Port);
                if (string.IsNullOrEmpty(Name)) { return ret; }
                ret = ret + "/" + Name;
                return ret;
            }
        }

        public ServiceConnectionsSettings() {
            Host = "localhost"; 
        }

        public static ServiceConnectionsSettings Parse(string s) {

            Regex re = new Regex(@"(?<protocol>[^:]+)\:\/\/(?<host>[^:]+)\:(?<port>\d+)(\/(?<name>[^/]+)(\/(?<subname>[^/]+))?)?");
            Match m = re.Match(s);
            if (!m.Success) { throw new FormatException("Format of endpoint string is invalid:" + s); }
            
            // A missing name or subname becomes null rather than empty; a port too large for Int32
            // makes Int32.Parse throw.
            return new ServiceConnectionsSettings() {
                Protocol = m.Groups["protocol"].Value,
                Host = m.Groups["host"].Value,
                Port = Int32.Parse(m.Groups["port"].Value),
                Name = string.IsNullOrEmpty(m.Groups["name"].Value) ? null : m.Groups["name"].Value,
                Subname = string.IsNullOrEmpty(m.Groups["subname"].Value) ? null : m.Groups["subname"].Value
            };
        }
    }
}
