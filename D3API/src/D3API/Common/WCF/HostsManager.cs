/*
 * Keeps a process-wide registry of WCF ServiceHosts keyed by base URI, with the dictionary itself
 * used as the lock. AppendEndPoint creates a host the first time a URI is seen, and later calls
 * add further endpoints to that same host, so several contracts share one base address.
 * AppendEndPoint never opens a host, so nothing is served until OpenAll runs. CloseAll closes
 * every host and ignores errors, and ClearAll closes them and then forgets them.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.IO;

namespace D3API.Common.WCF {
    public class HostsManager {

        /// <summary>
        /// Hosts are closed before removal; after this, AppendEndPoint builds fresh hosts for any
        /// URI.
        /// </summary>
        public static void ClearAll() {
            CloseAll();
            lock (_AllHosts) {
                _AllHosts.Clear();
            }
        }

        public static void CloseAll() {
            lock (_AllHosts) {
                foreach (ServiceHost sh in _AllHosts.Values) {
                    // Errors are ignored so that one failing host doesn't stop the rest from being
                    // closed.
                    try { sh.Close(); }
                    catch { }
                }
            }
        }

        public static void OpenAll() {
            lock (_AllHosts) {
                foreach (ServiceHost sh in _AllHosts.Values) {
                    // Skipping hosts that are opening or already open means OpenAll can run
                    // repeatedly without reopening a running host.
                    if (sh.State != CommunicationState.Opening && sh.State != CommunicationState.Opened) {
                        sh.Open();
                    }
                }
            }
        }
      
        /// <summary>
        /// The dns value becomes the endpoint identity, and MaxConcurrentSessions and
        /// HttpGetEnabled take effect only on the call that creates the host.
        /// </summary>
        public static ServiceHost AppendEndPoint<TBinding>(
            string uri, string address, Type serviceType, Type implementationContract,
            bool HttpGetEnabled = true,
            Func<Binding> get_mex_binding = null,
            Action<TBinding> set_binding_method = null,
            Action<ServiceEndpoint> set_endpoint_method= null,
            string dns = "localhost",
            Int32 MaxConcurrentSessions = 800)
        {
            // An empty URI registers nothing and returns null, so callers must handle a null host.
            if (string.IsNullOrEmpty(uri)) return null;
            Uri baseAddress = new Uri(uri);
            ServiceHost sh = null;
            bool first = true; // first endpoint ?

            lock (_AllHosts) {

                if (!_AllHosts.ContainsKey(uri)) {
                    sh = new ServiceHost(serviceType, new Uri[] { baseAddress });
                    // Default is 1 minute, set to 5 sec
                    sh.CloseTimeout = new TimeSpan(0, 0, 5);
                    _AllHosts.Add(uri, sh);
                } else {
                    //** dodanie kolejnego endpointu
                    sh = _AllHosts[uri];
                    // Later calls reuse the host, and their metadata, HttpGet and throttling
                    // arguments are ignored.
                    first = false;
                }
            };

            TBinding newBinding = (TBinding) Activator.CreateInstance(typeof(TBinding));
            if (set_binding_method != null) set_binding_method(newBinding);

            //** tunelowanie i adres MEX
            ServiceEndpoint se = sh.AddServiceEndpoint(implementationContract, newBinding as Binding, address);
            // Rebuilds the address with a DNS identity while keeping its URI; with dns null or
            // empty, the endpoint has no explicit identity.
            if (!string.IsNullOrEmpty(dns)) {
                se.Address = new EndpointAddress(se.Address.Uri, EndpointIdentity.CreateDnsIdentity(dns));
            }
            if (set_endpoint_method != null) set_endpoint_method(se); //** bo dns musi być wcześniej

            if (get_mex_binding != null) {
                Binding mexB = get_mex_binding();
                // The MEX address is relative to the endpoint address, so "calc" gives "calc/mex"
                // and an empty address gives "mex".
                if (mexB != null) {

                    // A second behavior of the same type can't be added to the collection, so it
                    // is added only once; later calls find the one that getBehavior left on the
                    // host.
                    if (first) {
                        sh.Description.Behaviors.Add(new ServiceMetadataBehavior()); 
                    }

                    //endpoint MEX - trzeba po sobie posprzątać, dlatego nazwa na końcu aby nie skasować takiego innego endpointu.
                    ServiceEndpoint seT = sh.AddServiceEndpoint(
                        "IMetadataExchange", mexB,
                        Path.Combine(address, "mex").Replace("\\", "/")
                    );
                    //** może? ma pusty contract name, więc nie będzie się piersczyć z innymi
                    seT.Name = "EndPointMex";
                }
            }

            // On the first call, getBehavior either finds the metadata behavior added above or
            // creates it, so every registered host carries one.
            if (first) {
                //** pierwszy endpoint
                ServiceMetadataBehavior smb = getBehavior<ServiceMetadataBehavior>(sh);
                smb.HttpGetEnabled = HttpGetEnabled;

                ServiceThrottlingBehavior timeout = getBehavior<ServiceThrottlingBehavior>(sh);
                timeout.MaxConcurrentSessions = MaxConcurrentSessions;
            }

            return sh;
        }

        /// <summary>
        /// A find-or-add lookup that keeps at most one behavior of each type on the host and
        /// returns it for configuration.
        /// </summary>
        private static T getBehavior<T>(ServiceHost host) where T : class, IServiceBehavior, new()
        {
            T behavior = host.Description.Behaviors.Find<T>();
            if (behavior == null)
            {
                behavior = Activator.CreateInstance<T>();
                host.Description.Behaviors.Add(behavior);
            }
            return behavior;
        }

        /// <summary>
        /// Shared by all callers and also used as the lock object, so registration and bulk
        /// open/close never interleave.
        /// </summary>
        static Dictionary<string, ServiceHost> _AllHosts = new Dictionary<string, ServiceHost>();

    }

}
