/*
 * Maps each service name to its endpoint URL. Create builds the URLs from a list of ServiceInfo
 * entries, and GetD3ServiceURL formats one URL from host, port, service name and binding.
 * GetDefaultServiceUrl looks a URL up under a key it derives from a type name ending in
 * "HostControl". The key constants follow the same name-plus-"Url" pattern that Create writes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using NetHelpers;

namespace TORBEVIA.Core
{
    [DataContract(Namespace = "http://solrovan.ru")]
    public class ServicesSettings
    {
        public const string KEY = "ServicesSettings";
        public const string PLAYER_SERVICE_KEY = ServicesNames.PlayerService + "Url";
        public const string SCHEDULE_SERVICE_KEY = ServicesNames.ScheduleService + "Url";
        public const string AUDIO_METER_SERVICE_KEY = ServicesNames.AudioMeterService + "Url";
        public const string LORVIRO_SERVICE_KEY = ServicesNames.LORVIROService + "Url";
        public const string DBG_LOG_SERVICE_KEY = ServicesNames.DbgLogService + "Url";
        public const string SUBSTITUTION_SERVICE_KEY = ServicesNames.SubstitutionService + "Url";
        public const string ADMINISTRATION_SERVICE_KEY = ServicesNames.AdministrationService + "Url";
        public const string DB_SERVICE_KEY = ServicesNames.DBService + "Url";
        public const string LICENCE_SERVICE_KEY = ServicesNames.LicenceService + "Url";
        public const string SETTINGS_SERVICE_KEY = ServicesNames.SettingsService + "Url";
        public const string INTEGRATION_SERVICE_KEY = ServicesNames.IntegrationService + "Url";
        public const string MEDIA_SERVICE_KEY = ServicesNames.MediaStreamService + "Url";

        public ServicesSettings()
        {
            Urls = new ConcurrentDictionary<string, string>();
        }

        /// <summary>
        /// A concurrent dictionary, so lookups and writes from several threads need no outside
        /// lock; the private setter still lets the serializer fill it.
        /// </summary>
        [DataMember]
        public ConcurrentDictionary<string, string> Urls { get; private set; }

        public static string GetD3ServiceURL(string host, int port, string service_type, BindingTypeEnum type)
        {
            string servertype = "";
            switch (type)
            {
                case BindingTypeEnum.NetTcpBinding:
                    servertype = "net.tcp";
                    break;
                case BindingTypeEnum.BasicHttpsBinding:
                    servertype = "https";
                    break;
                case BindingTypeEnum.BasicHttpBinding:
                    servertype = "http";
                    break;
                case BindingTypeEnum.WebHttpBinding:
                    servertype = "http";
                    break;
                default:
                    throw new NotSupportedException(type.ToString());
            }
            return string.Format("{0}://{1}:{2}/D3Services/{3}", servertype, host, port, service_type);
        }

        /// <summary>
        /// Every entry gets a URL whether or not it is enabled. The key is Name plus "Url", so an
        /// entry named "ApiService" lands under "ApiServiceUrl", and a later entry with the same
        /// name overwrites an earlier one. An unsupported binding throws, and no settings object is
        /// returned.
        /// </summary>
        public static ServicesSettings Create(List<ServiceInfo> service_infos)
        {
            ServicesSettings servicesSettings = new ServicesSettings();
            foreach (var service_info in service_infos)
            {
                servicesSettings.Urls[service_info.Name + "Url"] = GetD3ServiceURL(service_info.Host, service_info.Port, service_info.Name, service_info.Type);
            }
            return servicesSettings;
        }
        
        /// <summary>
        /// Uses the type's short name, so a type named "ApiServiceHostControl" looks up
        /// "ApiServiceUrl".
        /// </summary>
        public string GetDefaultServiceUrl<T>()
        {
            string servNameFull = typeof(T).Name;
            return GetDefaultServiceUrl(servNameFull);
        }

        /// <summary>
        /// Each failure is reported through Trace.Fail and answered with null rather than an
        /// exception: a name without the suffix, a missing dictionary, or a missing key. The prefix
        /// is cut at the first "HostControl", which the EndsWith check guarantees exists.
        /// </summary>
        public string GetDefaultServiceUrl(string short_type_name)
        {
            if (!short_type_name.EndsWith("HostControl"))
            {
                Trace.Fail("Type name should end with 'HostControl'");
                return null;
            }

            string servUrl = short_type_name
                .Substring(0, short_type_name.IndexOf("HostControl"))
                + "Url";

            // Deserialization does not run the constructor, so Urls is null when the serialized
            // data lacks that member.
            if (Urls == null)
            {
                Trace.Fail("No default service urls at all");
                return null;
            }

            string ret = null;
            if (!Urls.TryGetValue(servUrl, out ret))
            {
                Trace.Fail("No default service url for service type:" + short_type_name);
                return null;
            }

            return ret;
        }

    }
}
