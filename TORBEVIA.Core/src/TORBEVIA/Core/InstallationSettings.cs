/*
 * Holds the list of service endpoints an installation uses and supplies a default list. The static
 * constructor fills DefaultInfos once with thirteen entries, all on localhost with ports from 8001
 * upward. CreateDefault wraps a copy of that list in a new InstallationSettings, and each
 * ServiceInfo describes one endpoint by name, subname, host, port and binding. Only those five
 * members are serialized, so flags such as Enabled and Required come back false after
 * deserialization.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using NetHelpers;

namespace TORBEVIA.Core
{
    [DataContract(Namespace = "http://solrovan.ru")]
    public class InstallationSettings
    {
        public const string NameProp = "InstallationSettings";

        /// <summary>
        /// A public static field, so assigning it replaces the defaults that CreateDefault copies
        /// from; although it is typed read-only, it holds a List.
        /// </summary>
        public static IReadOnlyList<ServiceInfo> DefaultInfos;

        /// <summary>
        /// Ports 8003 and 8013 are skipped. Every entry uses NetTcpBinding except ApiService on
        /// 8015, which uses BasicHttpBinding. XPlayerService, LORVIRO, Substitution and Integration
        /// start disabled, and Administration, Licence and Settings are the only entries marked
        /// Required.
        /// </summary>
        static InstallationSettings()
        {
            var list = new List<ServiceInfo>();
            list.Add(new ServiceInfo 
            { 
                Name = ServicesNames.PlayerService, 
                Subname = ServicesNames.PlayerService,
                Host = "localhost", 
                Port = 8001, 
                Type = BindingTypeEnum.NetTcpBinding, 
                Enabled = true
            });
            list.Add(new ServiceInfo 
            { 
                Name = ServicesNames.ScheduleService, 
                Subname = ServicesNames.ScheduleService,
                Host = "localhost", 
                Port = 8002, 
                Type = BindingTypeEnum.NetTcpBinding, 
                Enabled = true 
            });
            list.Add(new ServiceInfo 
            { 
                Name = "XPlayerService", 
                Subname = "XPlayerService",
                Host = "localhost", 
                Port = 8004, 
                Type = BindingTypeEnum.NetTcpBinding, 
                Enabled = false 
            });
            list.Add(new ServiceInfo 
            { 
                Name = ServicesNames.LORVIROService, 
                Subname = ServicesNames.LORVIROService,
                Host = "localhost", 
                Port = 8005, 
                Type = BindingTypeEnum.NetTcpBinding, 
                Enabled = false 
            });
            list.Add(new ServiceInfo 
            { 
                Name = ServicesNames.DbgLogService, 
                Subname = ServicesNames.DbgLogService,
                Host = "localhost", 
                Port = 8006, 
                Type = BindingTypeEnum.NetTcpBinding, 
                Enabled = true 
            });
            list.Add(new ServiceInfo 
            { 
                Name = ServicesNames.SubstitutionService, 
                Subname = ServicesNames.SubstitutionService,
                Host = "localhost", 
                Port = 8007, 
                Type = BindingTypeEnum.NetTcpBinding, 
                Enabled = false 
            });
            list.Add(new ServiceInfo 
            { 
                Name = ServicesNames.IntegrationService, 
                Subname = ServicesNames.IntegrationService,
                Host = "localhost", 
                Port = 8008, 
                Type = BindingTypeEnum.NetTcpBinding, 
                Enabled = false 
            });
            list.Add(new ServiceInfo
            {
                Name = ServicesNames.AdministrationService,
                Subname = ServicesNames.AdministrationService,
                Host = "localhost", 
                Port = 8009, 
                Type = BindingTypeEnum.NetTcpBinding, 
                Required = true, 
                Enabled = true
            });
            list.Add(new ServiceInfo 
            { 
                Name = ServicesNames.DBService,
                Subname = ServicesNames.DBService,
                Host = "localhost", 
                Port = 8010, 
                Type = BindingTypeEnum.NetTcpBinding, 
                Enabled = true 
            });
            list.Add(new ServiceInfo 
            { 
                Name = ServicesNames.LicenceService,
                Subname = ServicesNames.LicenceService,
                Host = "localhost", 
                Port = 8011, 
                Type = BindingTypeEnum.NetTcpBinding, 
                Required = true, 
                Enabled = true
            });
            list.Add(new ServiceInfo 
            { 
                Name = ServicesNames.SettingsService,
                Subname = ServicesNames.SettingsService,
                Host = "localhost", 
                Port = 8012, 
                Type = BindingTypeEnum.NetTcpBinding, 
                Required = true, 
                Enabled = true
            });
            list.Add(new ServiceInfo
            {
                Name = ServicesNames.MediaStreamService,
                Subname = ServicesNames.MediaStreamService,
                Host = "localhost", 
                Port = 8014, 
                Type = BindingTypeEnum.NetTcpBinding, 
                Required = false, 
                Enabled = true
            });
            list.Add(new ServiceInfo
            {
                Name = "ApiService",
                Subname = "ApiService",
                Host = "localhost", 
                Port = 8015,
                Type = BindingTypeEnum.BasicHttpBinding,
                Required = false, 
                Enabled = true
            });
            DefaultInfos = list;
        }

        /// <summary>
        /// ToList copies the list but not its ServiceInfo objects. Changing a property of an entry
        /// in Infos therefore also changes it in DefaultInfos and in every other default-built
        /// settings object, while adding or removing entries affects only this copy.
        /// </summary>
        public static InstallationSettings CreateDefault()
        {
            return new InstallationSettings
            {
                Infos = DefaultInfos.ToList()
            };
        }

        [DataMember]
        public List<ServiceInfo> Infos { get; set; }
    }

    /// <summary>
    /// Describes one service endpoint; ServicesSettings.Create turns Name, Host, Port and Type into
    /// a URL stored under Name plus "Url".
    /// </summary>
    [DataContract(Namespace = "http://solrovan.ru")]
    public class ServiceInfo
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Subname { get; set; }
        [DataMember]
        public string Host { get; set; }
        [DataMember]
        public int Port { get; set; }
        [DataMember]
        public BindingTypeEnum Type { get; set; }
        /// <summary>
        /// The data contract serializer does not write the three ignored members, and because it
        /// does not run constructors they read as null or false after a round trip, whatever values
        /// they held before.
        /// </summary>
        [IgnoreDataMember]
        public string LocalizedName { get; set; }
        [IgnoreDataMember]
        public bool Enabled { get; set; }
        [IgnoreDataMember]
        public bool Required { get; set; }
    }
}
