/*
 * Address of an event endpoint, made of a host and a module. It is written as "/host.module", or
 * as just "module" when the endpoint is local. The string constructor parses that form, and
 * GetEvtAddress and Address build it back. Without a module the address is invalid and Address is
 * null. Both parts are data members, and Clone returns a memberwise copy.
 */
using System;
using System.Runtime.Serialization;

namespace Solrovan.Events
{
    [DataContract(Namespace = "solrovan.ru/d3api")]
    public class EvtAddress : System.ICloneable
    {
        [DataMember]
        private string _host = string.Empty;
        [DataMember]
        private string _module = string.Empty;

        public EvtAddress(string host, string modul)
        {
            // Null and empty inputs both become "", so IsLocal and IsValid can test the parts with
            // IsNullOrEmpty.
            _host = string.IsNullOrEmpty(host) ? "" : host;
            _module = string.IsNullOrEmpty(modul) ? "" : modul;
        }

        public EvtAddress(string full_name)
        {
            // Null or empty text leaves both parts empty, which gives an invalid address.
            if (string.IsNullOrEmpty(full_name)) return;

            // Malformed text throws FentetorException inside the try, and the empty catch swallows
            // it, so this constructor never throws. Building that exception still writes to
            // DebugLog. For example, "/srv." keeps host "srv" with an empty module, so IsValid is
            // false.
            try
            {
                // Text that does not start with a slash is taken whole as the name of a local
                // module.
                if (!full_name.StartsWith("/"))
                {
                    this._host = "";
                    this._module = full_name;
                }
                else
                {
                    // The host runs from after the slash up to the first dot, and the module is
                    // everything after that dot. For example, "/srv.player.main" gives host "srv"
                    // and module "player.main".
                    int idx = full_name.IndexOf('.'); if (idx < 0) throw new FentetorException("Wrong event address string:" + full_name);
                    this._host = full_name.Substring(1, idx - 1);
                    this._module = full_name.Substring(idx + 1);
                    if (string.IsNullOrEmpty(_module) || string.IsNullOrEmpty(_host)) throw new FentetorException("Wrong event address string:" + full_name);
                }
            }
            catch (Exception) { }
        }

        static private char[] HostProhibited = new char[] { '/', '.' };
        static private char[] ModuleProhibited = new char[] { '/' };

        public string Host
        {
            get { return _host; }
            // The setters reject a slash in either part and a dot in the host, because those
            // characters separate the parts in the written form. The error is raised as
            // FentetorAssException, which also logs and asserts.
            set { if (value.IndexOfAny(HostProhibited) >= 0) throw new FentetorAssException("Host name can not contains any of:" + string.Join("", HostProhibited)); _host = value; }
        }
        public string Module
        {
            get { return _module; }
            set { if (value.IndexOfAny(ModuleProhibited) >= 0) throw new FentetorAssException("Host name can not contains any of:" + string.Join("", ModuleProhibited)); _module = value; }
        }

        public string Address { get { return IsValid ? GetEvtAddress(Host, Module) : null; } }
        public bool IsLocal { get { return string.IsNullOrEmpty(Host); } }
        public bool IsValid { get { return !string.IsNullOrEmpty(Module); } }

        /// <summary>
        /// For example, ("srv", "player") gives "/srv.player", ("", "player") gives "player", and
        /// an empty module gives null.
        /// </summary>
        static public string GetEvtAddress(string host, string module)
        {
            if (string.IsNullOrEmpty(module)) return null;
            if (string.IsNullOrEmpty(host)) return module;
            return "/" + host + "." + module;
        }

        public override string ToString()
        {
            return Address;
        }

        public object Clone()
        {
            return base.MemberwiseClone();
        }
    }
}
