/*
 * Hands out MEF-composed database services and keeps their Entity Framework connection strings in
 * step with settings. GetDbService returns a cached instance when one exists for the requested
 * type, otherwise composes a new one and caches it only if its class is marked Shared; either way
 * SetConnection assigns a connection string built from the D2 settings root. When the settings
 * manager reports an update from the provider named "ShParSettings", every cached service gets a
 * fresh connection string and ProvidersUpdate is raised.
 */
namespace MdbProvider
{
    using System;
    using System.Collections.Concurrent;
    using System.ComponentModel.Composition;
    using System.Data.Common;
    using System.Linq;
    
    using Configurator;
    using TORBEVIA.Core;
    using Contracts;

    [Export(typeof(IMdbProvider))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class MdbProvider : IMdbProvider
    {
        private readonly IDebugLogStream _stream;
        private readonly SettingsManager _settingsManager;
        public event EventHandler ProvidersUpdate;

        /// <summary>
        /// Keyed by the requested type T, not the concrete class, so a settings change refreshes
        /// only the cached Shared services.
        /// </summary>
        private readonly ConcurrentDictionary<Type, IMdbService> _mdbServices = new ConcurrentDictionary<Type, IMdbService>();

        [ImportingConstructor]
        public MdbProvider(IDebugLog debug_log, SettingsManager settings)
        {

            // The assignment inside the condition stores settings before it is tested, and a null
            // for either argument throws without naming a parameter.
            if (debug_log == null || (_settingsManager = settings) == null)
                throw new ArgumentNullException();
            _stream = debug_log.GetStream(GetType().Name);
            _settingsManager.SettingsUpdate += OnSettingsUpdate;
            
        }

        private void OnSettingsUpdate(object sender, EventArgs event_args)
        {
            var sp = sender as ISettingsProvider;
            if (sp == null) return;
            // Updates from any other settings provider are ignored, so no services are refreshed
            // and ProvidersUpdate is not raised.
            if (sp.Name != "ShParSettings") return;
            foreach (var srv in _mdbServices.Values)
            {
                SetConnection(srv);
            }
            // Copying the delegate to a local stops a subscriber that detaches between the check
            // and the call from causing a null invocation.
            var handler = ProvidersUpdate;
            if (handler != null)
                handler(this, EventArgs.Empty);
            _stream.WriteToConsole(LogLevelEnum.Info,""+
                            $"Update shared {nameof(IMdbService)} -> get notify from {"ShParSettings"}");

        }
        private void SetConnection(IMdbService service)
        {
            var connection_string = D2Settings.GetConnectionString(_settingsManager.D2RootNode);
            // An empty result leaves the service's existing EntityConnectionString unchanged.
            if (string.IsNullOrEmpty(connection_string))
                return;
            service.EntityConnectionString = CreateEntityConnectionString(connection_string, service);

        }
   

        public T GetDbService<T>() where T : IMdbService
        {
            Type service_type = typeof(T);
            T entity_framework_service;
            IMdbService service;
            //Type 'template' service to get service which we need from shared data base
            if (_mdbServices.TryGetValue(service_type, out service))
            {
                entity_framework_service = (T) service;
            }
            else
            {
                //Get service from type and create it
                entity_framework_service = AppComposer.Current.Container.GetExportedValueOrDefault<T>();
                if (entity_framework_service == null)
                {
                    _stream.Write(LogLevelEnum.Error, $"Couldn't get instance of type {service_type}", nameof(GetDbService));
                    throw new TypeLoadException();
                }
                //Get creation type
                var current_type = entity_framework_service.GetType();
                // Reads the attribute from the concrete class, inherited ones included. A missing
                // attribute yields default(CreationPolicy), which is Any, so that service is not
                // cached.
                var att = GetAttributeValue<PartCreationPolicyAttribute, CreationPolicy>(current_type, att_ => att_.CreationPolicy);
                if (att == CreationPolicy.Shared)
                    _mdbServices.TryAdd(service_type, entity_framework_service);
            }

            // This also runs on cache hits, so every call re-reads the connection string from
            // settings.
            SetConnection(entity_framework_service);

            return entity_framework_service;
        }

        private static TValue GetAttributeValue<TAttribute, TValue>(
        Type type, Func<TAttribute, TValue> value_selector)
        where TAttribute : Attribute
        {
            var att = type.GetCustomAttributes(
                typeof(TAttribute), true
            ).FirstOrDefault() as TAttribute;
            if (att == null)
            {
                return default(TValue);
            }
            return value_selector(att);
        }
    
        private static string CreateEntityConnectionString(string connection_string,IMdbService services_type)
        {
            if (string.IsNullOrEmpty(connection_string))
                throw new ArgumentNullException(nameof(connection_string));
            string
                 provider = "System.Data.SqlClient",
                 provider_connection_string,
                 metadata;

            // Example: "Driver={SQL Server};Server=s;Database=d;" finds Driver at 0, cuts through
            // the next semicolon, leaving "Server=s;Database=d;" before MARS and App are appended.
            // Strings without Driver get nothing appended.
            int index_of_driver = connection_string.IndexOf(@"Driver", StringComparison.InvariantCultureIgnoreCase);
            if (index_of_driver == -1)
            {
                provider_connection_string = connection_string;
            }
            else
            {
                int second_index = connection_string.IndexOf(@";", index_of_driver, StringComparison.Ordinal);
                provider_connection_string = connection_string.Substring(0, index_of_driver) + connection_string.Substring(second_index+1);
                provider_connection_string += "MultipleActiveResultSets=True;App=EntityFramework;";
            }
            
            // Metadata points to Model.csdl, Model.ssdl and Model.msl resources in the assembly of
            // the concrete service class, so each model must be embedded there under those names.
            metadata =
                $"res://{services_type.GetType().Assembly.FullName}";
            metadata = metadata + "/Model.csdl|res://" +
                        services_type.GetType().Assembly.FullName + "/Model.ssdl|res://" +
                              services_type.GetType().Assembly.FullName + "/Model.msl";

            // The builder quotes values that contain semicolons or equals signs, so the nested
            // provider string stays one value.
            var entity_builder = new DbConnectionStringBuilder
                      {
                          {"provider", provider},
                          {"provider connection string", provider_connection_string},
                          {"metadata", metadata}
                      };
            return entity_builder.ConnectionString;
        }
    }
}
