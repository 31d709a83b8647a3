/*
 * Identifies a module by host and module name. It converts to and from an address string,
 * "/host.module" for a remote module and just the module name when the host is empty. An empty
 * host counts as local, and an id is valid only when it has a module name.
 */
using System;

namespace D3API.Common
{
    public struct SolrovanModuleId
    {
        public string Host;
        public string Module;

        public string EventAddress
        {
            get { return GetEventAddress(Host, Module); }
        }

        public bool IsLocal
        {
            get { return String.IsNullOrEmpty(Host); }
        }

        public SolrovanModuleId(string host, string obj)
        {
            Host = host;
            Module = obj;
        }

        public SolrovanModuleId(string full_name)
        {
            // For example, "mixer" gives Host "" and Module "mixer".
            if (!full_name.StartsWith("/"))  // local node id, e.g. "module"
            {
                Host = "";
                Module = full_name;
                return;
            }

            int pos = full_name.IndexOf('.');
            if (pos < 0)
                throw new Exception("Wrong commutator id:" + full_name);

            // The split is at the first dot: "/srv.mixer" gives Host "srv" and Module "mixer", and
            // "/srv.a.b" gives Module "a.b". Both "/.x" and "/srv." fail the empty check below.
            Host = full_name.Substring(1, pos - 1);
            Module = full_name.Substring(pos + 1);

            if (String.IsNullOrEmpty(Module) || String.IsNullOrEmpty(Host))
                throw new Exception("Wrong commutator id:" + full_name);
        }

        public static string GetEventAddress(string host, string module)
        {
            if (String.IsNullOrEmpty(host))
                return module;
            return "/" + host + "." + module;
        }

        public bool IsValid
        {
            get { return !String.IsNullOrEmpty(Module); }
        }
    }
}
