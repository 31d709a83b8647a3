/*
 * Connects to the configurator service over a duplex net.tcp WCF channel in two steps. First, a
 * short-lived probe channel fetches the available types, and their settings data contracts are
 * resolved to local types. Then the lasting factory is built with those types added as known types
 * on every operation, so settings objects can be serialized. Calls go through the base proxy, so
 * failures are logged and return null.
 */
namespace Configurator
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;

    using Debug = TORBEVIA.Diagnostics.Debug;

    public class ConfigClient : ComponentConfiguratorProxy, IDisposable
    {
        #region Fields

        private ServiceConnectionsSettings ServiceAddress;
        private DuplexChannelFactory<IComponentConfiguratorService> Factory;
        #endregion
        #region Properties

        private IComponentConfiguratorService Client { get { return this.ComponentConfiguratorService; } set { this.ComponentConfiguratorService = value; } }
        #endregion
        #region Constructors

        public ConfigClient(ServiceConnectionsSettings address)
        {
            this.ServiceAddress = address;
            // Renames the caller's settings object itself.
            address.Name = "configurator";
        }
        #endregion
        #region Methods

        /// <summary>
        /// True whenever a channel object exists; the channel's state is not checked.
        /// </summary>
        public bool Connected
        {
            get
            {
                return this.Client != null;
            }
        }
        /// <summary>
        /// Closes the channel, then the factory, and nulls both, so Connected turns false and a
        /// later connect starts clean.
        /// </summary>
        private void TryClose()
        {
            if(this.Client != null)
            {
                var o = this.Client as IClientChannel;
                o.Close();
                o.Dispose();
                this.Client = null;
            }
            if(this.Factory != null)
            {
                this.Factory.Close();
                this.Factory = null;
            }
        }

        private bool TryConnect()
        {
            // Any earlier connection is closed first, so Connect also serves to reconnect.
            this.TryClose();

            try
            {
                var binding = new NetTcpBinding();
                var address = new EndpointAddress(this.ServiceAddress.UriString);

                var query_factory = new DuplexChannelFactory<IComponentConfiguratorService>(new CompCallback(), binding, address);
                var query_client = query_factory.CreateChannel();
                var available_types = query_client.GetAvailableTypes(null);
                var setting_types = new HashSet<Type>();
                foreach(var type in available_types)
                {
                    // A settings type must be in an assembly already loaded when
                    // DataContractComposer first builds its table, or it resolves to null.
                    var setting_type = DataContractComposer.Instance.Value.ResolveDataContract(type.TypeInfo.SettingsDCName, type.TypeInfo.SettingsDCNamespace);
                    if(setting_type == null)
                    {
                        // An unresolved settings contract trips a debug assertion and is skipped,
                        // so its settings type is not a known type on the channel.
                        Debug.Assert(false, "To type resolved for:" + type.TypeInfo.SettingsDCName);
                        continue;
                    }
                    setting_types.Add(setting_type);
                }
                var query_client_channel = query_client as IClientChannel;
                query_client_channel.Close();
                query_factory.Close();

                // Known types are added to the contract before the channel is created from this
                // factory.
                this.Factory = new DuplexChannelFactory<IComponentConfiguratorService>(new CompCallback(), binding, address);
                foreach(var i in this.Factory.Endpoint.Contract.Operations)
                {
                    foreach(var j in setting_types)
                    {
                        i.KnownTypes.Add(j);
                    }
                }
                this.Client = this.Factory.CreateChannel();

                return true;
            }
            catch(Exception e)
            {
                // Any failure, in the probe or in building the final factory, is logged, leaves
                // the client disconnected and yields false.
                this.OnException(e);
                this.TryClose();

                return false;
            }
        }

        public bool Connect()
        {
            return this.TryConnect();
        }

        public void Dispose()
        {
            this.TryClose();
        }
        #endregion

        /// <summary>
        /// Only traces created-instance notifications.
        /// </summary>
        class CompCallback : IComponentConfiguratorCallback
        {
            public void Instancecreated(string farm_instance, CreatureInstanceInfo instance)
            {
                System.Diagnostics.Trace.WriteLine("Farm:" + farm_instance + ". Instance created:" + instance.UID);
            }
        }
    }
}
