// Stand-in for the native engine's configuration and administration (behind IConfiguration and
// IAdministration, which 099's D2Configuration and D2Administration read from native memory). The
// licence check always refuses; the security policy is off, as with no user database.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Solrovan;
using Solrovan.Sys;

namespace SolrovanEngine
{
    /// <summary>
    /// Paths are those of the program folder; the private and shared parameters are kept in
    /// SYSTEM/settings.xml, written by SavePrivateParameters.
    /// </summary>
    public class EngineConfiguration : IConfiguration
    {
        readonly ParamTree _private = new ParamTree("PRIVATE");
        readonly ParamTree _shared = new ParamTree("SHARED");
        ISpfConfiguration _spf;

        public EngineConfiguration()
        {
            string file = SettingsFile;
            if (!File.Exists(file)) return;
            XElement root = XElement.Load(file);
            foreach (XElement node in root.Elements("NODE"))
                ((string)node.Attribute("NAME") == "SHARED" ? _shared : _private).FromXml(node);
        }

        string SettingsFile { get { return Path.Combine(GetSystemPath(), "settings.xml"); } }

        public int GetCurrentCulture() { return CultureInfo.CurrentUICulture.LCID; }

        /// <summary>There is no licence server: every licence is refused.</summary>
        public int CheckLicense(string license) { return 0; }

        public string GetCurrentRootPath() { return AppDomain.CurrentDomain.BaseDirectory; }
        public string GetExeName() { return Assembly.GetEntryAssembly() == null ? "" : Assembly.GetEntryAssembly().Location; }
        public string GetDumpsPath() { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DMP"); }
        public string GetLogsPath() { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DBG_LOG"); }
        public string GetSystemPath() { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM"); }
        public string GetAppInfo() { return Assembly.GetEntryAssembly() == null ? "" : Assembly.GetEntryAssembly().FullName; }

        public void SavePrivateParameters()
        {
            Directory.CreateDirectory(GetSystemPath());
            new XElement("SETTINGS", _private.ToXml(), _shared.ToXml()).Save(SettingsFile);
        }

        /// <summary>The private parameters node of the type's name and the instance id.</summary>
        public IValueContainer GetSettingsNode(Type type, string instance_id)
        {
            return _private.CreateNode(type.Name + "\\" + instance_id, "");
        }

        public ISpfConfiguration GetSharedSettings()
        {
            return _spf ?? (_spf = new SpfConfiguration(_shared));
        }

        public IValueContainerXmlSerialize CreateValueContainer(string root_name) { return new ParamTree(root_name); }
    }

    public class EngineUser : IUser
    {
        public string Login { get; set; }
        public string FullName { get; set; }
        public string Description { get; set; }
        public int DbId { get; set; }
        public bool Disabled { get; set; }
    }

    /// <summary>
    /// No user database: the policy is off, nobody can log on, and every permission is given.
    /// </summary>
    public class EngineAdministration : IAdministration
    {
        readonly IUser _user = new EngineUser { Login = Environment.UserName, FullName = Environment.UserName, Description = "" };

        public bool TurnedOn { get { return false; } }
        public IUser CurrentUser { get { return _user; } }
        public bool WindowsAuthentication { get { return false; } }
        public bool Logon(string user_nname, string password) { return false; }
        public bool CheckPermission(RIGHTS operationCode, string resource_id, string resource_type) { return !TurnedOn; }
        public bool CheckDbPermission(RIGHTS operationCode, IMediaElem target_elem) { return !TurnedOn; }
    }
}
